/*
 * An enemy that survives its first knockback by faking death. It waits out any freeze, then turns
 * untouchable and idle for 1 s and plays a rising animation for 0.6 s. It then gets its collider
 * back and, 0.15 s later, walks on unless frozen. Later knockbacks get the base behaviour.
 */
using UnityEngine;
using System.Collections;

public class EnemyReanimator : Enemy
{
    const float Duration_Fake_Death_Seconds = 1f;
    const float Duration_Reanimate_Seconds = 0.6f;
    const float Duration_Walk_Pause = 0.15f;

    bool _hasReanimated;

    protected override void InitStats()
    {
        maxHealth = 400f;
        moveSpeed = 5.5f;
        scoreValue = 15;
        attackDelay = 0.3f;
        knockbackMultiplier = 0.8f;
    }

    public override void DoSpawnActions()
    {
        base.DoSpawnActions();

        _hasReanimated = false;
        // Turned back on at spawn, since the fake death switches it off.
        gameObject.GetComponent<Collider2D>().enabled = true;
    }

    protected override void CustomPostKnockbackAction()
    {
        if (!_hasReanimated)
        {
            // The flag is set before the coroutine starts, so further knockbacks during the fake
            // death take the base path.
            _hasReanimated = true;
            StartCoroutine(DieAndReanimateRoutine());
        }
        else
        {
            base.CustomPostKnockbackAction();
        }
    }

    IEnumerator DieAndReanimateRoutine()
    {
        // Checks once per frame and plays dead only after the freeze has worn off.
        while (HasStatusEffect(StatusEffect.Freeze))
        {
            yield return null;
        }

        // Switching the collider off keeps it from being hit while lying down.
        gameObject.GetComponent<Collider2D>().enabled = false;
        ChangeLogicState(LogicState.Idle);
        TriggerAnimation(AnimationTrigger.CustomState);

        yield return new WaitForSeconds(Duration_Fake_Death_Seconds);

        TriggerAnimation(AnimationTrigger.CustomState2);

        yield return new WaitForSeconds(Duration_Reanimate_Seconds);

        gameObject.GetComponent<Collider2D>().enabled = true;
        yield return new WaitForSeconds(Duration_Walk_Pause);
        
        // If it is frozen again during the last pause, it stays idle here instead of walking.
        if(!HasStatusEffect(StatusEffect.Freeze))
        {
            ChangeLogicState(LogicState.Moving);
            TriggerAnimation(AnimationTrigger.Move);
        }
    }
}
