/*
 * Defines the bomb that EnemyBomber spawns: a stationary, one-hit enemy worth 10 points that
 * starts out waiting to attack. It removes itself right after its weapon-creation frame event
 * fires, and EnemyBomber sets its attackDelay after spawning it. Knockback slides it straight away
 * from the beast, and the base post-knockback step is overridden with an empty method.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyBomberWeapon : Enemy
{
	#region Constructors
	
	public EnemyBomberWeapon() : base()
	{
	}
	
	#endregion
	
	#region Init
	
	protected override void InitStats()
	{
		scoreValue = 10;
		moveSpeed = 0f;
		maxHealth = 1;
		attackDelay = 1f;
		attackRate = 0.5f;
		attackDamage = 1;
		knockbackMultiplier = 0f;
		startZOrder = -0.1f;
		knockbackStun = 0;
		doesIgnoreOffset = true;
		
		_startingLogicState = LogicState.WaitingToAttack;
		_startingAnimation = AnimationTrigger.Idle;
		
		_statusImmunities = new List<StatusEffect>() {
			StatusEffect.Freeze,
			StatusEffect.Bomb,
		};
	}
	
	#endregion

	#region Events
	
	public override void FrameEventCreateWeapon()
	{
		base.FrameEventCreateWeapon();
		SelfDestruct();
	}
	
    #endregion

    #region Base Overrides

	protected override void Move()
	{
	}

	protected override IEnumerator CustomKnockbackMotionRoutine(float knockbackDistance)
	{
		if (knockbackDistance <= 0) {
			yield break;
		}
		
		float distanceFromBeast = Vector2.Distance(transform.localPosition, (Vector2)MapManager.instance.beastLocalPosition + laneOffset);
		// The target is the bomb's current distance from the beast plus knockbackDistance, and it
		// is reached at knockbackDistance / Knockback_Duration per second.
		Vector2 moveTo = gameObject.GetPointAtDistanceFromBeast(distanceFromBeast + knockbackDistance, laneOffset);
		float knockbackSpeed = knockbackDistance / Knockback_Duration;
		
		while ((Vector2)transform.localPosition != moveTo) {
			gameObject.MoveTowardsPosition(moveTo, Vector2.zero, knockbackSpeed);
			yield return null;
		}
	}

	protected override void CustomPostKnockbackAction()
	{
	}
	
	#endregion
}
