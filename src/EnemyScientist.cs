/*
 * A harmless tutorial enemy that spawns 5.5 units from the beast and stands idle. When the
 * tutorial reports four dead enemies, it waits 1 s and walks in. Once in range it switches to a
 * custom animation. It listens to the tutorial progress event only while enabled.
 */
using UnityEngine;
using System.Collections;

public class EnemyScientist : Enemy
{
    protected override void OnEnable()
    {
        base.OnEnable();

        WaveManager.onTutorialProgressChange += HandleTutorialProgressChange;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        // Unsubscribing stops a disabled instance from receiving later progress events.
        WaveManager.onTutorialProgressChange -= HandleTutorialProgressChange;
    }

    protected override void InitStats()
    {
        attackDamage = 0;
        maxHealth = 95;
        attackRange = 4.5f;
        moveSpeed = 4f;
        attackRate = 1.5f;
        scoreValue = 25;
    }

    public override void DoSpawnActions()
    {
        base.DoSpawnActions();

        gameObject.PlaceAtDistanceFromBeast(5.5f, Vector2.zero);

        ChangeLogicState(LogicState.Idle);
        TriggerAnimation(AnimationTrigger.Idle);
    }

    void HandleTutorialProgressChange(int deadEnemies)
    {
        // Only the exact count 4 starts the walk; every other count is ignored.
        if (deadEnemies == 4)
        {
            StartCoroutine(TurnAndWalkToBeastRoutine());
        }
    }

    IEnumerator TurnAndWalkToBeastRoutine()
    {
        yield return new WaitForSeconds(1f);

        ChangeLogicState(LogicState.Moving);
        TriggerAnimation(AnimationTrigger.Move);
    }

    protected override void Move()
    {
        if (!IsInAttackRange())
        {
            MoveTowardsBeast();
        }
        else
        {
            // In range it never attacks from Move; it idles with the custom animation.
            ChangeLogicState(LogicState.Idle);
            TriggerAnimation(AnimationTrigger.CustomState);
        }
    }
}
