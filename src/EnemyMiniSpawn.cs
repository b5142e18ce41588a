/*
 * A small enemy created when another enemy dies. It starts idle, flies backwards away from the
 * beast, then faces the beast and starts walking in. FlyBackwards needs parentLaneOffset and
 * laneOffset set first, because the target point is computed from both.
 */
using UnityEngine;
using System.Collections;

public class EnemyMiniSpawn : Enemy
{
    const float Fly_Speed = 20f;

    public Vector2 parentLaneOffset;

    protected override void InitStats()
	{
		scoreValue = 2;
			
		maxHealth = 125;
		attackDelay = 0.2f;
		moveSpeed = 7f;
        startZOrder = -0.1f;

        _startingLogicState = LogicState.Idle;
        _startingAnimation = AnimationTrigger.Idle;

        // Cleared here; the creator sets it before calling FlyBackwards.
        parentLaneOffset = Vector2.zero;
    }
        
    public void FlyBackwards()
    {
        StartCoroutine(FlyBackwardsRoutine());
    }

    IEnumerator FlyBackwardsRoutine()
    {
        float distanceFromBeast = Vector2.Distance(transform.localPosition, MapManager.instance.beastLocalPosition);
        float distanceVariance = EpicRandom.Range(2f, 6f);

        // The point is found on the parent's lane, then shifted from the parent's offset to this
        // one's. The mini spawn lands 2 to 6 units farther from the beast than it started, on its
        // own lane.
        Vector2 moveTo2D = gameObject.GetPointAtDistanceFromBeast(distanceFromBeast + distanceVariance, parentLaneOffset) - parentLaneOffset + laneOffset;

        while ((Vector2)transform.localPosition != moveTo2D)
        {
            gameObject.MoveTowardsPosition(moveTo2D, Vector2.zero, Fly_Speed);
            yield return null;
        }

        gameObject.FaceBeast(laneOffset);

        // Stays idle and facing the beast for 0.7 s before it starts walking.
        yield return new WaitForSeconds(0.7f);

        ChangeLogicState(LogicState.Moving);        
        TriggerAnimation(AnimationTrigger.Move);
    }
}
