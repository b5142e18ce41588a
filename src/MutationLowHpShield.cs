using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One-level upgrade that gives a shield at 1 health. Its only value, 1, works as an on flag.
/// </summary>
public class MutationLowHpShield : Mutation
{
    /* ------------------------------------------------------------
	 * Mutations Functions
	 * ------------------------------------------------------------ */

    public MutationLowHpShield()
	{

    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.LowHpShield;
        name = "Bulwark";
        shopTier = 2;
        maxLevel = 1;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return "At 1 Health: Gain a shield that explodes when hit.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> templist = new List<BehaviorType>();
        templist.Add(BehaviorType.LowHpShield);
        return templist;
    }

    protected override List<float> GetBaseValuesStatic()
    {
        return new List<float>() { 1f }; //Because the values returned here are passed into the beast class, and that percent isn't used here.
    }

    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>() { 0f }; //Because the values returned here are passed into the beast class, and that percent isn't used here.
    }

    /// <summary>
    /// Pools one Shield and one ShieldBurst after purchase, so both exist before the shield is
    /// first needed.
    /// </summary>
    protected override void DoCustomConfirmActions()
    {
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.Shield, 1);
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.ShieldBurst, 1);
    }
}
