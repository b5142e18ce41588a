/*
 * Sets Salamancer's stats. Its power places a damaging fire aura at the beast and recycles it
 * after Power_Duration, and its death also plays the tail's Death animation.
 */
using UnityEngine;
using System.Collections;

public class BeastSalamancer : Beast
{
    private const float Power_Duration = 4.0f;

    public Animator tailAnimator;

    protected override void InitStats()
    {
        maxHealth = 5;
        startingDamage = 80.0f;
        basePowerCooldown = 20.0f;
        knockback = 1.35f;
    }

    public override BeastManager.BeastType beastType
    {
        get { return BeastManager.BeastType.Salamancer; }
    }

    protected override void BeastPower()
    {
        base.BeastPower();

        MapManager.instance.Shake(1.0f, 0.75f, 0.45f);

        // The aura hits four times harder than the beast; a damage of 80 gives 320.
        float finalDamage = damage * 4.0f;

        GameObject particleGo = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.FireAura);
        MapManager.instance.ParentObjectToLoaderAtBeast(particleGo, MapManager.MapLoader.Gizmo);
        particleGo.GetComponent<GizmoFireAura>().Init(finalDamage, 0.66f);

        // The aura goes back to the pool after 4 s.
        StartCoroutine(DelayedDestroyPowerGizmo(particleGo));
    }

    private IEnumerator DelayedDestroyPowerGizmo(GameObject gizmo)
    {
        yield return new WaitForSeconds(Power_Duration);
        ObjectPool.Recycle(gizmo);
    }

    protected override void Die()
    {
        base.Die();
        // The tail has its own Animator, so the Death trigger has to be sent to it separately.
        tailAnimator.SetTrigger("Death");
    }
}
