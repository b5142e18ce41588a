/*
 * Reduces power cooldown by a fraction of the active beast's basePowerCooldown, fixed when the
 * mutation is confirmed. DoConfirmActions copies the OnBeastAdd values into the stored lists, and
 * GetBehaviorValue later reads them back through the default request methods.
 */
using System.Collections.Generic;

public class MutationCooldown : Mutation
{
    private const float Base_Cooldown = 0.1f;
    private const float Level_Cooldown = 0.02f;

    public MutationCooldown()
    {
        // We must fill in our class variables after calling our constructor above
    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.Cooldown;
        name = "Recharge";
        // Tier 0 makes the base constructor start it at level 1.
        shopTier = 0;
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return "Power Cooldown <c>-" + GetDescValue(0, showLevelAdd) + "%</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> returnBehaviorList = new List<BehaviorType>();

        returnBehaviorList.Add(BehaviorType.CooldownReduction);

        return returnBehaviorList;
    }

    protected override List<float> GetBaseValuesStatic()
    {
        List<float> returnBaseValues = new List<float>();

        // Zero until confirmation, so any request before DoConfirmActions yields 0.
        returnBaseValues.Add(0f);

        return returnBaseValues;
    }

    protected override List<float> GetLevelValuesStatic()
    {
        List<float> returnLevelValues = new List<float>();

        returnLevelValues.Add(0f);

        return returnLevelValues;
    }

    protected override List<float> GetBaseValuesOnBeastAdd()
    {
        List<float> returnBaseValues = new List<float>();

        // This is 10% of the beast's base cooldown plus 2% for each level after the first. With
        // basePowerCooldown 20, this is 2, and level 3 gives 2 + 0.4*2 = 2.8.
        returnBaseValues.Add(Base_Cooldown * beastClass.basePowerCooldown);

        return returnBaseValues;
    }

    protected override List<float> GetLevelValuesOnBeastAdd()
    {
        List<float> returnLevelValues = new List<float>();

        returnLevelValues.Add(Level_Cooldown * beastClass.basePowerCooldown);

        return returnLevelValues;
    }

    protected override List<float> GetBaseValuesDescription()
    {
        List<float> returnBaseValues = new List<float>();

        // These are the same rates expressed as percentages for display; level 11 reads 10 + 2*10
        // = 30%.
        returnBaseValues.Add(10f);

        return returnBaseValues;
    }

    protected override List<float> GetLevelValuesDescription()
    {
        List<float> returnLevelValues = new List<float>();

        returnLevelValues.Add(2f);

        return returnLevelValues;
    }
}
