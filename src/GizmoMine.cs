using UnityEngine;

/// <summary>
/// Mine that stays where the beast's power placed it. It explodes on the first enemy that touches
/// it, for the Minefield damage, then returns itself to the pool.
/// </summary>
public class GizmoMine : Gizmo
{
    private const float Knockback = 1.0f;

    protected override void InteractWithEnemyOnEnter(Enemy enemy)
    {
        base.InteractWithEnemyOnEnter(enemy);

        enemy.TakeDamage(GetDamage(), Knockback, 0.0f, true, true, true, true, false, AudioManager.instance.explodeClip, AudioManager.instance.explodeClip);
        ParticleManager.instance.CreateParticleOnObject(ParticleManager.ParticleType.BombExplode, gameObject, MapManager.MapLoader.High);
        ObjectPool.Recycle(gameObject);
    }

    private float GetDamage()
    {
        return GameManager.instance.activeBeastClass.GetTotalMutationValue(Mutation.BehaviorType.SpecialMinesDamage);
    }
}
