using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives +1 max and current health, plus flat damage that grows with level.
/// </summary>
public class MutationMaxHealthDamage : Mutation
{
    /* ------------------------------------------------------------
     * Globals
     * ------------------------------------------------------------ */

    private const float Base_Damage = 10f;
    /// <summary>
    /// Flat damage of 10, plus 3 for each level.
    /// </summary>
    private const float Level_Damage = 3f;

    /* ------------------------------------------------------------
	 * Mutations Functions
	 * ------------------------------------------------------------ */

    public MutationMaxHealthDamage()
	{

    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.MaxHealthDamage;
        name = "Meat Pie";
        shopTier = 0;
        maxLevel = 11;
    }

    // Add any assets to be pooled here. They'll be pooled when the rollback screen opens up
    public override void PoolMutationAssets()
    {
        // Pools the DamageUp particle that the preview plays.
        ParticleManager.instance.CreateParticlePool(ParticleManager.ParticleType.DamageUp, 1);
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        // Index 1 is damage and index 0 is max health. Current health, at index 2, is not shown in
        // the text.
        string description =
            "Damage <c>+" + GetDescValue(1, showLevelAdd) + "</c>.\n" +
            "Max Health +" + GetDescValue(0, showLevelAdd) + ".";
        return description;
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> templist = new List<BehaviorType>();
        templist.Add(BehaviorType.IncreaseMaxHealth);
        templist.Add(BehaviorType.IncreaseDamage);
        templist.Add(BehaviorType.IncreaseCurrentHealth);
        return templist;
    }

    // Values we pass into GameManager
    protected override List<float> GetBaseValuesStatic()
    {
        List<float> templist = new List<float>();
        templist.Add(1f);
        templist.Add(Base_Damage); 
        templist.Add(1f);
        return templist;
    }

    // Values we pass into GameManager
    protected override List<float> GetLevelValuesStatic()
    {
        List<float> templist = new List<float>();
        templist.Add(0f); //Doesnt increase  
        templist.Add(Level_Damage);
        templist.Add(0f); //Doesnt increase
        return templist;
    }

    // Custom Actions for purchases/previewing that will allow for swapping in nodes instead of just shader values
    protected override void DoCustomPreviewActions()
    {
        // A visual cue on the beast only; the stats are applied elsewhere.
        ParticleManager.instance.CreateParticleOnBeast(ParticleManager.ParticleType.DamageUp, MapManager.MapLoader.High);
    }
}
