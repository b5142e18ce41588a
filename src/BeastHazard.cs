/*
 * Sets BioHazard's stats, and its power shakes the map and places a Shockwave gizmo at the beast.
 * Nothing here times or recycles that gizmo.
 */
using UnityEngine;

// description: BioHazard
public class BeastHazard : Beast
{
    protected override void InitStats()
    {
        maxHealth = 5;
        startingDamage = 100.0f;
        basePowerCooldown = 20.0f;
        knockback = 2.0f;
    }

    protected override void BeastPower()
    {
        base.BeastPower();

        MapManager.instance.Shake(1.0f, 0.75f, 0.45f);

        GameObject particleGo = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.Shockwave);
        MapManager.instance.ParentObjectToLoaderAtBeast(particleGo, MapManager.MapLoader.Gizmo);
    }

    public override BeastManager.BeastType beastType
    {
        get { return BeastManager.BeastType.BioHazard; }
    }
}
