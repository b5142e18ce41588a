/*
 * Defines a mutation that summons lightning on a timer. Its only leveled value is the cooldown in
 * seconds, which starts at 10. Preview spawns two random strikes, the same fixed count that the
 * description text states.
 */
using UnityEngine;
using System.Collections.Generic;

public class MutationTimedLightning : Mutation
{
  private const float Base_Lightning_Cooldown = 10f;
  /// <summary>
  /// The step is negative, so each level takes half a second off the cooldown and higher levels
  /// strike more often.
  /// </summary>
  private const float Level_Lightning_Cooldown = -.5f;

  protected override void InitMutationProperties()
  {
    mutId = MutId.TimedLightning;
    name = "Lightning Storm";
    shopTier = 0;
    maxLevel = 11;
  }

  public override void PoolMutationAssets()
  {
    GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.Lightning, 2);
  }

  protected override string GetRawDescription(bool showLevelAdd)
  {
    // The strike count of 2 is fixed text, not a leveled value.
    return "Summon 2 lightning strikes every <c>" + GetDescValue(0, showLevelAdd) + " seconds</c>.";
  }

  protected override List<BehaviorType> GetBehaviors()
  {
    var behaviorList = new List<BehaviorType>();
    behaviorList.Add(BehaviorType.TimedLightningCooldown);
    return behaviorList;
  }

  protected override List<float> GetBaseValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(Base_Lightning_Cooldown);
    return valueList;
  }

  protected override List<float> GetLevelValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(Level_Lightning_Cooldown);
    return valueList;
  }

  protected override void DoCustomPreviewActions()
  {
    GameManager.instance.activeBeastClass.SpawnRandomLightning(2);
  }
}
