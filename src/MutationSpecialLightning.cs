/*
 * Defines a power mutation that summons lightning strikes. It pools two lightning gizmos, and its
 * strike count rises with level up to level 6. On preview it reads the current strike count and
 * asks the active beast to spawn that many random strikes.
 */
using UnityEngine;
using System.Collections.Generic;

public class MutationSpecialLightning : Mutation
{
  private const float Base_Lightning_Count = 2;
  private const float Level_Lightning_Count = 1f;  //2+1L strikes

  protected override void InitMutationProperties()
  {
    mutId = MutId.SpecialLightning;
    name = "Tesla Blast";
    shopTier = 1;
    maxLevel = 6;
  }

  public override void PoolMutationAssets()
  {
    GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.Lightning, 2);
  }

  protected override string GetRawDescription(bool showLevelAdd)
  {
    return "Use Power: Summon <c>" + GetDescValue(0, showLevelAdd) + " lightning strikes</c>.";
  }

  protected override List<BehaviorType> GetBehaviors()
  {
    var behaviorList = new List<BehaviorType>();
    behaviorList.Add(BehaviorType.SpecialLightningCount);
    return behaviorList;
  }

  protected override List<float> GetBaseValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(Base_Lightning_Count);
    return valueList;
  }

  protected override List<float> GetLevelValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(Level_Lightning_Count);
    return valueList;
  }

  protected override void DoCustomPreviewActions()
  {
    // The behavior value is a float; casting it to int drops any fraction before it is used as the
    // strike count.
    int behaviorValue = (int) GetBehaviorValue(BehaviorType.SpecialLightningCount);
    GameManager.instance.activeBeastClass.SpawnRandomLightning(behaviorValue);
  }
}
