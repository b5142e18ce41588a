/*
 * Sets up a stationary enemy with very high health that begins waiting to attack and removes
 * itself as soon as its weapon-creation frame event fires. Knockback slides it straight away from
 * the beast along its lane offset. The base post-knockback step is overridden with an empty
 * method, so nothing runs after the slide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyBomb : Enemy
{

	#region Constructors
	
	public EnemyBomb() : base()
	{
	}
	
	#endregion
	
	#region Init
	
	protected override void InitStats()
	{
		scoreValue = 0;
		moveSpeed = 0f;
		maxHealth = 9999;
		attackDelay = 1f;
		attackRate = 0.5f;
		attackDamage = 1;
		knockbackMultiplier = 3f;
		startZOrder = -0.1f;
		knockbackStun = 0;
		doesIgnoreOffset = true;
		
		_startingLogicState = LogicState.WaitingToAttack;
		_startingAnimation = AnimationTrigger.Idle;
		
		_statusImmunities = new List<StatusEffect>() {
			StatusEffect.Freeze,
			StatusEffect.Bomb,
			StatusEffect.Suck,
		};
	}
	
	#endregion

	#region Events
	
	public override void FrameEventCreateWeapon()
	{
		base.FrameEventCreateWeapon();
		// SelfDestruct comes after the base weapon creation, so the weapon already exists when
		// this enemy removes itself.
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
		// Example: an enemy 3 units from the beast with a knockback of 1.5 gets a target 4.5 units
		// out, which it reaches moving at 1.5 / Knockback_Duration per second.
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
