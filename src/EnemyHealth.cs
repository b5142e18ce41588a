/*
 * A harmless enemy that runs toward the beast. The first time it comes within 9.5 units it stops
 * for 1 s. On reaching attack range it turns around and walks back to its spawn point, where it
 * removes itself without counting as a beast kill. If the beast kills it first, the beast gains
 * one health and hearts appear.
 */
using UnityEngine;

public class EnemyHealth : Enemy
{
    const float Pause_Distance = 9.5f;
    const float Duration_Pause_Seconds = 1f;

    bool _hasPaused;
    float _currentPauseTime;
    bool _isWalkingToBeast = true;

    protected override void InitStats()
    {
        maxHealth = 1f;
        moveSpeed = 16f;
        attackRange = 3f;
        scoreValue = 10;
        startZOrder = -0.1f;
        attackDamage = 0;
        
        _isWalkingToBeast = true;
        _hasPaused = false;
        _currentPauseTime = 0f;

        ChangeLogicState(LogicState.Moving);
    }

    public override void DoSpawnActions()
    {
        AddStatusEffect(StatusEffect.HealthBot);
    }

    protected override void Move()
    {
        float distToBeast = Vector2.Distance(transform.localPosition, MapManager.instance.beastLocalPosition);

        // Branch order matters. A running pause blocks all movement. The one-time pause can start
        // before attack range is checked. After the turn-around, the last two branches handle the
        // walk home.
        if (_currentPauseTime > 0f)
        {
            _currentPauseTime -= Time.deltaTime;

            if (_currentPauseTime <= 0f)
            {
                TriggerAnimation(AnimationTrigger.Move);
            }
        }
        else if (distToBeast < Pause_Distance && !_hasPaused)
        {
            _currentPauseTime = Duration_Pause_Seconds;
            TriggerAnimation(AnimationTrigger.Idle);
            _hasPaused = true;
        }
        else if (IsInAttackRange() && _isWalkingToBeast)
        {
            // Once it turns back, it never walks toward the beast again for the rest of this life.
            _isWalkingToBeast = false;
            gameObject.FaceAwayFromBeast(laneOffset);
        }
        else if (_isWalkingToBeast)
        {
            MoveTowardsBeast();
        }
        else if ((Vector2)transform.localPosition == (Vector2)MapManager.instance.GetSpawnLocalPosition(spawner) + laneOffset)
        {
           
            // Reaching the spawn point plus the lane offset exactly counts as leaving, not as a
            // beast kill, so no health is given.
            Die(false);
        }
        else
        {
            gameObject.MoveTowardsPosition(MapManager.instance.GetSpawnLocalPosition(spawner), laneOffset, moveSpeed);
        }
    }

    protected override void Die(bool killedByBeast = true)
    {
        if (killedByBeast)
        {
            // Only beast kills heal, by exactly one point per kill.
            GameManager.instance.activeBeastClass.health++;           
            ParticleManager.instance.CreateParticle(ParticleManager.ParticleType.Hearts, transform.localPosition, 0, MapManager.MapLoader.High);
        }

        base.Die(killedByBeast);
    }
}
