/*
 * Plays its animation on enable and pulls in each enemy that touches it; it deals no damage
 * itself.
 */
using UnityEngine;

public class GizmoVortex : Gizmo
{
    private Animator _animator;

	protected override void Awake()
	{
		base.Awake();
		
		_animator = GetComponent<Animator>();
	}

    protected override void OnEnable()
    {
		base.OnEnable();
		
		_animator.SetTrigger("Fire");
    }

    protected override void InteractWithEnemyOnEnter(Enemy enemy)
    {
        base.InteractWithEnemyOnEnter(enemy);

        enemy.ApplySuck();
    }
}
