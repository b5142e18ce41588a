/*
 * Defines a one-level mutation with a single behavior, WaveStartShield. Its base value is 1 and
 * its level step is 0, so owning it acts as a flag instead of a scaled amount. The description has
 * no values to fill in.
 */
using UnityEngine;
using System.Collections.Generic;

public class MutationWaveStartShield : Mutation
{
  protected override void InitMutationProperties()
  {
    mutId = MutId.WaveStartShield;
    name = "Hallowed Bastion";
    shopTier = 4;
    maxLevel = 1;
  }

  protected override string GetRawDescription(bool showLevelAdd)
  {
    return "Wave Start: Gain a shield that explodes when hit.";
  }

  protected override List<BehaviorType> GetBehaviors()
  {
    var behaviorList = new List<BehaviorType>();
    behaviorList.Add(BehaviorType.WaveStartShield);
    return behaviorList;
  }

  protected override List<float> GetBaseValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(1f);
    return valueList;
  }

  protected override List<float> GetLevelValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(0f);
    return valueList;
  }
}
