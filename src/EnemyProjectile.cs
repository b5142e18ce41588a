/*
 * An enemy that approaches the beast in stop-start bursts, walking for 0.7 s and then standing for
 * 1.25 s. It halts to wait for its attack once in range. Knockback resets it to the start of a
 * walk phase.
 */
using UnityEngine;

public class EnemyProjectile : Enemy
{
    const float Duration_Walk_Seconds = 0.7f;
    const float Duration_Wait_Seconds = 1.25f;

    float _currentWalkWaitTime;
    bool _isWalking = true;

    protected override void InitStats()
    {
        maxHealth = 350f;
        moveSpeed = 5.25f;
        attackDelay = 0.4f;
        attackRate = 1f;
        attackRange = 3f;
        scoreValue = 25;

        _currentWalkWaitTime = Duration_Walk_Seconds;
        _isWalking = true;
    }

    protected override void Move()
    {
        if (IsInAttackRange())
        {
            ChangeLogicState(LogicState.WaitingToAttack);
            TriggerAnimation(AnimationTrigger.Idle);
            _isWalking = false;
        }
        else
        {
            // The timer runs in both phases. When it expires, the phase flips and the other
            // duration is loaded, giving a 1.95 s cycle.
            _currentWalkWaitTime -= Time.deltaTime;

            if (_currentWalkWaitTime <= 0f)
            {
                _isWalking = !_isWalking;

                AnimationTrigger trigger = _isWalking ? AnimationTrigger.Move : AnimationTrigger.Idle;
                TriggerAnimation(trigger);

                _currentWalkWaitTime = _isWalking ? Duration_Walk_Seconds : Duration_Wait_Seconds;
            }

            if (_isWalking)
            {
                MoveTowardsBeast();
            }
        }
    }

    protected override void CustomPostKnockbackAction()
    {
        base.CustomPostKnockbackAction();

        // Without this reset it could resume in the middle of a standing phase after being pushed.
        _isWalking = true;
        _currentWalkWaitTime = Duration_Walk_Seconds;
    }
}
