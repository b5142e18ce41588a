/*
 * Circles the active beast at radius 8.5 with the counter-clockwise flag on, and on each enemy
 * contact both slows the enemy for three seconds and damages it with light knockback. Slow
 * strength and damage come from the active beast's mutation values, read fresh on every hit.
 */
using UnityEngine;

public class GizmoOrbiterSlow : Gizmo
{
    private const float Move_Speed = 14.0f;
    private const float Orbit_Distance = 8.5f;
    private const float Slow_Duration = 3.0f;
    private const float Knockback = 0.1f;
	private const bool Counter_Clockwise = true;
	
    private Animator _animator;
	
	protected override void Awake()
	{
		base.Awake();
		
		_animator = gameObject.GetComponent<Animator>();
	}

    protected override void Update()
    {
        gameObject.RotateAroundBeast(Move_Speed, Counter_Clockwise, Orbit_Distance, false, false, out _);
    }

    protected override void InteractWithEnemyOnEnter(Enemy enemy)
    {
        base.InteractWithEnemyOnEnter(enemy);
		
		_animator.SetTrigger("Fire");
		// The slow comes before the damage call, so it is applied even when the damage that
		// follows kills the enemy.
		enemy.ApplySlow(GetSlow(), Slow_Duration);
		enemy.TakeDamage(GetDamage(), Knockback, 0, true, false, true, true, false, AudioManager.instance.GetRandomEnemyHitClip(), AudioManager.instance.genericEnemyCritClip);
    }

	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon)
	{
		enemyWeapon.GetHit(GetDamage());
	}

    private float GetDamage()
    {
        var activeBeast = GameManager.instance.activeBeastClass;
        var returnValue = activeBeast.GetTotalMutationValue(Mutation.BehaviorType.OrbiterSlowDamage);
        returnValue += activeBeast.GetTotalMutationValue(Mutation.BehaviorType.OrbiterMasteryDamage);
        return returnValue;
    }

    /// <summary>
    /// Only the slow-percent mutation counts here; the mastery bonus adds to damage alone.
    /// </summary>
    private float GetSlow()
    {
        var activeBeast = GameManager.instance.activeBeastClass;
        return activeBeast.GetTotalMutationValue(Mutation.BehaviorType.OrbiterSlowPercent);
    }
}
