using UnityEngine;

/// <summary>
/// Raises the beast's damage and crit chance for the next wave (Beast.isSerumStrengthActive),
/// shown by a strength gizmo on the beast; both end with the wave's last enemy.
/// </summary>
public class SerumStrength : Serum
{
    public SerumStrength() : base(SerumId.Strength, "Strength Serum", "+60 Damage and +20% Crit Chance for the next wave.", 200)
    {
    }

    protected override void ApplyEffect()
    {
        Beast beast = GameManager.instance.activeBeastClass;
        beast.isSerumStrengthActive = true;

        GameObject gizmo = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.StrengthSerum);
        MapManager.instance.ParentObjectToLoaderAtBeast(gizmo, MapManager.MapLoader.Gizmo);
        // Parented to the beast so it follows it in and out of areas, like the shield.
        gizmo.transform.SetParent(beast.transform, true);
    }

    protected override bool CanApplyEffect()
    {
        return !GameManager.instance.activeBeastClass.isSerumStrengthActive;
    }
}
