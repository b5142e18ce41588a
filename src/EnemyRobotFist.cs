/*
 * A heavy enemy that ignores lane offset and works in a cycle. It moves to a safe point 9 units
 * from the beast, swings around it for a random number of lane-mark passes, pauses 0.4 s, then
 * charges. In Move, _isRotating and _isCharging pick the phase. Attack starts a new cycle with a
 * fresh pass count and safe point. Knockback ends a charge and also picks a fresh count and point.
 */
using UnityEngine;

public class EnemyRobotFist : Enemy
{
    const float Charge_Speed = 13f;
    const float Normal_Speed = 10f;
    const float Charge_Pause_Duration = 0.4f;
    const float Rotate_Distance = 9f;

    bool _isCounterClockwise;
    int _lanePasses;
    Vector2 _safePosition;
    float _chargePause;
    bool _isRotating;
    bool _isCharging;

    protected override void InitStats()
    {
        maxHealth = 750f;
        // Only the charge calls MoveTowardsBeast; the approach and the orbit pass Normal_Speed
        // explicitly.
        moveSpeed = Charge_Speed;
        scoreValue = 30;
        knockbackMultiplier = 0f;
        attackDelay = 0f;
        attackRange = 3f;
        startZOrder = -1f;
        doesIgnoreOffset = true;
    }

    public override void DoSpawnActions()
    {
        base.DoSpawnActions();

        _isCharging = false;
        _isRotating = false;
        
        // A coin flip: EpicRandom.Range includes its upper bound.
        _isCounterClockwise = EpicRandom.Range(0, 1) == 1;
        _lanePasses = EpicRandom.Range(1, 3);
        _safePosition = gameObject.GetPointAtDistanceFromBeast(Rotate_Distance, Vector2.zero);
        _chargePause = 0f;
    }

    protected override void Move()
    {
        // Range counts only while charging, so coming close during the orbit never starts an
        // attack.
        if (IsInAttackRange() && _isCharging)
        {
            ChangeLogicState(LogicState.WaitingToAttack);
        }
        else if (!_isCharging && !_isRotating)
        {
            gameObject.MoveTowardsPosition(_safePosition, Vector2.zero, Normal_Speed);

            if ((Vector2)transform.localPosition == _safePosition)
            {
                if (_lanePasses > 0)
                {
                    _isRotating = true;
                }
                else
                {
                    _isCharging = true;
                    _chargePause = Charge_Pause_Duration;
                }
            }
        }
        else if (_isCharging)
        {
            if (_chargePause > 0f)
            {
                _chargePause -= Time.deltaTime;
            }

            // This is not an else, so the frame on which the pause reaches zero also starts the
            // charge.
            if (_chargePause <= 0f)
            {
                MoveTowardsBeast();
            }
        }
        else if (_isRotating)
        {
            bool passedLaneMark;

            // Orbits at 10 units per second on the 9-unit circle.
            gameObject.RotateAroundBeast(Normal_Speed, _isCounterClockwise, Rotate_Distance, true, true, out passedLaneMark);

            if (passedLaneMark)
            {
                _lanePasses--;
                // Changes direction on each lane mark it passes.
                _isCounterClockwise = !_isCounterClockwise;

                // With 2 passes, it reverses at the first mark and starts charging at the second.
                if (_lanePasses <= 0)
                {
                    _chargePause = Charge_Pause_Duration;
                    _isCharging = true;
                    _isRotating = false;
                }
            }
        }
    }

    protected override void Attack()
    {
        CreateWeapon(weaponType, weaponLoader, false, false);
        // With _isCharging and _isRotating both false, the next Move goes back to approaching the
        // safe point.
        _isCharging = false;
        
        _lanePasses = EpicRandom.Range(1, 3);
        _safePosition = gameObject.GetPointAtDistanceFromBeast(Rotate_Distance, Vector2.zero);
        ChangeLogicState(LogicState.Moving);
        TriggerAnimation(AnimationTrigger.Move);
    }

    protected override void CustomPostKnockbackAction()
    {
        _isCharging = false;
        _lanePasses = EpicRandom.Range(1, 3);
        _safePosition = gameObject.GetPointAtDistanceFromBeast(Rotate_Distance, Vector2.zero);

        base.CustomPostKnockbackAction();
    }
}
