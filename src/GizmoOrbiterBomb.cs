using UnityEngine;

/// <summary>
/// Bomb fly circling the beast clockwise. It explodes on the first enemy it touches, or on an enemy
/// shot that it meets, then returns itself to the pool.
/// </summary>
public class GizmoOrbiterBomb : Gizmo
{
    private const float Move_Speed = 12.0f;
    private const float Orbit_Distance = 7.5f;
    private const bool Counter_Clockwise = false;
    private const float Knockback = 1.0f;

    protected override void Update()
    {
        gameObject.RotateAroundBeast(Move_Speed, Counter_Clockwise, Orbit_Distance, false, false, out _);
    }

    protected override void InteractWithEnemyOnEnter(Enemy enemy)
    {
        base.InteractWithEnemyOnEnter(enemy);

        enemy.TakeDamage(GetDamage(), Knockback, 0.0f, true, true, true, true, false, AudioManager.instance.explodeClip, AudioManager.instance.explodeClip);
        ParticleManager.instance.CreateParticleOnObject(ParticleManager.ParticleType.BombExplode, gameObject, MapManager.MapLoader.High);
        ObjectPool.Recycle(gameObject);
    }

    /// <summary>
    /// As the bouncer, only weapons flagged destroyOnWeaponCollide are hit and consume the fly.
    /// </summary>
    protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon)
    {
        if (enemyWeapon.destroyOnWeaponCollide)
        {
            enemyWeapon.GetHit(GetDamage());
            ObjectPool.Recycle(gameObject);
        }
    }

    /// <summary>
    /// Damage is the bomb fly total plus the mastery total shared by all orbiters.
    /// </summary>
    private float GetDamage()
    {
        var activeBeast = GameManager.instance.activeBeastClass;
        var returnValue = activeBeast.GetTotalMutationValue(Mutation.BehaviorType.OrbiterBombDamage);
        returnValue += activeBeast.GetTotalMutationValue(Mutation.BehaviorType.OrbiterMasteryDamage);
        return returnValue;
    }
}
