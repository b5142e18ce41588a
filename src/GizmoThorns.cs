/*
 * Damages each enemy that touches it by the beast's thorns mutation value, using the beast's own
 * knockback and crit chance.
 */
using UnityEngine;

public class GizmoThorns : Gizmo
{
    private Beast _beast;
	
	protected override void OnEnable()
	{
		base.OnEnable();
		_beast = GameManager.instance.activeBeastClass;
	}
	
	protected override void InteractWithEnemyOnEnter(Enemy enemy)
	{
		// Read on each hit, so a changed mutation value applies to the next contact.
		var damage = _beast.GetTotalMutationValue(Mutation.BehaviorType.Thorns);
		enemy.TakeDamage(damage, _beast.knockback, _beast.critChance, true, true, true, true, false, AudioManager.instance.GetRandomEnemyHitClip(), AudioManager.instance.genericEnemyCritClip);
	}
}
