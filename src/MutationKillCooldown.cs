/*
 * Defines the Inner Beast mutation, which gives the CooldownOnKills behavior one base value and
 * one per-level value. Unlike the percent mutations beside it, it does not override the
 * description-value lists. Whatever GetDescValue shows in the text therefore comes from the base
 * class's handling of the static values, not from a times-100 conversion here.
 */
using System.Collections.Generic;
using UnityEngine;

public class MutationKillCooldown : Mutation
{
    /* ------------------------------------------------------------
     * Globals
     * ------------------------------------------------------------ */

    private const float Base_Cooldown_Percent_Per_Kill = 1f;
    private const float Level_Cooldown_Percent_Per_Kill = 0.2f;

    /* ------------------------------------------------------------
	 * Mutations Functions
	 * ------------------------------------------------------------ */

    public MutationKillCooldown()
	{

    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.KillCooldown;
        name = "Inner Beast";
        shopTier = 2;
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        // Index 0 matches the single CooldownOnKills entry, so the behavior list and the value
        // lists must stay the same length for this index to remain valid.
        string description = "Power Cooldown <c>-" + GetDescValue(0, showLevelAdd) + "%</c> each time an enemy is destroyed.";
        return description;
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> templist = new List<BehaviorType>();
        templist.Add(BehaviorType.CooldownOnKills);
        return templist;
    }

    // Values we pass into GameManager
    protected override List<float> GetBaseValuesStatic()
    {
        List<float> templist = new List<float>();
        templist.Add(Base_Cooldown_Percent_Per_Kill);
        return templist;
    }

    // Values we pass into GameManager
    protected override List<float> GetLevelValuesStatic()
    {
        List<float> templist = new List<float>();
        templist.Add(Level_Cooldown_Percent_Per_Kill);
        return templist;
    }
}
