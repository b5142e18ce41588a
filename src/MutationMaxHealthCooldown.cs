/*
 * Defines the Energy Drink mutation, which pairs three behaviors with three-entry value lists: max
 * health, current health and cooldown reduction, in that order. Both health entries start at 1,
 * and only the cooldown entry has a nonzero per-level value (0.4).
 */
using System.Collections.Generic;
using UnityEngine;

public class MutationMaxHealthCooldown : Mutation
{
    /* ------------------------------------------------------------
     * Globals
     * ------------------------------------------------------------ */

    private const float Base_Cooldown = 1f;
    private const float Level_Cooldown = 0.4f;

    /* ------------------------------------------------------------
	 * Mutations Functions
	 * ------------------------------------------------------------ */

    public MutationMaxHealthCooldown()
	{

    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.MaxHealthCooldown;
        name = "Energy Drink";
        shopTier = 0;
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        // The text order differs from the list order: index 2 is the cooldown reduction in seconds
        // and index 0 is the max-health gain, so reordering the lists means updating these
        // indices. There are no description overrides here, so nothing is multiplied by 100.
        string description =
            "Power Cooldown <c>-" + GetDescValue(2, showLevelAdd) + " seconds</c>.\n" +
            "Max Health +" + GetDescValue(0, showLevelAdd) + ".";
        return description;
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> templist = new List<BehaviorType>();
        templist.Add(BehaviorType.IncreaseMaxHealth);
        templist.Add(BehaviorType.IncreaseCurrentHealth);
        templist.Add(BehaviorType.CooldownReduction);
        return templist;
    }

    // Values we pass into GameManager
    protected override List<float> GetBaseValuesStatic()
    {
        List<float> templist = new List<float>();
        templist.Add(1f);
        templist.Add(1f);
        templist.Add(Base_Cooldown);
        return templist;
    }

    // Values we pass into GameManager
    protected override List<float> GetLevelValuesStatic()
    {
        List<float> templist = new List<float>();
        templist.Add(0f); //Doesnt increase
        templist.Add(0f); //Doesnt increase
        templist.Add(Level_Cooldown);
        return templist;
    }
}
