/*
 * A ranged enemy that first moves to a point 9.5 units from the beast. There it fires a random
 * number of missiles, one every 0.5 s, waits 1 s, then walks in. DoSpawnActions resets the target
 * point, the missile count and both timers. Move runs the phases in order, switching on
 * _isDoneFiringMissiles, unless attack range is reached first.
 */
using UnityEngine;

public class EnemyMissileShuttle : Enemy
{
    const float Safe_Distance = 9.5f;
    const float Missile_Launch_Delay = 0.5f;
    const float Post_Missiles_Delay = 1f;

    bool _isDoneFiringMissiles;
    int _missilesToFire;
    float _missileDelay;
    float _movementDelay;
    Vector2 _moveTo;

    protected override void InitStats()
    {
        scoreValue = 30;
        maxHealth = 300;
        moveSpeed = 8f;
        attackDelay = 0.4f;
        attackRate = 1f;
        attackRange = 3.4f;
        knockbackMultiplier = 0.3f;
        startZOrder = -15f;
    }

    public override void DoSpawnActions()
    {
        base.DoSpawnActions();

        _isDoneFiringMissiles = false;
        _missilesToFire = EpicRandom.Range(2, 4);
        _missileDelay = Missile_Launch_Delay;

        // The stand-off point is fixed at spawn on this enemy's lane.
        _moveTo = gameObject.GetPointAtDistanceFromBeast(Safe_Distance, laneOffset);
        _movementDelay = Post_Missiles_Delay;
    }

    protected override void Move()
    {
        // Attack range is checked first, so being within range skips whatever missile phase
        // remains.
        if (IsInAttackRange())
        {
            ChangeLogicState(LogicState.WaitingToAttack);
            TriggerAnimation(AnimationTrigger.Idle);
        }
        else
        {
            if (!_isDoneFiringMissiles)
            {
                if ((Vector2)transform.localPosition != _moveTo)
                {
                    gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, moveSpeed);
                }
                else
                {
                    // The launch timer runs only once the exact point is reached, so the first
                    // missile leaves 0.5 s after arrival.
                    _missileDelay -= Time.deltaTime;

                    if (_missileDelay <= 0f)
                    {
                        // With three missiles, they leave at 0.5, 1.0 and 1.5 s after arrival.
                        _missilesToFire--;
                        _missileDelay = Missile_Launch_Delay;
                        var missile = CreateWeapon(weaponType, weaponLoader, false, false);
                        // Each missile is shifted sideways by a random amount of up to 0.6 units
                        // either way.
                        missile.transform.localPosition += new Vector3(EpicRandom.Range(-0.6f, 0.6f), 0f, 0f);

                        if (_missilesToFire <= 0)
                        {
                            _isDoneFiringMissiles = true;
                            TriggerAnimation(AnimationTrigger.Move);
                        }
                    }
                }
            }
            else
            {
                // After the last missile, it waits 1 s in the Move animation before walking toward
                // the beast.
                if (_movementDelay > 0f)
                {
                    _movementDelay -= Time.deltaTime;
                }
                else
                {
                    MoveTowardsBeast();
                }
            }
        }
    }
}
