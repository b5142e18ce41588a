using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Summons bomb flies when the power is used. The fly count is floored, so fractional level steps
/// add a fly only every few levels.
/// </summary>
public class MutationOrbiterBomb : Mutation
{
    /* ------------------------------------------------------------
     * Globals
     * ------------------------------------------------------------ */

    private const float Base_Damage = 150f;
    private const float Level_Damage = 25f;
    private const float Base_Bomb_Count = 1f;
    /// <summary>
    /// With flooring, the count goes 1, 1, 1, 2 and so on, and reaches floor(1 + 0.34 × 10) = 4 at
    /// level 11.
    /// </summary>
    private const float Level_Bomb_Count = 0.34f;  

    /// <summary>
    /// Filled by the preview and used again on confirm, so the preview has to run first.
    /// </summary>
    private List<GameObject> _gizmos;

    /* ------------------------------------------------------------
	 * Mutations Functions
	 * ------------------------------------------------------------ */

    public MutationOrbiterBomb()
	{

    }

    protected override void InitMutationProperties()
    {
        mutId = MutId.OrbiterBomb;
        name = "Bombflies";
        shopTier = 1;
        maxLevel = 11;
    }

    // Add any assets to be pooled here. They'll be pooled when the rollback screen opens up
    public override void PoolMutationAssets()
    {
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.OrbiterBomb, 1);
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return "Use Power: Summon <c>" + GetDescValue(1, showLevelAdd) + " explosive fly/flies</c>. Each deals <c>" + GetDescValue(0, showLevelAdd) + " damage</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        List<BehaviorType> templist = new List<BehaviorType>();
        templist.Add(BehaviorType.OrbiterBombDamage);
        templist.Add(BehaviorType.OrbiterBombCount);
        return templist;
    }

    /// <summary>
    /// This order must match GetBehaviors: damage is not floored and the count is floored.
    /// </summary>
    protected override List<bool> GetIsFlooredValues()
    {
        List<bool> templist = new List<bool>();
        templist.Add(false);
        templist.Add(true);
        return templist;
    }

    // Values we pass into GameManager
    protected override List<float> GetBaseValuesStatic()
    {
        List<float> templist = new List<float>();
        templist.Add(Base_Damage);
        templist.Add(Base_Bomb_Count);
        return templist;
    }

    // Values we pass into GameManager
    protected override List<float> GetLevelValuesStatic()
    {
        List<float> templist = new List<float>();
        templist.Add(Level_Damage);
        templist.Add(Level_Bomb_Count);
        return templist;
    }

    // Custom Actions for purchases/previewing that will allow for swapping in nodes instead of just shader values
    protected override void DoCustomPreviewActions()
    {
        Beast tempBeast = GameManager.instance.activeBeastClass;
        // The int cast drops any fraction, which agrees with the count being floored.
        int swarmCount = (int)GetBehaviorValue(BehaviorType.OrbiterBombCount);
        // Spawned on the preview loader so the flies can be seen before purchase.
        _gizmos = tempBeast.SpawnRandomBombOrbiters(swarmCount, MapManager.MapLoader.HighPreview);
    }

    // Custom Actions for purchases/previewing that will allow for swapping in nodes instead of just shader values
    protected override void DoCustomConfirmActions()
    {
        // On purchase the previewed flies move to the High loader and keep their local position
        // and rotation.
        for(int i = 0; i < _gizmos.Count; i++)
        {
            GameObject tempGizmo = _gizmos[i];
            MapManager.instance.ParentObjectToLoader(tempGizmo, MapManager.MapLoader.High, tempGizmo.transform.localPosition, tempGizmo.transform.localRotation, true, true);
        }
    }
}
