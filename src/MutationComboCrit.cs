/*
 * Grants critical chance that scales with the beast's current combo rather than with a fixed
 * table. The static lists are zero, the request overrides read beastClass.comboCount on every
 * GetBehaviorValue call, and the description overrides show the per-step rates instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class MutationComboCrit : Mutation
{
    private const int Max_Combo = 50;
    private const float Base_Crit_From_Combo = 5f;
    private const float Level_Crit_From_Combo = 1f;
    /// <summary>
    /// These caps are set in InitMutationProperties, which the base constructor calls, so they hold
    /// their values before any value request.
    /// </summary>
    private float _maxBaseCrit;
    private float _maxCritPerLevel;

    public MutationComboCrit()
    {
        // We must fill in our class variables after calling our constructor above        
    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.ComboCrit;
        name = "Fury";
        shopTier = 1;
        maxLevel = 11;
        _maxBaseCrit = 25f;
        _maxCritPerLevel = 5f;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return "Critical Chance <c>+" + GetDescValue(0, showLevelAdd) + "%</c> every 10th Combo. Max " + Max_Combo + " Combo.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> returnBehaviorList = new List<BehaviorType>();

        returnBehaviorList.Add(BehaviorType.IncreaseCritChance);

        return returnBehaviorList;
    }

    protected override List<float> GetBaseValuesStatic()
    {
        List<float> returnBaseValues = new List<float>();

        returnBaseValues.Add(0f);

        return returnBaseValues;
    }

    protected override List<float> GetLevelValuesStatic()
    {
        List<float> returnLevelValues = new List<float>();

        returnLevelValues.Add(0f);

        return returnLevelValues;
    }

    protected override List<float> GetBaseValuesOnRequest()
    {
        List<float> returnBaseValues = new List<float>();

        // Each full 10 combo adds 5, capped at 25; combo 37 gives floor(3.7) = 3, so 15.
        returnBaseValues.Add(Mathf.Min( _maxBaseCrit, Mathf.FloorToInt(beastClass.comboCount / 10f) * Base_Crit_From_Combo));

        return returnBaseValues;
    }

    protected override List<float> GetLevelValuesOnRequest()
    {
        List<float> returnLevelValues = new List<float>();

        // The per-level bonus is 1 per 10 combo, capped at 5. Combo 37 gives 3, so at level 4 the
        // total is 15 + 3*3 = 24; at combo 50 or more, level 11 reaches 25 + 5*10 = 75.
        returnLevelValues.Add(Mathf.Min( _maxCritPerLevel, Mathf.FloorToInt( beastClass.comboCount / 10f ) * Level_Crit_From_Combo ) );

        return returnLevelValues;
    }

    protected override List<float> GetBaseValuesDescription()
    {
        List<float> returnBaseValues = new List<float>();

        // The description shows the gain per 10 combo: 5, plus 1 for each level after the first.
        returnBaseValues.Add(Base_Crit_From_Combo);

        return returnBaseValues;
    }

    protected override List<float> GetLevelValuesDescription()
    {
        List<float> returnLevelValues = new List<float>();

        returnLevelValues.Add(Level_Crit_From_Combo);

        return returnLevelValues;
    }

    protected override void DoCustomPreviewActions()
    {
        ParticleManager.instance.CreateParticleOnBeast(ParticleManager.ParticleType.CritUp, MapManager.MapLoader.High);
    }
}
