/*
 * Defines a power mutation that summons charging bugs. It levels the bug count at index 0 and the
 * damage per bug at index 1, up to level 11. On preview it spawns the current number of random
 * bugs on the low preview loader. The returned value is not kept and there is no confirm override,
 * so no bug is moved to another loader afterward.
 */
using UnityEngine;
using System.Collections.Generic;

public class MutationSpecialScuttlebug : Mutation
{
  private const float Base_Bug_Count = 1f;
  private const float Level_Bug_Count = 0.34f;// 1 bug + 0.34L bugs
  private const float Base_Damage = 150f;
  private const float Level_Damage = 20f;
  private List<GameObject> _gizmos;

  protected override void InitMutationProperties()
  {
    mutId = MutId.SpecialScuttlebug;
    name = "Bug Charge";
    shopTier = 0;
    maxLevel = 11;
  }

  public override void PoolMutationAssets()
  {
    GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.Scuttlebug, 1);
  }

  protected override string GetRawDescription(bool showLevelAdd)
  {
    return "Use Power: Summon <c>" + GetDescValue(0, showLevelAdd) + " charging bug(s)</c>. Each deals <c>" +
    GetDescValue(1, showLevelAdd) + " damage</c>.";
  }

  protected override List<BehaviorType> GetBehaviors()
  {
    var behaviorList = new List<BehaviorType>();
    behaviorList.Add(BehaviorType.SpecialScuttleBugCount);
    behaviorList.Add(BehaviorType.SpecialScuttlebugDamage);
    return behaviorList;
  }

  /// <summary>
  /// Flooring the count turns the 0.34 per-level steps into whole bugs; the damage is left
  /// unfloored.
  /// </summary>
  protected override List<bool> GetIsFlooredValues()
  {
    var flooredList = new List<bool>();
    flooredList.Add(true);
    flooredList.Add(false);
    return flooredList;
  }

  protected override List<float> GetBaseValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(Base_Bug_Count);
    valueList.Add(Base_Damage);
    return valueList;
  }

  protected override List<float> GetLevelValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(Level_Bug_Count);
    valueList.Add(Level_Damage);
    return valueList;
  }

  protected override void DoCustomPreviewActions()
  {
    var beastInstance   = GameManager.instance.activeBeastClass;
    // The cast to int truncates the float behavior value to a whole bug count.
    int behaviorValue = (int) GetBehaviorValue(BehaviorType.SpecialScuttleBugCount);
    beastInstance.SpawnRandomScuttlebugs(behaviorValue, MapManager.MapLoader.LowPreview);
  }
}
