/*
 * Defines the Lord of the Flies mutation, which adds a flat damage bonus for all flies through the
 * OrbiterMasteryDamage behavior and shows an aura gizmo at the beast. One gizmo is pooled ahead of
 * time. Preview takes it and places it in the low preview loader at the beast, and confirm moves
 * that same object into the live low loader and then onto the active beast. Confirm depends on
 * preview having run first, since only preview assigns _gizmo.
 */
using System.Collections.Generic;
using UnityEngine;

public class MutationOrbiterMaster : Mutation
{
    /* ------------------------------------------------------------
     * Globals
     * ------------------------------------------------------------ */

    private const float Base_Damage_Bonus = 20f;
    private const float Level_Damage_Bonus = 8f;

    /// <summary>
    /// Holds the aura between preview and confirm, so confirm moves the previewed object instead of
    /// creating a second one.
    /// </summary>
    private GameObject _gizmo;

    /* ------------------------------------------------------------
	 * Mutations Functions
	 * ------------------------------------------------------------ */

    public MutationOrbiterMaster()
	{

    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.OrbiterMaster;
        name = "Lord of the Flies";
        shopTier = 4;
        maxLevel = 11;
    }

    // Add any assets to be pooled here. They'll be pooled when the rollback screen opens up
    public override void PoolMutationAssets()
    {
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.AuraOrbiterMaster, 1);
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return "All flies gain <c>+" + GetDescValue(0, showLevelAdd) + " damage</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> templist = new List<BehaviorType>();
        templist.Add(BehaviorType.OrbiterMasteryDamage);
        return templist;
    }

    // Values we pass into GameManager
    protected override List<float> GetBaseValuesStatic()
    {
        List<float> templist = new List<float>();
        templist.Add(Base_Damage_Bonus);
        return templist;
    }

    // Values we pass into GameManager
    protected override List<float> GetLevelValuesStatic()
    {
        List<float> templist = new List<float>();
        templist.Add(Level_Damage_Bonus);
        return templist;
    }

    // Custom Actions for purchases/previewing that will allow for swapping in nodes instead of just shader values
    protected override void DoCustomPreviewActions()
    {
        base.DoCustomPreviewActions();
        _gizmo = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.AuraOrbiterMaster);
        MapManager.instance.ParentObjectToLoaderAtBeast(_gizmo, MapManager.MapLoader.LowPreview);
    }

    protected override void DoCustomConfirmActions()
    {
        base.DoCustomConfirmActions();
        MapManager.instance.ParentObjectToLoaderAtBeast(_gizmo, MapManager.MapLoader.Low);
        // Passing true keeps the aura's world position while making it a child of the beast, so it
        // follows the beast from then on.
        _gizmo.transform.SetParent(GameManager.instance.activeBeastObject.transform, true);
    }
}
