using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns bouncing eggs every N combo. N falls with level and is floored.
/// </summary>
public class MutationOrbiterBouncer : Mutation
{
    /* ------------------------------------------------------------
     * Globals
     * ------------------------------------------------------------ */

    private const float Base_Combo = 15f;
    /// <summary>
    /// The negative step lowers the combo needed: 15 − 0.5 × 10 = 10 at level 11, and flooring
    /// drops fractions such as 14.5 to 14.
    /// </summary>
    private const float Level_Combo = -0.5f;
    private const float Base_Damage = 150f;
    private const float Level_Damage = 25f;

    /// <summary>
    /// Filled by the preview and reparented on confirm, so the preview has to run first.
    /// </summary>
    private List<GameObject> _gizmos;

    /* ------------------------------------------------------------
	 * Mutations Functions
	 * ------------------------------------------------------------ */

    public MutationOrbiterBouncer()
    {

    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.OrbiterBouncer;
        name = "Bombfly Eggs";
        shopTier = 2;
        maxLevel = 11;
    }

    // Add any assets to be pooled here. They'll be pooled when the rollback screen opens up
    public override void PoolMutationAssets()
    {
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.OrbiterBouncer, 1);
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        // The egg count of 2 is fixed in the text and must match the spawn count in
        // DoCustomPreviewActions.
        return "Spawn 2 bouncing eggs every <c>" + GetDescValue(0, showLevelAdd) + "th Combo</c>. Each deals <c>" + GetDescValue(1, showLevelAdd) + " damage</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> templist = new List<BehaviorType>();
        templist.Add(BehaviorType.OrbiterBouncerCombo);
        templist.Add(BehaviorType.OrbiterBouncerDamage);
        return templist;
    }

    protected override List<bool> GetIsFlooredValues()
    {
        List<bool> templist = new List<bool>();
        templist.Add(true);  //OrbiterBouncerCombo
        templist.Add(false); //OrbiterBouncerDamage
        return templist;
    }

    // Values we pass into GameManager
    protected override List<float> GetBaseValuesStatic()
    {
        List<float> templist = new List<float>();
        templist.Add(Base_Combo);
        templist.Add(Base_Damage);
        return templist;
    }

    // Values we pass into GameManager
    protected override List<float> GetLevelValuesStatic()
    {
        List<float> templist = new List<float>();
        templist.Add(Level_Combo);
        templist.Add(Level_Damage);
        return templist;
    }

    // Custom Actions for purchases/previewing that will allow for swapping in nodes instead of just shader values
    protected override void DoCustomPreviewActions()
    {
        // Spawns 2 eggs, the same number the description states.
        _gizmos = GameManager.instance.activeBeastClass.SpawnBouncyBombs(2, MapManager.MapLoader.HighPreview);
    }

    // Custom Actions for purchases/previewing that will allow for swapping in nodes instead of just shader values
    protected override void DoCustomConfirmActions()
    {
        for(int i = 0; i < _gizmos.Count; i++)
        {
            MapManager.instance.ParentObjectToLoader(_gizmos[i], MapManager.MapLoader.High, _gizmos[i].transform.localPosition, _gizmos[i].transform.localRotation, true, true);
        }
    }
}
