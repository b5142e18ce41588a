/*
 * Defines a one-level mutation with a single behavior, RepeatWave. Its base value is 1 and its
 * level step is 0, so buying it acts as an on switch rather than a stat that scales. The
 * description has no values to fill in.
 */
using UnityEngine;
using System.Collections.Generic;

public class MutationRepeatWave : Mutation
{
  protected override void InitMutationProperties()
  {
    mutId = MutId.RepeatWave;
    name = "Time Loop";
    shopTier = 4;
    maxLevel = 1;
  }
  protected override string GetRawDescription(bool showLevelAdd)
  {
    return "Repeat upcoming wave twice. Can't repeat final area.";
  }
  protected override List<BehaviorType> GetBehaviors()
  {
    var behaviorList = new List<BehaviorType>();
    behaviorList.Add(BehaviorType.RepeatWave);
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
