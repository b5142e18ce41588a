using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One-level upgrade. Its value of 1 is the extra Health Bot count per wave, matching the text.
/// </summary>
public class MutationMoreHealthBots : Mutation
{
    /* ------------------------------------------------------------
	 * Mutations Functions
	 * ------------------------------------------------------------ */

    public MutationMoreHealthBots()
	{

    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.MoreHealthBots;
        name = "Heart Factory";
        shopTier = 3;
        maxLevel = 1;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        // Fixed text with no value lookup, so editing the value lists will not update it.
        return "Force 1 extra Health Bot to appear every wave.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> templist = new List<BehaviorType>();
        templist.Add(BehaviorType.MoreHealthBots);
        return templist;
    }

    protected override List<float> GetBaseValuesStatic()
    {
        return new List<float>() { 1f }; //Because the values returned here are passed into the beast class, and that percent isn't used here.
    }

    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>() { 0f }; //Because the values returned here are passed into the beast class, and that percent isn't used here.
    }
}
