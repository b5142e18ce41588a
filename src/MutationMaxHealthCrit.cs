using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives +1 max and current health, plus a crit chance that grows with level.
/// </summary>
public class MutationMaxHealthCrit : Mutation
{
    /* ------------------------------------------------------------
     * Globals
     * ------------------------------------------------------------ */

    private const float Base_Crit_Chance = 5f;
    /// <summary>
    /// Already in percent units, so no description override is needed: 5%, plus 1% for each level.
    /// </summary>
    private const float Level_Crit_Chance = 1f;

    /* ------------------------------------------------------------
	 * Mutations Functions
	 * ------------------------------------------------------------ */

    public MutationMaxHealthCrit()
	{

    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.MaxHealthCrit;
        name = "Caffeine Pill";
        shopTier = 1;
        maxLevel = 11;
    }

    // Add any assets to be pooled here. They'll be pooled when the rollback screen opens up
    public override void PoolMutationAssets()
    {
        // Pools the CritUp particle that the preview plays.
        ParticleManager.instance.CreateParticlePool(ParticleManager.ParticleType.CritUp, 1);
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        // Index 1 is crit chance and index 0 is max health. The third behavior, current health, is
        // not shown in the text.
        string description =
            "Critical Chance <c>+" + GetDescValue(1, showLevelAdd) + "%</c>.\n" +
            "Max Health +" + GetDescValue(0, showLevelAdd) + ".";
        return description;
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> templist = new List<BehaviorType>();
        templist.Add(BehaviorType.IncreaseMaxHealth);
        templist.Add(BehaviorType.IncreaseCritChance);
        templist.Add(BehaviorType.IncreaseCurrentHealth);
        return templist;
    }

    // Values we pass into GameManager
    protected override List<float> GetBaseValuesStatic()
    {
        List<float> templist = new List<float>();
        templist.Add(1f);
        templist.Add(Base_Crit_Chance);
        templist.Add(1f);
        return templist;
    }

    // Values we pass into GameManager
    protected override List<float> GetLevelValuesStatic()
    {
        List<float> templist = new List<float>();
        templist.Add(0f); //Doesnt increase
        templist.Add(Level_Crit_Chance);
        templist.Add(0f); //Doesnt increase
        return templist;
    }

    // Custom Actions for purchases/previewing that will allow for swapping in nodes instead of just shader values
    protected override void DoCustomPreviewActions()
    {
        // A visual cue only; the stats are applied elsewhere.
        ParticleManager.instance.CreateParticleOnBeast(ParticleManager.ParticleType.CritUp, MapManager.MapLoader.High);
    }
}
