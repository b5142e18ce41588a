/*
 * Deals damage and knockback scaled from the active beast's stats to each enemy or enemy weapon it
 * touches, after playing its animation on enable.
 */
using UnityEngine;

public class GizmoShockwave : Gizmo
{
    private Beast _beastScript;
    private const float Beast_Damage_Multiplier = 4.0f;
    /// <summary>
    /// Read on every hit, so beast stat changes after enabling still count: damage 5 and knockback
    /// 2 give 20 and 3.5.
    /// </summary>
    public float shockwaveDamage { get { return _beastScript.damage * Beast_Damage_Multiplier; } }
	
	private const float Beast_Knockback_Multiplier = 1.75f;
	public float shockwaveKnockback { get { return _beastScript.knockback * Beast_Knockback_Multiplier; } }
	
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
        if (_beastScript == null)
        {
            return;
        }

        enemy.TakeDamage(shockwaveDamage, shockwaveKnockback, 0, true, true, true, true, false, AudioManager.instance.genericEnemyCritClip, AudioManager.instance.genericEnemyCritClip);
    }

	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon)
	{
		// Both handlers return early without an active beast, since the properties above read its
		// stats.
		if (_beastScript == null)
		{
			return;
		}
		enemyWeapon.GetHit(shockwaveDamage);
	}
}
