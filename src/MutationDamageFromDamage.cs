using System.Collections.Generic;
using UnityEngine;

// can use the "GetDescValue() function to retrieve values for the add text starting from the level actually reached, rather than the VALUE_FOR_NUMBERS
public class MutationDamageFromDamage : Mutation
{
    /// <summary>
    /// Damage gained on each health loss: 5 at level 1, growing to 15 at level 11.
    /// </summary>
    private const float Base_Damage = 5f;
    private const float Level_Damage = 1f;

    public MutationDamageFromDamage()
    {
        // We must fill in our class variables after calling our constructor above        
    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.DamageFromDamage;
        name = "Blood Boil";
        shopTier = 3;
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return "On Health Loss: Damage <c>+" + GetDescValue(0, showLevelAdd) + "</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> returnBehaviorList = new List<BehaviorType>();

        returnBehaviorList.Add(BehaviorType.DamageUpFromDamage);

        return returnBehaviorList;
    }

    protected override List<float> GetBaseValuesStatic()
    {
        List<float> returnBaseValues = new List<float>();

        returnBaseValues.Add(Base_Damage);        

        return returnBaseValues;
    }

    protected override List<float> GetLevelValuesStatic()
    {
        List<float> returnLevelValues = new List<float>();

        returnLevelValues.Add(Level_Damage);

        return returnLevelValues;
    }
}
