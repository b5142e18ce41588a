/*
 * Keeps a gizmo circling the active beast at a fixed radius of 7.5 and speed 12, with the
 * counter-clockwise flag off. Each enemy it touches takes mutation-based damage with light
 * knockback while a hit animation plays; enemy weapons take the same damage, and the orbiter stays
 * in play either way.
 */
using UnityEngine;

public class GizmoOrbiterNormal : Gizmo
{
    private const float Move_Speed = 12.0f;
    private const float Orbit_Distance = 7.5f;
    private const bool Counter_Clockwise = false;
    private const float Knockback = 0.1f;
	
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
        enemy.TakeDamage(GetDamage(), Knockback, 0, true, false, true, true, false, AudioManager.instance.GetRandomEnemyHitClip(), AudioManager.instance.genericEnemyCritClip);
    }

    protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon)
    {
        enemyWeapon.GetHit(GetDamage());
    }

    /// <summary>
    /// Sum of the normal-orbiter damage mutation and the mastery damage that every orbiter type in
    /// these files also adds.
    /// </summary>
    private float GetDamage()
    {
        var activeBeast = GameManager.instance.activeBeastClass;
        var returnValue = activeBeast.GetTotalMutationValue(Mutation.BehaviorType.OrbiterNormalDamage);
        returnValue += activeBeast.GetTotalMutationValue(Mutation.BehaviorType.OrbiterMasteryDamage);
        return returnValue;
    }
}
