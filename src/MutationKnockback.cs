/*
 * Defines the Rubber Fists mutation, which drives two behaviors at once: a knockback percentage
 * and a flat damage bonus. Every list keeps the same two-entry order, knockback first and damage
 * second, and GetDescValue indexes into that order. Only the knockback entry is stored as a
 * fraction and multiplied by 100 in the description lists; damage is shown as the raw number.
 */
using System.Collections.Generic;
using UnityEngine;

public class MutationKnockback : Mutation
{
    /* ------------------------------------------------------------
     * Globals
     * ------------------------------------------------------------ */

    private const float Base_Knockback_Percent = 0.25f;
    private const float Level_Knockback_Percent = 0.1f;
    private const float Base_Damage = 5f;
    private const float Level_Damage = 2f;

    /* ------------------------------------------------------------
	 * Mutations Functions
	 * ------------------------------------------------------------ */

    public MutationKnockback()
	{

    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.Knockback;
        name = "Rubber Fists";
        shopTier = 0;
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        // Index 0 is knockback, shown as 0.25 * 100 = 25 percent at base with 0.1 * 100 = 10 per
        // level. Index 1 is damage, shown as 5 with 2 per level and no percent sign.
        string description =
            "Knockback <c>+" + GetDescValue(0, showLevelAdd) + "%</c>.\n" +
            "Damage <c>+" + GetDescValue(1, showLevelAdd) + "</c>.";
        return description;
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> templist = new List<BehaviorType>();
        templist.Add(BehaviorType.KnockbackPercent);
        templist.Add(BehaviorType.IncreaseDamage);
        return templist;
    }

    // Values we pass into GameManager
    protected override List<float> GetBaseValuesStatic()
    {
        List<float> tempList = new List<float>();
        tempList.Add(Base_Knockback_Percent);
        tempList.Add(Base_Damage);
        return tempList;
    }

    // Values we pass into GameManager
    protected override List<float> GetLevelValuesStatic()
    {
        List<float> tempList = new List<float>();
        tempList.Add(Level_Knockback_Percent);
        tempList.Add(Level_Damage);
        return tempList;
    }

    // Values that will be used to update our descriptions
    protected override List<float> GetBaseValuesDescription()
    {
        List<float> tempList = new List<float>();
        tempList.Add(Base_Knockback_Percent * 100f);
        // Damage is left unscaled here because it is a flat amount, not a fraction.
        tempList.Add(Base_Damage);
        return tempList;
    }

    // Values that will be used to update our descriptions
    protected override List<float> GetLevelValuesDescription()
    {
        List<float> tempList = new List<float>();
        tempList.Add(Level_Knockback_Percent * 100f);
        tempList.Add(Level_Damage);
        return tempList;
    }
}
