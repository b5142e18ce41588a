using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One-level upgrade whose only value, 1, works as an on flag.
/// </summary>
public class MutationNoComboBreak : Mutation
{
    /* ------------------------------------------------------------
	 * Mutations Functions
	 * ------------------------------------------------------------ */

    public MutationNoComboBreak()
	{

    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.NoComboBreak;
        name = "Stubborn Will";
        shopTier = 2;
        maxLevel = 1;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        // Fixed text with no value lookup.
        return "Taking damage no longer breaks your Combo.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> templist = new List<BehaviorType>();
        templist.Add(BehaviorType.NoComboBreak);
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
