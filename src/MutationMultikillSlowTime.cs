/*
 * Defines the Adrenaline Rush mutation, which supplies one value, an enemy slow percentage applied
 * on rampage, to the MultikillSlowPercent behavior. The value is stored as a fraction in the stat
 * lists and scaled by 100 in the description lists. Every list has a single entry at index 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class MutationMultikillSlowTime : Mutation
{
    /* ------------------------------------------------------------
     * Globals
     * ------------------------------------------------------------ */

    private const float Base_Slow_Percent = 0.25f;
    private const float Level_Slow_Percent = 0.05f;

    /* ------------------------------------------------------------
	 * Mutations Functions
	 * ------------------------------------------------------------ */

    public MutationMultikillSlowTime()
	{

    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.Default;
        name = "Adrenaline Rush";
        shopTier = 2;
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        // At base this reads 0.25 * 100 = 25 percent, with 0.05 * 100 = 5 as the per-level figure;
        // index 0 is the only entry in every list.
        return "On Rampage: Slow all enemies by <c>" + GetDescValue(0, showLevelAdd) + "%</c>";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> templist = new List<BehaviorType>();
        templist.Add(BehaviorType.MultikillSlowPercent);
        return templist;
    }

    // Values we pass into GameManager
    protected override List<float> GetBaseValuesStatic()
    {
        List<float> templist = new List<float>();
        // The value is kept as 0.25 rather than 25 because the description lists, not these, do
        // the percent conversion.
        templist.Add(Base_Slow_Percent);
        return templist;
    }

    // Values we pass into GameManager
    protected override List<float> GetLevelValuesStatic()
    {
        List<float> templist = new List<float>();
        templist.Add(Level_Slow_Percent);
        return templist;
    }

    // Values that will be used to update our descriptions
    protected override List<float> GetBaseValuesDescription()
    {
        List<float> templist = new List<float>();
        templist.Add(Base_Slow_Percent * 100f);
        return templist;
    }

    // Values that will be used to update our descriptions
    protected override List<float> GetLevelValuesDescription()
    {
        List<float> templist = new List<float>();
        templist.Add(Level_Slow_Percent * 100f);
        return templist;
    }
}
