/*
 * Defines a mutation that raises max health (index 0) and current health (index 1), up to level 4.
 */
using UnityEngine;
using System.Collections.Generic;

public class MutationTwoMaxHealth : Mutation
{
  protected override void InitMutationProperties()
  {
    mutId = MutId.TwoMaxHealth;
    name = "Beast Feast";
    shopTier = 0;
    maxLevel = 4;
  }

  protected override string GetRawDescription(bool showLevelAdd)
  {
    // Index 1, current health, is printed before index 0, max health, so the order in the text is
    // the reverse of the behavior order.
    return "Current Health <c>+"+ GetDescValue(1, showLevelAdd) + "</c>.\nMax Health <c>+" + GetDescValue(0, showLevelAdd) + "</c>.";
  }

  protected override List<BehaviorType> GetBehaviors()
  {
    var behaviorList = new List<BehaviorType>();
    behaviorList.Add(BehaviorType.IncreaseMaxHealth);
    behaviorList.Add(BehaviorType.IncreaseCurrentHealth);
    return behaviorList;
  }

  protected override List<float> GetBaseValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(1f);
    valueList.Add(1.5f);
    return valueList;
  }

  protected override List<float> GetLevelValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(.5f);
    valueList.Add(.5f);
    return valueList;
  }

  /// <summary>
  /// Both values are floored, so the 1.5 base and the 0.5 per-level steps count only as whole
  /// health points.
  /// </summary>
  protected override List<bool> GetIsFlooredValues()
  {
    var flooredList = new List<bool>();
    flooredList.Add(true);
    flooredList.Add(true);
    return flooredList;
  }
}
