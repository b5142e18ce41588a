/*
 * Sets Baby Yeti's stats. Its power places a YetiIce gizmo at the beast and returns it to the pool
 * after Power_Duration, three seconds, through a coroutine on this beast.
 */
using UnityEngine;
using System.Collections;

public class BeastYeti : Beast
{
    private const float Power_Duration = 3.0f;

    protected override void InitStats()
    {
        maxHealth = 4;
        startingDamage = 100.0f;
        basePowerCooldown = 25.0f;
        knockback = 1.75f;
    }

    public override BeastManager.BeastType beastType
    {
        get { return BeastManager.BeastType.BabyYeti; }
    }

    protected override void BeastPower()
    {
        base.BeastPower();

        GameObject particleGo = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.YetiIce);
        MapManager.instance.ParentObjectToLoaderAtBeast(particleGo, MapManager.MapLoader.Gizmo);

        // The coroutine runs on this beast, so if the beast is disabled first the gizmo is never
        // recycled.
        StartCoroutine(DelayedDestroyPowerGizmo(particleGo));
    }

    private IEnumerator DelayedDestroyPowerGizmo(GameObject gizmo)
    {
        yield return new WaitForSeconds(Power_Duration);
        ObjectPool.Recycle(gizmo);
    }
}
