/*
 * Pushes enemies back with a weak hit scaled from the active beast's stats, and damages enemy
 * weapons it touches by the same amount.
 */
using UnityEngine;

public class GizmoSteamBlast : Gizmo
{
    private Beast _beastScript;
    private const float Beast_Damage_Multiplier = 0.1f;
    /// <summary>
    /// A beast damage of 20 gives 2; a knockback of 4 gives 4.8.
    /// </summary>
    public float steamBlastDamage { get { return _beastScript.damage * Beast_Damage_Multiplier; } }
	
	private const float Beast_Knockback_Multiplier = 1.2f;
	public float steamBlastKnockback { get { return _beastScript.knockback * Beast_Knockback_Multiplier; } }
	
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
        // Without a beast captured at enable time, enemies are left untouched.
        if (_beastScript == null)
        {
            return;
        }

        enemy.TakeDamage(steamBlastDamage, steamBlastKnockback, 0, true, true, true, true, false, null, null);
    }

	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon)
	{
		enemyWeapon.GetHit(steamBlastDamage);
	}
}
