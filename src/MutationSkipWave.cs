/*
 * Defines a one-level mutation with a single behavior, SkipWave. Its base value is 1 and its level
 * step is 0, so owning it works as a flag rather than a stat that grows. The description text is
 * fixed and has no values to fill in.
 */
using UnityEngine;
using System.Collections.Generic;

public class MutationSkipWave : Mutation
{
  protected override void InitMutationProperties()
  {
    mutId = MutId.SkipWave;
    name = "Chameleon Skin";
    shopTier = 3;
    maxLevel = 1;
  }
  protected override string GetRawDescription(bool showLevelAdd)
  {
    return "Use temporary stealth to skip next wave. Can't sneak past the final area.";
  }
  protected override List<BehaviorType> GetBehaviors()
  {
    var behaviorList = new List<BehaviorType>();
    behaviorList.Add(BehaviorType.SkipWave);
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
