/*
 * Heals 1 HP for each threshold of total damage dealt, with the threshold lowering each level; it
 * keeps MutId.Default as its id.
 */
using System.Collections.Generic;
using UnityEngine;

public class MutationHealthFromDamage : Mutation
{
    private const int Base_Damage = 30000;
    private const int Level_Damage = -1000;

    public MutationHealthFromDamage()
    {
        // We must fill in our class variables after calling our constructor above
    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.Default;
        name = "Aggression";
        // Tier 2 means it starts at level 0 until bought.
        shopTier = 2;
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return "Gain 1 HP each time you deal <c>" + GetDescValue(0, showLevelAdd) + " total damage</c> to enemies.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> returnBehaviorList = new List<BehaviorType>();

        returnBehaviorList.Add(BehaviorType.DamageForHealth);

        return returnBehaviorList;
    }

    protected override List<float> GetBaseValuesStatic()
    {
        List<float> returnBaseValues = new List<float>();

        // The int constants become floats in the list. The threshold is 30000 at level 1 and 30000
        // - 1000*10 = 20000 at level 11, so the add text shows a negative step.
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
