/*
 * A flying enemy that ignores lane offset and moves to a point 8 units from the beast. It circles
 * at 1.5 times its speed for a random number of lane-mark passes, then flies straight in. It takes
 * no knockback until the orbit ends, when its multiplier goes back to 1.
 */
using UnityEngine;

public class EnemySpawnFly : Enemy
{
    bool _hasStartedOrbit;
    bool _hasFinishedOrbit;
    int _laneIntersectCount;
    bool _isCounterClockwise;
    Vector2 _moveTo;
    float circleRadius = 8f;
    float _realKnockbackMultiplier = 1f;

    protected override void InitStats()
    {
        maxHealth = 150;
        moveSpeed = 7f;
        scoreValue = 5;
        knockbackMultiplier = 0f;
        attackDelay = 0.1f;
        doesIgnoreOffset = true;
        startZOrder = -0.1f; 
    }

    public override void DoSpawnActions()
    {
        base.DoSpawnActions();
		
        _hasStartedOrbit = false;
        _hasFinishedOrbit = false;
        _laneIntersectCount = EpicRandom.Range(0, 1);
        _moveTo = gameObject.GetPointAtDistanceFromBeast(circleRadius, laneOffset);
		// Reset on every spawn because finishing the orbit raises the multiplier to 1.
		knockbackMultiplier = 0f;

		_isCounterClockwise = EpicRandom.Range(1, 2) == 1;

		if (!_isCounterClockwise)
	    {
		    // Clockwise orbits make one more top or bottom pass than counter-clockwise ones.
		    _laneIntersectCount++;
	    }
    }

    protected override void Move()
    {
        // Range is checked before anything else, so an attack can cut into the approach or the
        // orbit.
        if (IsInAttackRange())
        {
            ChangeLogicState(LogicState.WaitingToAttack);
            return;
        }

        if (!_hasStartedOrbit)
        {
            gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, moveSpeed);

            if ((Vector2)transform.localPosition == _moveTo)
            {
                _hasStartedOrbit = true;
            }
        }
        else if (!_hasFinishedOrbit)
        {
            bool passedLaneMark;

            // Orbit speed is 7 × 1.5 = 10.5.
            gameObject.RotateAroundBeast(moveSpeed * 1.5f, _isCounterClockwise, circleRadius, false, false, out passedLaneMark);

            if (passedLaneMark)
            {
                _laneIntersectCount--;

                // A count of zero or less ends the orbit at the first top or bottom pass.
                if (_laneIntersectCount <= 0)
                {
                    knockbackMultiplier = _realKnockbackMultiplier;
                    _hasFinishedOrbit = true;
                    // Faces the beast's centre, not its lane, before flying in.
                    gameObject.FaceBeast(Vector2.zero);
                }
            }
        }
        else
        {
            MoveTowardsBeast();
        }
    }
}
