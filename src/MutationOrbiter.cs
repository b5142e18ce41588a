using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A single battle fly whose damage grows with level.
/// </summary>
public class MutationOrbiter : Mutation
{
    /* ------------------------------------------------------------
     * Globals
     * ------------------------------------------------------------ */

    private const float Base_Orbiter_Damage = 100f;
    /// <summary>
    /// 100 at the start, plus 15 for each level.
    /// </summary>
    private const float Level_Orbiter_Damage = 15f;

    /// <summary>
    /// Created in the preview and moved on confirm, so the preview has to run first.
    /// </summary>
    private GameObject _gizmo;

    /* ------------------------------------------------------------
	 * Mutations Functions
	 * ------------------------------------------------------------ */

    public MutationOrbiter()
    {

    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.OrbiterNormal;
        name = "Pyrofly";
        shopTier = 0;
        maxLevel = 11;
    }

    // Add any assets to be pooled here. They'll be pooled when the rollback screen opens up
    public override void PoolMutationAssets()
    {
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.OrbiterNormal, 1);
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return "A battle fly that deals <c>" + GetDescValue(0, showLevelAdd) + " damage</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> templist = new List<BehaviorType>();
        templist.Add(BehaviorType.OrbiterNormalDamage);
        return templist;
    }

    // Values we pass into GameManager
    protected override List<float> GetBaseValuesStatic()
    {
        List<float> templist = new List<float>();
        templist.Add(Base_Orbiter_Damage);
        return templist;
    }

    // Values we pass into GameManager
    protected override List<float> GetLevelValuesStatic()
    {
        List<float> templist = new List<float>();
        templist.Add(Level_Orbiter_Damage);
        return templist;
    }

    // Custom Actions for purchases/previewing that will allow for swapping in nodes instead of just shader values
    protected override void DoCustomPreviewActions()
    {
        base.DoCustomPreviewActions();
        _gizmo = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.OrbiterNormal);
        // Starts offscreen, at the top spawn point.
        Vector3 offscreenPos = MapManager.instance.GetSpawnLocalPosition(MapManager.Spawner.Top);
        MapManager.instance.ParentObjectToLoader(_gizmo, MapManager.MapLoader.HighPreview, offscreenPos, Quaternion.identity, true, false);
    }

    protected override void DoCustomConfirmActions()
    {
        base.DoCustomConfirmActions();
        // Keeps the fly's current local pose while moving it from the preview loader to the High
        // loader.
        MapManager.instance.ParentObjectToLoader(_gizmo, MapManager.MapLoader.High, _gizmo.transform.localPosition, _gizmo.transform.localRotation, true, true);
    }
}
