/*
 * Defines the Total Rampage mutation, which raises two rampage stats: the time limit and the scrap
 * earned. The lists keep time first and score second. Both constants are fractions that the
 * description lists multiply by 100 for display.
 */
using System.Collections.Generic;
using UnityEngine;

public class MutationMultikillMaster : Mutation
{
    /* ------------------------------------------------------------
     * Globals
     * ------------------------------------------------------------ */

    private const float Base_Time_Increase = 0.1f;
    private const float Level_Time_Increase = 0.04f;
    private const float Base_Score_Increase = 0.2f;
    private const float Level_Score_Increase = 0.08f;

    /* ------------------------------------------------------------
	 * Mutations Functions
	 * ------------------------------------------------------------ */

    public MutationMultikillMaster()
	{

    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.MultikillMaster;
        name = "Total Rampage";
        shopTier = 4;
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        // The text names scrap before time, so it reads index 1 and then index 0. At base it shows
        // 0.2 * 100 = 20 percent scrap and 0.1 * 100 = 10 percent time, with per-level figures of
        // 8 and 4.
        string description = 
            "Rampage Scrap <c>+" + GetDescValue(1, showLevelAdd) + "%</c>.\n" +
            "Rampage time limit +" + GetDescValue(0, showLevelAdd) + "%.";
        return description;
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> templist = new List<BehaviorType>();
        // This order must match every value list: entry 0 is the timer and entry 1 is the score.
        templist.Add(BehaviorType.IncreaseMultikillTimer);
        templist.Add(BehaviorType.IncreaseMultikillScore);
        return templist;
    }

    // Values we pass into GameManager
    protected override List<float> GetBaseValuesStatic()
    {
        List<float> templist = new List<float>();
        templist.Add(Base_Time_Increase);
        templist.Add(Base_Score_Increase);
        return templist;
    }

    // Values we pass into GameManager
    protected override List<float> GetLevelValuesStatic()
    {
        List<float> templist = new List<float>();
        templist.Add(Level_Time_Increase); 
        templist.Add(Level_Score_Increase);
        return templist;
    }

    // Values that will be used to update our descriptions
    protected override List<float> GetBaseValuesDescription()
    {
        List<float> templist = new List<float>();
        // Multiplying here rather than in the stat lists keeps the game values as fractions while
        // the text shows percentages.
        templist.Add(Base_Time_Increase * 100f);
        templist.Add(Base_Score_Increase * 100f);
        return templist;
    }

    // Values that will be used to update our descriptions
    protected override List<float> GetLevelValuesDescription()
    {
        List<float> templist = new List<float>();
        templist.Add(Level_Time_Increase * 100f);
        templist.Add(Level_Score_Increase * 100f);
        return templist;
    }
}
