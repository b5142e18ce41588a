/*
 * Makes critical hits explode on a cooldown that shrinks with level, with damage that grows; it
 * keeps MutId.Default as its id.
 */
using System.Collections.Generic;

public class MutationCritsplosion : Mutation
{
    private const float Base_Cooldown = 10f;
    private const float Level_Cooldown = -0.4f;
    private const float Base_Damage = 50f;
    private const float Level_Damage = 8f;

    public MutationCritsplosion()
    {
        // We must fill in our class variables after calling our constructor above        
        
    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.Default;
        name = "Critsplosion";
        shopTier = 3;
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return "Critical Hits explode once every <c>" + GetDescValue(0, showLevelAdd) + " seconds</c>, dealing <c>" + GetDescValue(1, showLevelAdd) + " damage</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> returnBehaviorList = new List<BehaviorType>();

        returnBehaviorList.Add(BehaviorType.CritsplosionCooldown);
        returnBehaviorList.Add(BehaviorType.CritsplosionDamage);

        return returnBehaviorList;
    }

    /// <summary>
    /// Cooldown is floored and damage is not, for both GetDescValue and GetBehaviorValue. Level 2
    /// gives 10 - 0.4 = 9.6, floored to 9, and level 11 gives 6.
    /// </summary>
    protected override List<bool> GetIsFlooredValues()
    {
        List<bool> returnBools = new List<bool>();

        // Flooring makes the shown step uneven: at level 2, the current and next values both floor
        // to 9, so the add text is "+0"; at level 3, 9.2 and 8.8 floor to 9 and 8, giving "-1".
        returnBools.Add(true);
        returnBools.Add(false);

        return returnBools;
    }


    protected override List<float> GetBaseValuesStatic()
    {
        List<float> returnBaseValues = new List<float>();

        returnBaseValues.Add(Base_Cooldown);
        returnBaseValues.Add(Base_Damage);

        return returnBaseValues;
    }

    protected override List<float> GetLevelValuesStatic()
    {
        List<float> returnLevelValues = new List<float>();

        // Damage is 50 plus 8 for each level after the first, reaching 130 at level 11.
        returnLevelValues.Add(Level_Cooldown);
        returnLevelValues.Add(Level_Damage);

        return returnLevelValues;
    }
}
