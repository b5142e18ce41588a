/*
 * Plays a burst animation on enable and hits enemies with a fixed 10 damage and knockback 4, and
 * enemy weapons with the same 10 damage.
 */
using UnityEngine;

public class GizmoShieldBurst : Gizmo
{
    private const float Burst_Damage = 10.0f;
    private const float Burst_Knockback = 4.0f;

    private Beast _beastScript;
	private Animator _animator;
	
	protected override void Awake()
	{
		base.Awake();
		
		_animator = GetComponent<Animator>();
	}

    protected override void OnEnable()
    {
		base.OnEnable();
		
        _beastScript = GameManager.instance.activeBeastClass;
		_animator.SetTrigger("Fire");
    }

    protected override void InteractWithEnemyOnEnter(Enemy enemy)
    {
        base.InteractWithEnemyOnEnter(enemy);
        // Enemies are skipped when no beast was active at enable time; the weapon handler below
        // has no such check.
        if (_beastScript == null)
        {
            return;
        }

        enemy.TakeDamage(Burst_Damage, Burst_Knockback, 0, true, true, true, true, false, AudioManager.instance.GetRandomEnemyHitClip(), AudioManager.instance.genericEnemyCritClip);
    }

	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon)
	{
		enemyWeapon.GetHit(Burst_Damage);
	}
}
