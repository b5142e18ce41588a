/*
 * Sets Kartherax's stats and splits its power across two animation events: Power1 places a Vortex
 * gizmo at the beast, and Power2 places a VortexBlast there.
 */
using UnityEngine;

public class BeastKartherax : Beast
{
    protected override void InitStats()
    {
        maxHealth = 4;
        startingDamage = 100.0f;
        basePowerCooldown = 20.0f;
        knockback = 1.75f;

        // Marks the power as uninterruptable, unlike the other beasts, which keep the default
        // powerType.
        powerType = PowerType.Uninterruptable;
    }

    public override BeastManager.BeastType beastType
    {
        get { return BeastManager.BeastType.Kartherax; }
    }

    public override void FrameEventPower1()
    {
        base.FrameEventPower1();

        GameObject particleGo = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.Vortex);
        MapManager.instance.ParentObjectToLoaderAtBeast(particleGo, MapManager.MapLoader.Gizmo);
    }

    public override void FrameEventPower2()
    {
        base.FrameEventPower2();

        GameObject particleGo = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.VortexBlast);
        MapManager.instance.ParentObjectToLoaderAtBeast(particleGo, MapManager.MapLoader.Gizmo);
    }
}
