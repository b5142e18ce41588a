/*
 * Defines a mutation that spawns a weakness pool on a cooldown that starts at 20 seconds and drops
 * by 1 each level. On preview it asks the active beast for one random pool on the low preview
 * loader and stores the objects it gets back. On confirm it moves each of them to the lowest
 * loader at its previewed local position and rotation. Confirm reads the stored list, so preview
 * must have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class MutationTimedWeaknessPool : Mutation
{
  private const float Base_Pool_Cooldown = 20f;
  private const float Level_Pool_Cooldown = -1f;
  private List<GameObject> _gizmos;

  protected override void InitMutationProperties()
  {
    mutId = MutId.TimedWeaknessPool;
    name = "Ebbing Pool";
    shopTier = 1;
    maxLevel = 11;
  }

  public override void PoolMutationAssets()
  {
    GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.WeaknessPool, 1);
  }

  protected override string GetRawDescription(bool showLevelAdd)
  {
    return "Spawn a weakness pool every <c>" + GetDescValue(0, showLevelAdd) + " seconds</c>. Weakness guarantees crits.";
  }

  protected override List<BehaviorType> GetBehaviors()
  {
    var behaviorList = new List<BehaviorType>();
    behaviorList.Add(BehaviorType.WeaknessPoolCooldown);
    return behaviorList;
  }

  protected override List<float> GetBaseValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(Base_Pool_Cooldown);
    return valueList;
  }

  protected override List<float> GetLevelValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(Level_Pool_Cooldown);
    return valueList;
  }

  protected override void DoCustomPreviewActions()
  {
    var beastInstance   = GameManager.instance.activeBeastClass;
    // Preview always shows one pool at any level; only the cooldown scales.
    _gizmos = beastInstance.SpawnRandomWeaknessPools(1, MapManager.MapLoader.LowPreview);
  }

  protected override void DoCustomConfirmActions()
  {
    for (int i = 0; i < _gizmos.Count; i++)
    {
      var item = _gizmos[i];
      MapManager.instance.ParentObjectToLoader(item, MapManager.MapLoader.Lowest, item.transform.localPosition, item.transform.localRotation, true, true);
    }
  }
}
