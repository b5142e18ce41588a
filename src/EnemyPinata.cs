/*
 * A bonus enemy that enters from the top spawn point and circles the beast at 4 units in a random
 * direction. After 8 lane-mark passes it leaves through the top again and removes itself without a
 * beast kill. It deals no damage and takes no knockback. Its hits award score on a cooldown.
 */
using UnityEngine;

public class EnemyPinata : Enemy
{
    const int Score_Per_Hit = 15;
    const float Orbit_Distance = 4f;
    const float Lane_Passes_Until_Leaves = 8f;
    const float Score_Cooldown = 0.25f;

    Vector2 _moveTo2D;
    int _lanePasses;
    bool _hasStartedOrbit;
    bool _hasFinishedOrbit;
    bool _isCounterClockwise;
    float _currentScoreCooldown;

    protected override void InitStats()
    {
        // Health grows by one per wave; on wave 10 it is 3000 + 510 = 3510.
        maxHealth = 3000 + (500 + WaveManager.instance.currentWave);
        moveSpeed = 7f;
        attackRange = 0f;
        scoreValue = 5000;
        knockbackMultiplier = 0f;
        startZOrder = -0.1f;
        attackDamage = 0;
    }

    public override void DoSpawnActions()
    {
        base.DoSpawnActions();

        // Placed at the top spawn whatever spawner was chosen, then turned toward the beast's
        // centre.
        gameObject.transform.localPosition = MapManager.instance.GetSpawnLocalPosition(MapManager.Spawner.Top);
        gameObject.FaceBeast(Vector2.zero);

        // The orbit entry point is 4 units from the beast on this enemy's lane.
        _moveTo2D = gameObject.GetPointAtDistanceFromBeast(Orbit_Distance, laneOffset);
        _lanePasses = 0;
        _hasStartedOrbit = false;
        _hasFinishedOrbit = false;
        // A coin flip: EpicRandom.Range includes its upper bound.
        _isCounterClockwise = EpicRandom.Range(1, 2) == 1;
        _currentScoreCooldown = 0f;
    }

    protected override void Update()
    {
        base.Update();

        // The cooldown counts down in Update rather than Move, so it runs every frame whatever the
        // logic state is.
        if (_currentScoreCooldown > 0f)
        {
            _currentScoreCooldown -= Time.deltaTime;
        }
    }

    protected override void Move()
    {
        if (!_hasStartedOrbit)
        {
            gameObject.MoveTowardsPosition(_moveTo2D, Vector2.zero, moveSpeed);

            if ((Vector2)transform.localPosition == _moveTo2D)
            {
                _hasStartedOrbit = true;
            }
        }
        else
        {
            if (!_hasFinishedOrbit)
            {
                bool passedLaneMark;

                // Moves to the orbit point first, then counts each pass over the top or the bottom
                // until it has made 8.
                gameObject.RotateAroundBeast(moveSpeed, _isCounterClockwise, Orbit_Distance, false, false, out passedLaneMark);

                if (passedLaneMark)
                {
                    _lanePasses++;

                    // The pass count is an int compared with a float constant, so the orbit ends
                    // on the eighth pass.
                    if (_lanePasses >= Lane_Passes_Until_Leaves)
                    {
                        _hasFinishedOrbit = true;
                        _moveTo2D = MapManager.instance.GetSpawnLocalPosition(MapManager.Spawner.Top);
                        gameObject.FacePosition(_moveTo2D, Vector2.zero);
                    }
                }
            }
            else
            {
                gameObject.MoveTowardsPosition(_moveTo2D, Vector2.zero, moveSpeed);

                if ((Vector2)transform.localPosition == _moveTo2D)
                {
                    // Leaving through the top is not a beast kill.
                    Die(false);
                }
            }
        }
    }

    public override void TakeDamage(float damage, float knockback, float critChanceWholeNumber, bool canShake, bool canPause, bool showDamagePopup, bool canCreateHitParticle, bool onlyPlaySoundOnDeath, AudioClip hitClip, AudioClip critClip)
    {
        // Score is given on the first hit, then at most once every 0.25 s. A burst of hits within
        // 0.1 s pays 15 once.
        if (_currentScoreCooldown <= 0f)
        {
            GameManager.instance.activeBeastClass.IncreaseScore(Score_Per_Hit);
            PopupUIManager.instance.CreateScorePopup(Score_Per_Hit, transform.position);
            _currentScoreCooldown = Score_Cooldown;
        }

        // canPause and onlyPlaySoundOnDeath are forced to false on every hit, whatever the caller
        // passed.
        base.TakeDamage(damage, knockback, critChanceWholeNumber, canShake, false, showDamagePopup, canCreateHitParticle, false, hitClip, critClip);
    }
}
