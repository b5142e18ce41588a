/*
 * Drives an enemy that flies to a point orbitingRadius from the beast in its lane, then circles
 * the beast until it has crossed a randomly chosen number of track marks, then moves straight at
 * the beast. While it approaches and orbits, knockbackMultiplier stays 0, so hits hold it in
 * place. Once the orbit ends it can be knocked back and loses its Suck immunity.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class EnemyChopper : Enemy
{

	#region Variables

	private bool _hasStartedOrbit;
	private bool _hasFinishedOrbit;
	private int _laneIntersectCount;
	private Vector2 _moveTo;

	private float orbitingRadius = 7f;
	private float _realKnockbackMultiplier = 1.3f;
	private bool _isCounterClockwise = true;

	
	#endregion

	#region Constructors
	
	public EnemyChopper() : base()
	{
	}
	
	#endregion
	
	#region Init
	
	protected override void InitStats()
	{
		maxHealth = 200;
		moveSpeed = 7f;
		scoreValue = 15;
		knockbackMultiplier = 0f;
		attackDelay = 0.1f;
		doesIgnoreOffset = true;
		startZOrder = -0.2f;
		
		_statusImmunities = new List<StatusEffect>() {
			StatusEffect.Suck,
		};
	}

	public override void DoSpawnActions()
	{
		base.DoSpawnActions();
		_hasStartedOrbit = false;
		_hasFinishedOrbit = false;
		// This gives one to three crossings, because EpicRandom.Range includes its upper bound.
		// Range(1, 2) below likewise picks counterclockwise when it returns 1.
		_laneIntersectCount = EpicRandom.Range(1, 3);
		_moveTo = gameObject.GetPointAtDistanceFromBeast(orbitingRadius, laneOffset);
		knockbackMultiplier = 0f;
		_isCounterClockwise = EpicRandom.Range(1, 2) == 1;
	}
	
	#endregion

    #region Base Overrides

	protected override void Move()
	{
		if (IsInAttackRange()) {
			ChangeLogicState(LogicState.WaitingToAttack);
			return;
		}

		if (!_hasStartedOrbit) {
			gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, moveSpeed);
			if ((Vector2)transform.localPosition == _moveTo) {
				_hasStartedOrbit = true;
			}
			return;
		}

		if (!_hasFinishedOrbit) {
			bool didIntersectTrackMark;
			// The orbit speed is 1.5 times moveSpeed, which makes 10.5 here.
			gameObject.RotateAroundBeast(moveSpeed * 1.5f, _isCounterClockwise, orbitingRadius, true, false, out didIntersectTrackMark);
			if (didIntersectTrackMark) {
				_laneIntersectCount--;
				if (_laneIntersectCount <= 0) {
					knockbackMultiplier = _realKnockbackMultiplier;
					_hasFinishedOrbit = true;
					_statusImmunities.Remove(StatusEffect.Suck);
				}
			}
			return;
		}

		MoveTowardsBeast();
	}

	protected override IEnumerator CustomKnockbackMotionRoutine(float knockbackDistance)
	{
		if (knockbackMultiplier > 0) {
			yield return StartCoroutine(base.CustomKnockbackMotionRoutine(knockbackDistance));
		} else {
			// A hit it cannot be knocked back by leaves it idle with the Hurt animation for
			// Knockback_Duration. It then runs the base post-knockback step instead of being
			// moved.
			ChangeLogicState(LogicState.Idle);
			TriggerAnimation(AnimationTrigger.Hurt);
			yield return new WaitForSeconds(Knockback_Duration);
			base.CustomPostKnockbackAction();
		}
	}

    #endregion
}
