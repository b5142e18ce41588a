/*
 * Raises crit chance and crit power together using fixed values, one list index per behavior. The
 * static lists feed both the stored values and the description, with the power scaled to a percent
 * for display.
 */
using System.Collections.Generic;
using UnityEngine;

public class MutationCritMaster : Mutation
{
    private const float Base_Crit_Chance = 5f;
    private const float Level_Crit_Chance = 1f;
    /// <summary>
    /// Power is a fraction, 0.2 plus 0.08 per level, so level 11 reaches 0.2 + 0.08*10 = 1.0, shown
    /// as 100%; chance reaches 5 + 10 = 15.
    /// </summary>
    private const float Base_Crit_Power = 0.2f;
    private const float Level_Crit_Power = 0.08f;

    public MutationCritMaster()
    {
        // We must fill in our class variables after calling our constructor above        
    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.CritMaster;
        name = "Critical Master";
        shopTier = 2;
        maxLevel = 11;
    }

    public override void PoolMutationAssets()
    {
        // Pre-pools one CritUp particle for the preview effect below.
        ParticleManager.instance.CreateParticlePool(ParticleManager.ParticleType.CritUp, 1);
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return "Critical Chance <c>+" + GetDescValue(0, showLevelAdd) + "%</c>.\nCritical Hit damage <c>+" + GetDescValue(1, showLevelAdd) + "%</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> returnBehaviorList = new List<BehaviorType>();

        // Order matters: index 0 pairs with the chance values and index 1 with the power values in
        // every list, and the description reads them by those indexes.
        returnBehaviorList.Add(BehaviorType.IncreaseCritChance);
        returnBehaviorList.Add(BehaviorType.IncreaseCritPower);

        return returnBehaviorList;
    }

    protected override List<float> GetBaseValuesStatic()
    {
        List<float> returnBaseValues = new List<float>();

        returnBaseValues.Add(Base_Crit_Chance);
        returnBaseValues.Add(Base_Crit_Power);

        return returnBaseValues;
    }

    protected override List<float> GetLevelValuesStatic()
    {
        List<float> returnLevelValues = new List<float>();

        returnLevelValues.Add(Level_Crit_Chance);
        returnLevelValues.Add(Level_Crit_Power);

        return returnLevelValues;
    }

    protected override List<float> GetBaseValuesDescription()
    {
        List<float> returnBaseValues = new List<float>();

        returnBaseValues.Add(Base_Crit_Chance);
        // Multiplied by 100 so the text shows 20% and +8% rather than 0.2 and 0.08.
        returnBaseValues.Add(Base_Crit_Power * 100);

        return returnBaseValues;
    }

    protected override List<float> GetLevelValuesDescription()
    {
        List<float> returnLevelValues = new List<float>();

        returnLevelValues.Add(Level_Crit_Chance);
        returnLevelValues.Add(Level_Crit_Power * 100);

        return returnLevelValues;
    }

    protected override void DoCustomPreviewActions()
    {
        ParticleManager.instance.CreateParticleOnBeast(ParticleManager.ParticleType.CritUp, MapManager.MapLoader.High);
    }
}
