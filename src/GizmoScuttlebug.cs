/*
 * Sends a gizmo in a straight line to a target point, damaging enemies and enemy weapons it passes
 * with strong knockback, and returns it to the pool once it arrives.
 */
using UnityEngine;

using Random = System.Random;

public class GizmoScuttlebug : Gizmo
{
    private const float Move_Speed = 7.5f;
    private const float Knockback = 2.5f;

    private float _damage;
    private Vector2 _moveTo;

	/// <summary>
	/// Must run on each spawn; a pooled instance otherwise keeps the damage and target of its last
	/// use.
	/// </summary>
	public void Init(float damage, Vector2 moveTo)
	{
		_damage = damage;
		_moveTo = moveTo;
	}

    protected override void Update()
    {
		base.Update();
        gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, Move_Speed);

        if ((Vector2)transform.localPosition == _moveTo)
        {
            ObjectPool.Recycle(gameObject);
        }
    }

    protected override void InteractWithEnemyOnEnter(Enemy enemy)
    {
        base.InteractWithEnemyOnEnter(enemy);
		
        enemy.TakeDamage(_damage, Knockback, 0, true, false, true, true, false, AudioManager.instance.GetRandomEnemyHitClip(), AudioManager.instance.genericEnemyCritClip);
    }
	
	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon)
	{
		enemyWeapon.GetHit(_damage);
	}
}
