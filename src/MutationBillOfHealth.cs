/*
 * Defines a one-level mutation whose only behavior, DoubleHealthGains, reads as 1 once owned, so
 * callers can treat the value as an on/off flag.
 */
using System.Collections.Generic;

public class MutationBillOfHealth : Mutation
{
    public MutationBillOfHealth()
    {
        // We must fill in our class variables after calling our constructor above
    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.BillOfHealth;
        name = "Bill of Health";
        // Tier 3 is not 0, so the base constructor leaves it at level 0 until bought; with
        // maxLevel 1, its price is the tier cost tripled.
        shopTier = 3;
        maxLevel = 1;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return "All future health gains are doubled.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> returnBehaviorList = new List<BehaviorType>();

        returnBehaviorList.Add(BehaviorType.DoubleHealthGains);

        return returnBehaviorList;
    }

    protected override List<float> GetBaseValuesStatic()
    {
        List<float> returnBaseValues = new List<float>();

        returnBaseValues.Add(1f);

        return returnBaseValues;
    }

    protected override List<float> GetLevelValuesStatic()
    {
        List<float> returnLevelValues = new List<float>();

        // Zero per level; with only one level, the value stays at the base 1.
        returnLevelValues.Add(0f);

        return returnLevelValues;
    }
}
