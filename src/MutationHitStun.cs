/*
 * Defines the Stunlock mutation. It feeds a single knockback-stun increase to the
 * HitStunIncreasePercent behavior. Each value list holds exactly one entry, so index 0 in
 * GetDescValue and in every list matches that one behavior. The stat lists store the increase as a
 * fraction, and the description lists hold the same numbers multiplied by 100 for display.
 */
using System.Collections.Generic;
using UnityEngine;

public class MutationHitStun : Mutation
{
    /* ------------------------------------------------------------
     * Globals
     * ------------------------------------------------------------ */

    private const float Base_Stun_Increase_Percent = 0.5f;
    private const float Level_Stun_Increase_Percent = 0.1f;
    
    /* ------------------------------------------------------------
	 * Mutations Functions
	 * ------------------------------------------------------------ */

    public MutationHitStun()
	{

    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.HitStun;
        name = "Stunlock";
        shopTier = 0;
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        // Index 0 reads the first entry of the description lists. The base level shows as 0.5 *
        // 100 = 50 and the per-level figure as 0.1 * 100 = 10, each followed by the percent sign
        // added here.
        return "Knockback Stun <c>+" + GetDescValue(0, showLevelAdd) + "%</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> templist = new List<BehaviorType>();
        templist.Add(BehaviorType.HitStunIncreasePercent);
        return templist;
    }

    // Values we pass into GameManager
    protected override List<float> GetBaseValuesStatic()
    {
        List<float> templist = new List<float>();
        templist.Add(Base_Stun_Increase_Percent);
        return templist;
    }

    // Values we pass into GameManager
    protected override List<float> GetLevelValuesStatic()
    {
        List<float> templist = new List<float>();
        templist.Add(Level_Stun_Increase_Percent);
        return templist;
    }

    // Values that will be used to update our descriptions
    protected override List<float> GetBaseValuesDescription()
    {
        List<float> templist = new List<float>();
        templist.Add(Base_Stun_Increase_Percent * 100f);
        return templist;
    }

    // Values that will be used to update our descriptions
    protected override List<float> GetLevelValuesDescription()
    {
        List<float> templist = new List<float>();
        templist.Add(Level_Stun_Increase_Percent * 100f);
        return templist;
    }
}
