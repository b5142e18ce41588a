/*
 * Adds flat damage, 15 at level 1 plus 5 per further level, read straight from the static lists
 * with no beast-specific scaling.
 */
using System.Collections.Generic;

public class MutationDamage : Mutation
{
    private const float Base_Damage = 15f;
    private const float Level_Damage = 5f;

    public MutationDamage()
    {
        // We must fill in our class variables after calling our constructor above
    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.Damage;
        name = "Strength Up";
        // Tier 0 makes the base constructor start it at level 1; with maxLevel 11, the price has
        // no multiplier.
        shopTier = 0;
        maxLevel = 11;
    }

    public override void PoolMutationAssets()
    {
        // Pools one DamageUp particle so the preview below can spawn it.
        ParticleManager.instance.CreateParticlePool(ParticleManager.ParticleType.DamageUp, 1);
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return "Damage <c>+" + GetDescValue(0, showLevelAdd) + "</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> returnBehaviorList = new List<BehaviorType>();

        returnBehaviorList.Add(BehaviorType.IncreaseDamage);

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

        // Level 11 reaches 15 + 5*10 = 65, and before max the add text always shows +5.
        returnLevelValues.Add(Level_Damage);

        return returnLevelValues;
    }

    protected override void DoCustomPreviewActions()
    {
        ParticleManager.instance.CreateParticleOnBeast(ParticleManager.ParticleType.DamageUp, MapManager.MapLoader.High);
    }
}
