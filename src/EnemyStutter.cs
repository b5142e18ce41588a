/*
 * An enemy that walks to a point 6 units from the beast on its lane, stands for 0.75 s, then walks
 * in to attack. Knockback cuts a running pause short but never brings it back.
 */
using UnityEngine;

public class EnemyStutter : Enemy
{   
	const float Pause_Distance = 6f;
    const float Duration_Pause_Seconds = 0.75f;

    bool _hasStartedPause;
    float _currentPauseTime;

    protected override void InitStats()
    {
        maxHealth = 225f;
        moveSpeed = 6.7f;
        attackDelay = 0.2f;
        scoreValue = 20;

        _hasStartedPause = false;
        _currentPauseTime = 0f;

        ChangeLogicState(LogicState.Moving);
        TriggerAnimation(AnimationTrigger.Move);
    }

    protected override void Move()
    {
        if (IsInAttackRange())
        {
            ChangeLogicState(LogicState.WaitingToAttack);
            TriggerAnimation(AnimationTrigger.Idle);
        }
        else if (!_hasStartedPause)
        {
            // The stop point is recomputed on every frame rather than stored.
            Vector2 moveTo = gameObject.GetPointAtDistanceFromBeast(Pause_Distance, laneOffset);
            gameObject.MoveTowardsPosition(moveTo, Vector2.zero, moveSpeed);

            if ((Vector2)transform.localPosition == moveTo)
            {
                _hasStartedPause = true;
                _currentPauseTime = Duration_Pause_Seconds;
                TriggerAnimation(AnimationTrigger.Idle);
            }
        }
        else if (_hasStartedPause && _currentPauseTime > 0f)
        {
            // Once the timer reaches zero or below, later frames fall through to the last branch
            // and walk in for good.
            _currentPauseTime -= Time.deltaTime;

            if (_currentPauseTime <= 0f)
            {
                TriggerAnimation(AnimationTrigger.Move);
            }
        }
        else
        {
            MoveTowardsBeast();
        }
    }

    protected override void CustomPostKnockbackAction()
    {
        base.CustomPostKnockbackAction();

        // _hasStartedPause stays true, so a zero timer sends the next Move straight to
        // MoveTowardsBeast, and a knocked-back stutter does not pause again.
        _currentPauseTime = 0f;
    }
}
