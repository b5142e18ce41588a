using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Damage bonus that counts only while the beast is at 1 health.
/// </summary>
public class MutationLowHpDamage : Mutation
{
    /* ------------------------------------------------------------
     * Globals
     * ------------------------------------------------------------ */

    private const float Base_Damage = 50f;
    private const float Level_Damage = 15f;

    /* ------------------------------------------------------------
	 * Mutations Functions
	 * ------------------------------------------------------------ */

    public MutationLowHpDamage()
	{

    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.LowHpDamage;
        name = "Last Stand";
        shopTier = 1;
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        // Index 0 reads the description lists, so the text shows the full bonus even while health
        // is above 1.
        return "At 1 Health: Damage <c>+" + GetDescValue(0, showLevelAdd) + "</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> templist = new List<BehaviorType>();
        templist.Add(BehaviorType.IncreaseDamage);
        // Paired with IncreaseDamage. The fixed value 1 at index 1 in every list turns on the
        // low-health behavior.
        templist.Add(BehaviorType.LowHpDamage);
        return templist;
    }

    protected override List<float> GetBaseValuesStatic()
    {
        // The damage slot is 0 here because the live bonus comes from the OnRequest values
        // instead.
        return new List<float>() { 0f, 1f }; //Because the values returned here are passed into the beast class, and that percent isn't used here.
    }

    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>() { 0f, 0f }; //Because the values returned here are passed into the beast class, and that percent isn't used here.
    }

    // Values that will be used to update our descriptions
    protected override List<float> GetBaseValuesDescription()
    {
        return new List<float>() { Base_Damage, 1f };
    }

    // Values that will be used to update our descriptions
    protected override List<float> GetLevelValuesDescription()
    {
        return new List<float>() { Level_Damage, 0f };
    }

    /// <summary>
    /// Read on request so the damage bonus follows the current health.
    /// </summary>
    protected override List<float> GetBaseValuesOnRequest()
    {
        return new List<float>() { GetBaseDamageIncrease(), 1f };
    }

    protected override List<float> GetLevelValuesOnRequest()
    {
        return new List<float>() { GetLevelDamageIncrease(), 0f };
    }

    private float GetBaseDamageIncrease()
    {
        // Any health above 1 gives 0, so the bonus applies only at 1 health or lower.
        return beastClass.health > 1 ? 0f : Base_Damage;
    }

    private float GetLevelDamageIncrease()
    {
        return beastClass.health > 1 ? 0f : Level_Damage;
    }
}
