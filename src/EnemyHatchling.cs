/*
 * An enemy that starts slow and keeps speeding up while it moves, then destroys itself once its
 * weapon frame event has created the weapon.
 */
using UnityEngine;

public class EnemyHatchling : Enemy
{
    const float Start_Speed = 1f;
    const float Acceleration = 15f;

    float _currentSpeed;

    protected override void InitStats()
    {
        maxHealth = 200f;
        moveSpeed = Start_Speed;
        scoreValue = 15;
        attackDelay = 0.1f;

        knockbackMultiplier = 1.5f;
        startZOrder = -0.1f;
    }

    public override void DoSpawnActions()
    {
        base.DoSpawnActions();

        // Reset on each spawn so that a reused instance starts slow again.
        _currentSpeed = Start_Speed;
    }

    protected override void Move()
    {
        // Speed grows linearly with time spent in Move. After 0.5 s of Move calls it is 1 + 15 ×
        // 0.5 = 8.5.
        _currentSpeed += Acceleration * Time.deltaTime;
        moveSpeed = _currentSpeed;

        base.Move();
    }

    public override void FrameEventCreateWeapon()
    {
        base.FrameEventCreateWeapon();

        SelfDestruct();
    }
}
