/*
 * Blasts enemies it touches with three times the active beast's damage and a fixed knockback of
 * 100, and hits enemy weapons with the same damage.
 */
using UnityEngine;

public class GizmoVortexBlast : Gizmo
{
    private const float Knockback = 100.0f;
	
    private Beast _beastScript;
    private const float Beast_Damage_Multiplier = 3.0f;
	
    /// <summary>
    /// Read on each hit: a beast damage of 10 gives 30.
    /// </summary>
    public float blastDamage { get { return _beastScript.damage * Beast_Damage_Multiplier; } }
	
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
        // Skips enemies if no beast was active at enable time.
        if (_beastScript == null)
        {
            return;
        }

        enemy.TakeDamage(blastDamage, Knockback, 0, true, true, true, true, false, AudioManager.instance.genericEnemyCritClip, AudioManager.instance.genericEnemyCritClip);
    }

	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon)
	{
		enemyWeapon.GetHit(blastDamage);
	}
}
