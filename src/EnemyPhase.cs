/*
 * An enemy that spawns half transparent with its collider off and passes through to a point at
 * attack range on the far side of the beast. Only there does it become solid and hittable. Each
 * time Move finds it at that point, it switches to waiting to attack.
 */
using UnityEngine;

public class EnemyPhase : Enemy
{
    Vector2 _moveTo = new Vector2();
    Color _faded = new Color(1f, 1f, 1f, 0.5f);
    Color _solid = new Color(1f, 1f, 1f, 1f);

    bool _hasReappeared = false;

    protected override void InitStats()
    {
        scoreValue = 30;
        maxHealth = 200f;
        attackDelay = 0.5f;
        attackRange = 3.1f;
        moveSpeed = 10f;
        startZOrder = -0.1f;
    }

    public override void DoSpawnActions()
    {
        base.DoSpawnActions();

        gameObject.GetComponentInChildren<Renderer>().material.color = _faded;
        // With the collider off, it cannot be hit while phasing.
        gameObject.GetComponent<Collider2D>().enabled = false;

        _hasReappeared = false;

        // The target lies 3.1 units past the beast on this lane, so it arrives already within
        // attack range.
        _moveTo = gameObject.GetPointOnOtherSideOfBeast(attackRange, laneOffset);
    }

    protected override void Move()
    {
        gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, moveSpeed);

        if ((Vector2)transform.localPosition == _moveTo)
        {
            // Reappearing happens once per spawn. The state change below repeats whenever Move
            // runs at the point.
            if (!_hasReappeared)
            {
                gameObject.GetComponent<Collider2D>().enabled = true;
                gameObject.GetComponentInChildren<Renderer>().material.color = _solid;
                gameObject.FaceBeast(laneOffset);
				_hasReappeared = true; 
            }

            ChangeLogicState(LogicState.WaitingToAttack);
            TriggerAnimation(AnimationTrigger.Idle);
        }
    }
}
