/*
 * Drives the final boss as a frame-by-frame state machine. Update runs a background enemy-spawn
 * timer and then dispatches to the handler for _currentBehavior. Each handler does its setup on
 * the first frame after ChangeBehavior and then walks _currentBehaviorStep, using the shared timer
 * and target fields. When a behavior finishes it either picks the next one from a bag of behaviors
 * for the current health phase or goes to LeaveScreen first. TakeDamage checks whether a hit has
 * crossed a phase threshold; when it has, it refills that bag and swaps which set of ship parts is
 * visible.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stats are fixed in InitStats (4000 health, no knockback, immune to every status effect).
/// Incoming damage is also gated by canTemporarilyTakeDamage, so the boss only loses health while
/// that flag is true.
/// </summary>
public class EnemyFinalBoss : Enemy
{
    /// <summary>
    /// Turbine and jet animators; Die fires a "Death" trigger on all three.
    /// </summary>
    public Animator animatorTurbineL;
    public Animator animatorTurbineR;
    public Animator animatorJet;

    /// <summary>
    /// Eleven explosion scalers. Awake ties each one to the map object's scale and refreshes it
    /// once.
    /// </summary>
    public ParticleScaler explosion1;
    public ParticleScaler explosion2;
    public ParticleScaler explosion3;
    public ParticleScaler explosion4;
    public ParticleScaler explosion5;
    public ParticleScaler explosion6;
    public ParticleScaler explosion7;
    public ParticleScaler explosion8;
    public ParticleScaler explosion9;
    public ParticleScaler explosion10;
    public ParticleScaler explosion11;

    /// <summary>
    /// Side launch points used only by the tracking-missile volley. Every other weapon is spawned
    /// from the inherited weaponLoader.
    /// </summary>
    public GameObject leftWeaponLoader;
    public GameObject rightWeaponLoader;

    /// <summary>
    /// Weapon types set in the editor for the tracking-missile and teleport attacks. Missile
    /// reflect and the claw charges use hard-coded WeaponManager types instead.
    /// </summary>
    public WeaponManager.EnemyWeaponType trackingMissileType;
    public WeaponManager.EnemyWeaponType reflectMissileType;
    public WeaponManager.EnemyWeaponType straightMissileType;

    /// <summary>
    /// Every state Update can dispatch to. Intro, LeaveScreen and Death are entered directly and
    /// never come from the behavior pool.
    /// </summary>
    public enum Behavior
    {
        Intro,
        LeaveScreen,
        Spawn,
        MissileReflect,
        Charge,
        TrackingMissiles,
        BombDrop,
        Teleport,
        DecoyCharge,
        Death
    }

    /// <summary>
    /// Health bands: First above 75% of max health, Second above 33%, Final at or below 33%.
    /// </summary>
    private enum LogicPhase
    {
        First,
        Second,
        Final
    }

    /// <summary>
    /// Picks which of the three ship-part lists SetVisualState turns on.
    /// </summary>
    private enum VisualState
    {
        Normal,
        HalfDamage,
        FullDamage
    }

    /// <summary>
    /// Alternative ship meshes. SetVisualState activates exactly one list and deactivates the other
    /// two.
    /// </summary>
    public List<GameObject> normalShipParts;
    public List<GameObject> halfDamageShipParts;
    public List<GameObject> fullDamageShipParts;

    /// <summary>
    /// A bag of behaviors still to be drawn in the current phase. PickRandomPhaseBehavior removes
    /// each pick, so no behavior repeats until the bag empties or a phase change refills it.
    /// </summary>
    private List<Behavior> _currentBehaviorPool;
    private Behavior _currentBehavior;
    /// <summary>
    /// True for the first Update after ChangeBehavior. Each handler spends that whole frame on
    /// setup and returns without moving.
    /// </summary>
    private bool _isStartingBehavior = false;
    /// <summary>
    /// Step number inside the current behavior. It starts at 1 and is reset by ChangeBehavior;
    /// handlers may jump backwards to loop.
    /// </summary>
    private int _currentBehaviorStep = 1;
    /// <summary>
    /// Repetitions left in the current behavior. Each handler checks it before running any step and
    /// exits the behavior once it reaches zero.
    /// </summary>
    private int _behaviorCountdown = 0;
    /// <summary>
    /// Countdown consumed by CheckStepTime. A step must load it before the frames that poll it.
    /// </summary>
    private float _currentBehaviorStepTime = 0f;
    /// <summary>
    /// Time until the next background enemy spawn. It runs in every behavior except Intro and
    /// Death, and starts at 5 seconds on spawn.
    /// </summary>
    private float _currentUniversalSpawnTime = 0f;
    /// <summary>
    /// Set at the end of one missile-reflect sweep and cleared on the next frame. This limits the
    /// health-loss exit check to sweep boundaries.
    /// </summary>
    private bool _didBehaviorLoopJustEnd = false;
    private bool _isCounterClockwise = true;
    /// <summary>
    /// Target local position read by MoveAndCheckIfDone. Every step that calls it must set this
    /// first.
    /// </summary>
    private Vector2 _moveTo;
    private int _lanesToSkip;
    private int _enemiesToSpawn;
    private float _enemySpawnDelay;
    /// <summary>
    /// Health recorded when missile reflect starts, plus the loss allowed before it ends early: 15%
    /// of max, so 600 at 4000 health.
    /// </summary>
    private float _behaviorStartHealth;
    private float _behaviorMaxHealthLoss;
    private int _bombsToDrop;
    private int _missilesToShoot;
    /// <summary>
    /// The claw used by the charge behaviors. It is recycled once per charge and then recreated
    /// before the next one.
    /// </summary>
    private GameObject _meleeWeaponObject;
    private bool _canTemporarilyTakeDamage = false;

    /// <summary>
    /// Orbit and approach radius measured from the beast. The top-spawner approaches use the
    /// shorter Safe_Top_Distance.
    /// </summary>
    private const float Safe_Distance = 9.75f;
    private const float Safe_Top_Distance = 8.25f;
    private const float Offscreen_Distance = 18f;
    /// <summary>
    /// Pause after MoveOffScreen arrives, before the next step runs.
    /// </summary>
    private const float Offscreen_Duration = 0.75f;
    private const float Scale_Change_Duration = 0.8f;
    private const float Speed_Easing_Duration = 0.5f;
    /// <summary>
    /// Bomb fuse = Bomb_Base_Duration + bombs × Bomb_Extra_Duration, plus Bomb_Handicap_Duration on
    /// Normal difficulty.
    /// </summary>
    private const float Bomb_Handicap_Duration = 0.5f;
    private const float Bomb_Base_Duration = 0.5f;
    private const float Bomb_Extra_Duration = 0.15f;
    private const float Bomb_Start_Distance = 2f;
    /// <summary>
    /// Scale targets. A charge shrinks the boss to 0.8 and a bomb run grows it to 1.2, each eased
    /// over Scale_Change_Duration.
    /// </summary>
    private const float Charge_Scale = 0.8f;
    private const float Bomb_Drop_Scale = 1.2f;
    private const float Slow_Speed = 2f;
    private const float Normal_Speed = 4f;
    private const float Charge_Speed = 15f;
    private const float Bomb_Drop_Speed = 22.5f;
    private const float Rotate_Speed = 25f;

    /// <summary>
    /// Maps health as a fraction of maxHealth to a phase using strict greater-than tests. At 4000
    /// max health: 3200 gives 0.8 (First), exactly 3000 gives 0.75 (Second, not First), and 1200
    /// gives 0.3 (Final).
    /// </summary>
    private LogicPhase GetCurrentPhase()
    {
        float currentHealthPercent = health / maxHealth;
        if (currentHealthPercent > 0.75f)
        {
            return LogicPhase.First;
        }
        else if (currentHealthPercent > 0.33f)
        {
            return LogicPhase.Second;
        }
        else
        {
            return LogicPhase.Final;
        }
    }

    /// <summary>
    /// While false, TakeDamage zeroes every hit before passing it on. DoSpawnActions resets it to
    /// false each spawn.
    /// </summary>
    public bool canTemporarilyTakeDamage
    {
        get { return _canTemporarilyTakeDamage; }
        set { _canTemporarilyTakeDamage = value; }
    }

    #region Unity Callbacks
    protected override void Awake()
    {
        // Base setup runs first, then each explosion scaler is bound to the map's scale. Calling
        // Update immediately applies that scale before the first frame.
        base.Awake();

        explosion1.SetObjectToTrackScale(MapManager.instance.gameObject);
        explosion1.Update();
        explosion2.SetObjectToTrackScale(MapManager.instance.gameObject);
        explosion2.Update();
        explosion3.SetObjectToTrackScale(MapManager.instance.gameObject);
        explosion3.Update();
        explosion4.SetObjectToTrackScale(MapManager.instance.gameObject);
        explosion4.Update();
        explosion5.SetObjectToTrackScale(MapManager.instance.gameObject);
        explosion5.Update();
        explosion6.SetObjectToTrackScale(MapManager.instance.gameObject);
        explosion6.Update();
        explosion7.SetObjectToTrackScale(MapManager.instance.gameObject);
        explosion7.Update();
        explosion8.SetObjectToTrackScale(MapManager.instance.gameObject);
        explosion8.Update();
        explosion9.SetObjectToTrackScale(MapManager.instance.gameObject);
        explosion9.Update();
        explosion10.SetObjectToTrackScale(MapManager.instance.gameObject);
        explosion10.Update();
        explosion11.SetObjectToTrackScale(MapManager.instance.gameObject);
        explosion11.Update();
    }
    #endregion

    protected override void InitStats()
    {
        // Knockback is zeroed here and also forced to 0 again in TakeDamage, so the boss never
        // gets pushed off its scripted paths.
        maxHealth = 4000f;
        moveSpeed = 4f;
        scoreValue = 1000;
        knockbackMultiplier = 0f;
        doesIgnoreOffset = true;
        startZOrder = -25f;
        _statusImmunities = new List<StatusEffect>
        {
            StatusEffect.All
        };
    }

    public override void DoSpawnActions()
    {
        base.DoSpawnActions();

        // The first background spawn comes 5 seconds after spawning; the random difficulty-based
        // interval takes over after that.
        _currentUniversalSpawnTime = 5f;
        _currentBehaviorPool = new List<Behavior>();

        // Starts at the top spawner with the undamaged ship parts showing.
        MapManager.instance.PlaceEnemyAtSpawner(gameObject, MapManager.Spawner.Top);

        SetVisualState(VisualState.Normal);

        // Damage gate and behavior bag are reset here. The bag must be filled before either
        // PickRandomPhaseBehavior or the Intro's final step draws from it.
        canTemporarilyTakeDamage = false;
        UpdateBehaviorPoolForCurrentPhase();
        // The debug flag skips straight to a pooled behavior. Otherwise the scripted Intro runs
        // first, and it draws from the pool when it ends.
        if (EpicDebug.Skip_Boss_Intro)
        {
            PickRandomPhaseBehavior();
        }
        else
        {
            ChangeBehavior(Behavior.Intro);
        }

        TriggerAnimation(AnimationTrigger.Move);

        AudioManager.instance.PlayBossMusic();
    }

    protected override void Update()
    {
        // If the beast is dead, the boss stops everything and halts its state machine for the
        // frame, including the spawn timer.
        if (!GameManager.instance.isActiveBeastAlive)
        {
            StopAllActions();
            return;
        }

        // Background spawning is suspended during the scripted intro and after death.
        if (_currentBehavior != Behavior.Intro && _currentBehavior != Behavior.Death)
        {
            DoUniversalSpawnBehavior();
        }

        switch (_currentBehavior)
        {
            case Behavior.Intro:
                DoIntroBehavior();
                break;

            case Behavior.LeaveScreen:
                LeaveScreenBehavior();
                break;

            case Behavior.Spawn:
                DoSpawnBehavior();
                break;

            case Behavior.Charge:
                DoChargeBehavior();
                break;

            case Behavior.MissileReflect:
                DoMissileReflectBehavior();
                break;

            case Behavior.BombDrop:
                DoBombDropBehavior();
                break;

            case Behavior.Teleport:
                DoTeleportBehavior();
                break;

            case Behavior.TrackingMissiles:
                DoTrackingMissileBehavior();
                break;

            case Behavior.DecoyCharge:
                DoDecoyChargeBehavior();
                break;

            case Behavior.Death:
                DoDeathBehavior();
                break;
        }

    }

    protected override void Die(bool killedByBeast = true)
    {
        // Switching to Death before the base call stops the background spawner and the behavior
        // steps from the next frame on, since DoDeathBehavior does nothing.
        ChangeBehavior(Behavior.Death);

        base.Die(killedByBeast);

        // Turning the collider off stops further hits on the dying boss.
        this.gameObject.GetComponent<Collider2D>().enabled = false;

        animatorTurbineL.SetTrigger("Death");
        animatorTurbineR.SetTrigger("Death");
        animatorJet.SetTrigger("Death");
    }

    public override void TakeDamage(float damage, float knockback, float critChanceWholeNumber, bool canShake, bool canPause,
                                    bool showDamagePopup = true, bool canCreateHitParticle = true, bool onlyPlaySoundOnDeath = false,
                                    AudioClip hitClip = null, AudioClip critClip = null)
    {
        // The phase is sampled before and after the base call, so a phase transition is detected
        // exactly once, on the hit that crosses the threshold.
        LogicPhase oldPhase = GetCurrentPhase();

        if (canTemporarilyTakeDamage == false)
        {
            damage = 0f;
        }

        // Knockback is forced to 0. The sound-on-death-only flag is always passed as false,
        // whatever the caller asked for.
        base.TakeDamage(damage, 0f, critChanceWholeNumber, canShake, canPause, showDamagePopup, canCreateHitParticle, false, hitClip, critClip);

        LogicPhase newPhase = GetCurrentPhase();
        if (oldPhase != newPhase)
        {
            // A crossing discards the remaining bag and refills it with the new phase's list. The
            // current behavior still runs to its end before a draw from the new bag happens.
            UpdateBehaviorPoolForCurrentPhase();

            // Only the new phase is handled. A single hit that drops health from First straight to
            // Final skips the Second-phase visuals and the extra health bot.
            switch (newPhase)
            {
                case LogicPhase.Second:
                    SetVisualState(VisualState.HalfDamage);
                    // Phase Second also spawns one health bot, but only when the beast has any
                    // MoreHealthBots mutation.
                    if (GameManager.instance.activeBeastClass.GetTotalMutationValue(Mutation.BehaviorType.MoreHealthBots) > 0)
                    {
                        WaveManager.instance.SpawnEnemy(EnemyManager.EnemyType.Health, null, false);
                    }
                    break;
                case LogicPhase.Final:
                    SetVisualState(VisualState.FullDamage);
                    break;
            }
        }
    }

    #region Behaviors
    /// <summary>
    /// Scripted entrance. The boss hides the HUD, waits 1 s, glides to the top point at slow speed
    /// and shows a taunt. After 3 s it dashes through the beast to 14 units on the far side,
    /// restores the HUD, and after 2 s more turns its collider on and draws its first pooled
    /// behavior.
    /// </summary>
    private void DoIntroBehavior()
    {
        if (_isStartingBehavior)
        {
            HealthBarUIManager.instance.Hide();
            ScoreUIManager.instance.Hide();

            MapManager.instance.PlaceEnemyAtSpawner(this.gameObject, MapManager.Spawner.Top);
            // Starts 14 units from the beast, beyond the 8.25-unit hover point it glides to. The
            // collider stays off through the whole intro.
            gameObject.PlaceAtDistanceFromBeast(14f);

            this.gameObject.GetComponent<Collider2D>().enabled = false;
            _moveTo = gameObject.GetPointAtDistanceFromBeast(Safe_Top_Distance);

            _currentBehaviorStepTime = 1f;
            _isStartingBehavior = false;

            return;
        }

        switch (_currentBehaviorStep)
        {
            case 1:
                if (CheckStepTime() == true)
                {
                    _currentBehaviorStep++;
                }

                break;

            case 2:
                if (MoveAndCheckIfDone(Slow_Speed) == true)
                {
                    _currentBehaviorStep++;
                    _currentBehaviorStepTime = 3f;

                    PopupParams popupParams = new PopupParams();
                    popupParams.popupType = PopupParams.PopupType.TextYellow;
                    popupParams.msg = "YOUR ESCAPE ENDS HERE!";
                    // The taunt appears 1.5 units above the beast and lasts 2.5 s, inside the 3 s
                    // hold of step 3.
                    popupParams.worldPosition = GameManager.instance.activeBeastObject.transform.position + new Vector3(0f, 1.5f, 0f);
                    popupParams.percentOfScreenWidth = 0.85f;
                    popupParams.percentOfScreenHeight = 0.03f;
                    popupParams.durationSeconds = 2.5f;
                    PopupUIManager.instance.CreatePopup(popupParams);
                }

                break;

            case 3:
                if (CheckStepTime() == true)
                {
                    // Target is 14 units past the beast on the opposite side, so the dash at
                    // Bomb_Drop_Speed crosses straight through it.
                    _moveTo = gameObject.GetPointOnOtherSideOfBeast(14f);
                    _currentBehaviorStep++;
                }

                break;

            case 4:
                if (MoveAndCheckIfDone(Bomb_Drop_Speed) == true)
                {
                    _currentBehaviorStep++;
                    _currentBehaviorStepTime = 2f;

                    HealthBarUIManager.instance.Show();
                    ScoreUIManager.instance.Show();
                }

                break;

            case 5:
                if (CheckStepTime() == true)
                {
                    this.gameObject.GetComponent<Collider2D>().enabled = true;
                    PickRandomPhaseBehavior();
                }

                break;
        }
    }

    /// <summary>
    /// Reached from Spawn, MissileReflect, Teleport and TrackingMissiles. Step 1 moves out to
    /// Offscreen_Distance; MoveOffScreen then loads the 0.75 s timer and advances, and step 2 draws
    /// the next pooled behavior once that timer expires.
    /// </summary>
    private void LeaveScreenBehavior()
    {
        switch (_currentBehaviorStep)
        {
            case 1:
                MoveOffScreen();

                break;

            case 2:
                if (CheckStepTime() == true)
                {
                    PickRandomPhaseBehavior();
                }

                break;
        }
    }

    /// <summary>
    /// Background spawner that runs alongside every pooled behavior. On expiry it spawns one random
    /// enemy from the boss spawn pool and then draws a new interval by difficulty. The interval is
    /// scaled ×0.75 in phase Second and ×0.5 in Final, so a Normal draw of 6 s becomes 4.5 s or 3
    /// s.
    /// </summary>
    private void DoUniversalSpawnBehavior()
    {
        _currentUniversalSpawnTime -= Time.deltaTime;

        if (_currentUniversalSpawnTime <= 0f)
        {
            WaveManager.instance.SpawnEnemy(EpicRandom.GetRandomElementOfList(EnemyManager.instance.GetBossSpawnPool()), null, false);

            // Only the three listed difficulties reset the timer. Any other value leaves it at or
            // below zero, so a spawn would happen every frame.
            switch (GameManager.instance.currentDifficulty)
            {
                case Constants.Difficulty.Normal:
                    _currentUniversalSpawnTime = EpicRandom.Range(4f, 7f);
                    break;

                case Constants.Difficulty.Hard:
                    _currentUniversalSpawnTime = EpicRandom.Range(3.5f, 6f);
                    break;

                case Constants.Difficulty.Insane:
                    _currentUniversalSpawnTime = EpicRandom.Range(2.5f, 5f);
                    break;
            }

            if (GetCurrentPhase() == LogicPhase.Second)
            {
                _currentUniversalSpawnTime *= 0.75f;
            }
            else if (GetCurrentPhase() == LogicPhase.Final)
            {
                _currentUniversalSpawnTime *= 0.5f;
            }
        }
    }

    /// <summary>
    /// Chopper drop-off. The boss enters with its collider off, approaches to orbit radius, then
    /// circles the beast. After passing the required number of lane marks it releases a few
    /// Choppers at random short delays, picks a new direction, and repeats for _behaviorCountdown
    /// rounds before leaving.
    /// </summary>
    private void DoSpawnBehavior()
    {
        if (_isStartingBehavior)
        {
            switch (GameManager.instance.currentDifficulty)
            {
                case Constants.Difficulty.Normal:
                    _behaviorCountdown = EpicRandom.Range(2, 3);
                    break;

                case Constants.Difficulty.Hard:
                    _behaviorCountdown = EpicRandom.Range(3, 4);
                    break;

                case Constants.Difficulty.Insane:
                    _behaviorCountdown = EpicRandom.Range(3, 5);
                    break;
            }

            MapManager.instance.PlaceEnemyAtRandomSpawner(this.gameObject);
            _moveTo = gameObject.GetPointAtDistanceFromBeast(Safe_Distance);
            this.gameObject.GetComponent<Collider2D>().enabled = false;
            PickRandomDirection();
            _lanesToSkip = EpicRandom.Range(1, 2);

            _isStartingBehavior = false;

            return;
        }

        // The collider is turned back on before leaving, since the setup frame disabled it for the
        // whole behavior.
        if (_behaviorCountdown <= 0)
        {
            this.gameObject.GetComponent<Collider2D>().enabled = true;
            ChangeBehavior(Behavior.LeaveScreen);
            return;
        }

        switch (_currentBehaviorStep)
        {
            case 1:
                if (MoveAndCheckIfDone(Normal_Speed) == true)
                {
                    _currentBehaviorStep++;
                }

                break;

            case 2:
                // Orbits at Rotate_Speed, counting down _lanesToSkip once for each lane mark that
                // RotateAroundBeast reports passing.
                moveSpeed = Rotate_Speed;
                bool passedLaneMark;
                gameObject.RotateAroundBeast(moveSpeed, _isCounterClockwise, Safe_Distance, true, true, out passedLaneMark);
                if (passedLaneMark == true)
                {
                    _lanesToSkip--;
                }

                if (_lanesToSkip <= 0)
                {
                    _enemiesToSpawn = EpicRandom.Range(2, 4);
                    _enemySpawnDelay = EpicRandom.Range(0.33f, Offscreen_Duration);
                    _currentBehaviorStep++;
                }

                break;

            case 3:
                // A spawn round is complete once every Chopper in it has been released. The loop
                // then returns to orbiting (step 2), skipping the approach.
                if (_enemiesToSpawn <= 0)
                {
                    _behaviorCountdown--;
                    PickRandomDirection();
                    _lanesToSkip = EpicRandom.Range(1, 2);
                    _currentBehaviorStep = 2;
                    return;
                }

                // The same 0.33 to 0.75 s range sets the gap before the first Chopper and between
                // each later one.
                _enemySpawnDelay -= Time.deltaTime;
                if (_enemySpawnDelay <= 0f)
                {
                    SpawnEnemyAtCurrentPosition(EnemyManager.EnemyType.Chopper);
                    _enemiesToSpawn--;
                    _enemySpawnDelay = EpicRandom.Range(0.33f, Offscreen_Duration);
                }

                break;
        }
    }

    /// <summary>
    /// Circling missile attack. The boss orbits at Safe_Distance, firing one straight missile from
    /// weaponLoader at each lane mark. After the lane quota it eases to a stop, reverses direction
    /// and repeats. It leaves after _behaviorCountdown sweeps, or earlier at a sweep boundary if it
    /// has lost 15% of max health since starting.
    /// </summary>
    private void DoMissileReflectBehavior()
    {
        if (_isStartingBehavior)
        {
            _behaviorCountdown = EpicRandom.Range(3, 4);
            _behaviorStartHealth = health;
            _behaviorMaxHealthLoss = maxHealth * 0.15f;
            MapManager.instance.PlaceEnemyAtRandomSpawner(this.gameObject);
            _lanesToSkip = EpicRandom.Range(2, 3);
            _moveTo = gameObject.GetPointAtDistanceFromBeast(Safe_Distance);
            PickRandomDirection();

            _isStartingBehavior = false;

            return;
        }

        // The health-loss test counts only on the frame right after a sweep finishes. It fires
        // once health has dropped at least _behaviorMaxHealthLoss below _behaviorStartHealth, for
        // example from 3500 to 2900 at 4000 max.
        if (_behaviorCountdown <= 0 || (_didBehaviorLoopJustEnd == true && (_behaviorStartHealth - health) >= _behaviorMaxHealthLoss))
        {
            ChangeBehavior(Behavior.LeaveScreen);
            return;
        }

        // Cleared after the check so the early exit is only considered once per sweep.
        _didBehaviorLoopJustEnd = false;

        switch (_currentBehaviorStep)
        {
            case 1:
                if (MoveAndCheckIfDone(Normal_Speed) == true)
                {
                    _currentBehaviorStep++;
                }

                break;

            case 2:
                moveSpeed = Rotate_Speed;
                bool passedLaneMark;
                gameObject.RotateAroundBeast(moveSpeed, _isCounterClockwise, Safe_Distance, true, true, out passedLaneMark);
                if (passedLaneMark == true)
                {
                    _lanesToSkip--;
                    CreateWeapon(WeaponManager.EnemyWeaponType.StraightMissile, weaponLoader, false);
                }

                if (_lanesToSkip <= 0)
                {
                    _currentBehaviorStep++;
                    _currentBehaviorStepTime = Speed_Easing_Duration;
                }

                break;

            case 3:
                // Quadratic ease-out. speedPercent falls from 1 to 0 over Speed_Easing_Duration,
                // so at 0.25 s remaining the speed is 25 × 0.5² = 6.25.
                float speedPercent = _currentBehaviorStepTime / Speed_Easing_Duration;
                moveSpeed = Rotate_Speed * Mathf.Pow(speedPercent, 2);
                gameObject.RotateAroundBeast(moveSpeed, _isCounterClockwise, Safe_Distance, true, true, out passedLaneMark);

                if (CheckStepTime() == true)
                {
                    _currentBehaviorStep++;
                    _currentBehaviorStepTime = 1f;
                    // The sweep-end flag, the new lane quota and the reversed direction are all
                    // set together, ready for the next sweep.
                    _didBehaviorLoopJustEnd = true;
                    _lanesToSkip = EpicRandom.Range(2, 4);
                    _isCounterClockwise = !_isCounterClockwise;
                }

                break;

            case 4:
                // On the last sweep the boss holds for the 1 s loaded in step 3, then zeroes the
                // countdown so the exit test fires next frame. Earlier sweeps decrement and loop
                // back immediately.
                if (_behaviorCountdown == 1)
                {
                    if (CheckStepTime() == true)
                    {
                        _behaviorCountdown = 0;
                        return;
                    }
                }
                else
                {
                    _behaviorCountdown--;
                    _currentBehaviorStep = 2;
                }

                break;
        }
    }

    /// <summary>
    /// Bomb run, repeated _behaviorCountdown times with the collider off. The boss jumps to a new
    /// spawner, approaches, grows toward 1.2 while creeping at the beast, then dives onto the
    /// beast's position. There it lays bombs on consecutive lanes and flies through to the far
    /// side. It then shrinks back while drifting outward, moves off screen and pauses 1 s.
    /// </summary>
    private void DoBombDropBehavior()
    {
        if (_isStartingBehavior)
        {
            switch (GameManager.instance.currentDifficulty)
            {
                case Constants.Difficulty.Normal:
                    _behaviorCountdown = 2;
                    break;

                case Constants.Difficulty.Hard:
                    _behaviorCountdown = EpicRandom.Range(2, 4);
                    break;

                case Constants.Difficulty.Insane:
                    _behaviorCountdown = EpicRandom.Range(3, 4);
                    break;
            }

            this.gameObject.GetComponent<Collider2D>().enabled = false;
            _isStartingBehavior = false;
            return;
        }

        if (_behaviorCountdown <= 0)
        {
            this.gameObject.GetComponent<Collider2D>().enabled = true;
            PickRandomPhaseBehavior();
            return;
        }

        // Scratch variables used only inside step 4.
        MapManager.Spawner nextSpawner;
        GameObject bomb;

        switch (_currentBehaviorStep)
        {
            case 1:
                // Each repetition restarts from a different random spawner than the last.
                MapManager.instance.PlaceEnemyAtDifferentRandomSpawner(this.gameObject);
                _moveTo = gameObject.GetPointAtDistanceFromBeast(Safe_Distance);

                _currentBehaviorStep++;
                break;

            case 2:
                if (MoveAndCheckIfDone(Normal_Speed) == true)
                {
                    _currentBehaviorStep++;
                    _currentBehaviorStepTime = Scale_Change_Duration;
                }

                break;

            case 3:
                // Grows from 1.0 to 1.2 as the timer runs down: 0.8 s left gives 1.0, 0.4 s gives
                // 1.1, and 0 gives 1.2. The exact 1.2 is forced when the step ends.
                float newScale = Bomb_Drop_Scale - Mathf.Abs(Bomb_Drop_Scale - 1f) * (_currentBehaviorStepTime / Scale_Change_Duration);
                transform.localScale = new Vector3(newScale, newScale, 1f);
                moveSpeed = Slow_Speed;
                gameObject.MoveTowardsPosition(MapManager.instance.beastLocalPosition, Vector2.zero, moveSpeed);

                if (CheckStepTime() == true)
                {
                    transform.localScale = new Vector3(Bomb_Drop_Scale, Bomb_Drop_Scale, 1f);
                    _currentBehaviorStep++;
                    // This far-side target is only used after the bombs drop (step 5); step 4
                    // moves straight at the beast's position.
                    _moveTo = gameObject.GetPointOnOtherSideOfBeast(Safe_Distance);
                }

                break;

            case 4:
                moveSpeed = Bomb_Drop_Speed;
                gameObject.MoveTowardsPosition(MapManager.instance.beastLocalPosition, Vector2.zero, moveSpeed);

                // Advances only once the boss is exactly on the beast's local position, so the
                // bombs start centred there.
                if ((Vector2)transform.localPosition == (Vector2)MapManager.instance.beastLocalPosition)
                {
                    if (GameManager.instance.currentDifficulty == Constants.Difficulty.Normal)
                    {
                        _bombsToDrop = EpicRandom.Range(1, 2);
                    }
                    else
                    {
                        _bombsToDrop = EpicRandom.Range(2, 4);
                    }

                    nextSpawner = MapManager.instance.GetRandomLaneSpawner();

                    float bonusTime = GameManager.instance.currentDifficulty == Constants.Difficulty.Normal ? Bomb_Handicap_Duration : 0f;
                    // Fuse example: Normal with 1 bomb gives 0.5 + 0.15 + 0.5 = 1.15 s; Hard with
                    // 3 bombs gives 0.5 + 0.45 + 0 = 0.95 s.
                    float bombAttackDelay = Bomb_Base_Duration + (_bombsToDrop * Bomb_Extra_Duration) + bonusTime;
                    for (int i = 0; i < _bombsToDrop; i++)
                    {
                        // Each bomb is assigned a lane spawner, then placed 2 units from the
                        // beast. Consecutive bombs take consecutive lanes from a random starting
                        // lane.
                        bomb = SpawnEnemyAtCurrentPosition(EnemyManager.EnemyType.Bomb);

                        MapManager.instance.PlaceEnemyAtSpawner(bomb, nextSpawner);
                        bomb.GetComponent<Enemy>().attackDelay = bombAttackDelay;
                        bomb.PlaceAtDistanceFromBeast(Bomb_Start_Distance);
                        nextSpawner = MapManager.instance.GetNextLaneSpawner(nextSpawner);
                    }

                    _currentBehaviorStep++;
                }

                break;

            case 5:
                if (MoveAndCheckIfDone(Bomb_Drop_Speed) == true)
                {
                    _currentBehaviorStep++;

                    _moveTo = gameObject.GetPointAtDistanceFromBeast(Offscreen_Distance);
                    _currentBehaviorStepTime = Scale_Change_Duration;
                }

                break;

            case 6:
                // Mirror of step 3: shrinks from 1.2 back to 1.0 as the timer runs down, while
                // drifting toward the off-screen point.
                newScale = 1f + Mathf.Abs(Bomb_Drop_Scale - 1f) * (_currentBehaviorStepTime / Scale_Change_Duration);
                transform.localScale = new Vector3(newScale, newScale, 1f);
                moveSpeed = Slow_Speed;
                gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, moveSpeed);

                if (CheckStepTime() == true)
                {
                    transform.localScale = Vector3.one;
                    _currentBehaviorStep++;
                }

                break;

            case 7:
                if (MoveAndCheckIfDone(Normal_Speed) == true)
                {
                    _currentBehaviorStep++;
                    _currentBehaviorStepTime = 1f;
                }

                break;

            case 8:
                // Step 1 restarts the run from a fresh spawner. The countdown check at the top
                // ends the behavior once all runs are spent.
                if (CheckStepTime() == true)
                {
                    _behaviorCountdown--;
                    _currentBehaviorStep = 1;
                }

                break;
        }

    }

    /// <summary>
    /// Claw charge, repeated _behaviorCountdown times. The first pass spawns the claw, approaches,
    /// lowers the claw and shrinks to 0.8 while creeping at the beast, then charges through to the
    /// far side. Between charges the boss exits off screen, recycles the claw, and reappears at a
    /// new spawner already shrunk with a fresh claw, jumping straight back to the charge. After the
    /// last charge it regrows before leaving.
    /// </summary>
    private void DoChargeBehavior()
    {
        if (_isStartingBehavior)
        {
            switch (GameManager.instance.currentDifficulty)
            {
                case Constants.Difficulty.Normal:
                    _behaviorCountdown = 3;
                    break;

                case Constants.Difficulty.Hard:
                    _behaviorCountdown = EpicRandom.Range(3, 4);
                    break;

                case Constants.Difficulty.Insane:
                    _behaviorCountdown = EpicRandom.Range(3, 5);
                    break;
            }

            _isStartingBehavior = false;
            return;
        }

        if (_behaviorCountdown <= 0)
        {
            PickRandomPhaseBehavior();
            return;
        }

        Vector2 weaponMoveTo;
        const float weaponMoveSpeed = 2.5f;

        switch (_currentBehaviorStep)
        {
            case 1:
                MapManager.instance.PlaceEnemyAtDifferentRandomSpawner(this.gameObject);
                _moveTo = gameObject.GetPointAtDistanceFromBeast(Safe_Distance);

                // The claw is created on weaponLoader with the last argument set to true; steps 3
                // and 8 then position and scale it in local space.
                _meleeWeaponObject = CreateWeapon(WeaponManager.EnemyWeaponType.BossClaw, weaponLoader, true);

                _currentBehaviorStep++;
                break;

            case 2:
                if (MoveAndCheckIfDone(Normal_Speed) == true)
                {
                    _currentBehaviorStep++;
                    _currentBehaviorStepTime = Scale_Change_Duration;
                }

                break;

            case 3:
                // The claw slides toward 2 units below the loader at weaponMoveSpeed, while the
                // boss and claw shrink together.
                weaponMoveTo = new Vector2(weaponLoader.transform.localPosition.x, weaponLoader.transform.localPosition.y - 2f);
                _meleeWeaponObject.MoveTowardsPosition(weaponMoveTo, Vector2.zero, weaponMoveSpeed);

                // Shrinks from 1.0 to Charge_Scale: 0.8 s left gives 1.0, 0.4 s gives 0.9, and 0
                // gives 0.8.
                float newScale = Charge_Scale + Mathf.Abs(1f - Charge_Scale) * (_currentBehaviorStepTime / Scale_Change_Duration);
                transform.localScale = new Vector3(newScale, newScale, 1f);
                _meleeWeaponObject.transform.localScale = new Vector3(newScale, newScale, 1f);

                moveSpeed = Slow_Speed;
                gameObject.MoveTowardsPosition(MapManager.instance.beastLocalPosition, Vector2.zero, moveSpeed);

                if (CheckStepTime() == true)
                {
                    _currentBehaviorStep++;
                    // The charge target is Safe_Distance beyond the beast, so the boss passes
                    // straight through it.
                    _moveTo = gameObject.GetPointOnOtherSideOfBeast(Safe_Distance);
                }

                break;

            case 4:
                if (MoveAndCheckIfDone(Charge_Speed) == true)
                {
                    _currentBehaviorStep++;
                    _currentBehaviorStepTime = Scale_Change_Duration;

                    _moveTo = gameObject.GetPointAtDistanceFromBeast(Offscreen_Distance);
                }

                break;

            case 5:
                // With charges still to come, the boss stays small and goes straight to
                // MoveOffScreen. Only the final charge regrows from 0.8 back to 1.0 here.
                if (_behaviorCountdown > 1)
                {
                    _currentBehaviorStep++;
                    _currentBehaviorStepTime = 1f;
                    return;
                }

                newScale = 1f - Mathf.Abs(1f - Charge_Scale) * (_currentBehaviorStepTime / Scale_Change_Duration);
                transform.localScale = new Vector3(newScale, newScale, 1f);
                moveSpeed = Slow_Speed;
                gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, moveSpeed);

                if (CheckStepTime() == true)
                {
                    transform.localScale = Vector3.one;
                    _currentBehaviorStep++;
                }

                break;

            case 6:
                // MoveOffScreen advances to step 7 and loads Offscreen_Duration when it arrives.
                MoveOffScreen();

                break;

            case 7:
                if (CheckStepTime() == true)
                {
                    // The claw is returned to the pool while the boss is off screen. When this was
                    // the last charge, the countdown check ends the behavior before step 8 can
                    // run.
                    ObjectPool.Recycle(_meleeWeaponObject);

                    _behaviorCountdown--;
                    _currentBehaviorStep++;
                }

                break;

            case 8:
                MapManager.instance.PlaceEnemyAtDifferentRandomSpawner(this.gameObject);
                // Re-entry skips the approach and shrink: the boss is set small at once, a new
                // claw is placed 0.6 units below the loader at matching scale, and control jumps
                // to the charge step.
                transform.localScale = new Vector3(Charge_Scale, Charge_Scale, 1f);
                _moveTo = gameObject.GetPointOnOtherSideOfBeast(Safe_Distance);

                _meleeWeaponObject = CreateWeapon(WeaponManager.EnemyWeaponType.BossClaw, weaponLoader, true);
                weaponMoveTo = new Vector2(weaponLoader.transform.localPosition.x, weaponLoader.transform.localPosition.y - 0.6f);
                Vector3 weaponPosition = new Vector3(weaponMoveTo.x, weaponMoveTo.y, _meleeWeaponObject.transform.localPosition.z);
                _meleeWeaponObject.transform.localPosition = weaponPosition;
                _meleeWeaponObject.transform.localScale = this.gameObject.transform.localScale;

                _currentBehaviorStep = 4;
                break;
        }
    }

    /// <summary>
    /// Teleport volley with the collider off. After one approach the boss repeatedly vanishes and
    /// reappears at Safe_Distance by a different spawner with sparkle effects. After a short delay
    /// (0.4 s, 0.3 s on Insane) it fires straight missiles, pauses, and repeats until
    /// _behaviorCountdown hops are done. Insane adds one extra hop.
    /// </summary>
    private void DoTeleportBehavior()
    {
        if (_isStartingBehavior)
        {
            _behaviorCountdown = EpicRandom.Range(6, 9);
            if (GameManager.instance.currentDifficulty == Constants.Difficulty.Insane)
            {
                _behaviorCountdown++;
            }

            _missilesToShoot = EpicRandom.Range(1, 2);
            this.gameObject.GetComponent<Collider2D>().enabled = false;
            MapManager.instance.PlaceEnemyAtRandomSpawner(this.gameObject);
            _moveTo = gameObject.GetPointAtDistanceFromBeast(Safe_Distance);

            _isStartingBehavior = false;

            return;
        }

        if (_behaviorCountdown <= 0)
        {
            this.gameObject.GetComponent<Collider2D>().enabled = true;
            ChangeBehavior(Behavior.LeaveScreen);
            return;
        }

        switch (_currentBehaviorStep)
        {
            case 1:
                if (MoveAndCheckIfDone(Normal_Speed) == true)
                {
                    _currentBehaviorStep++;
                }

                break;

            case 2:
                // The sparkle-out effect is created before the move and the sparkle-in after it,
                // so the two appear at the old and new positions.
                ParticleManager.instance.CreateParticleOnObject(ParticleManager.ParticleType.SparkleOut, this.gameObject, MapManager.MapLoader.High);

                MapManager.instance.PlaceEnemyAtDifferentRandomSpawner(this.gameObject);
                gameObject.PlaceAtDistanceFromBeast(Safe_Distance);

                ParticleManager.instance.CreateParticleOnObject(ParticleManager.ParticleType.Sparkle, this.gameObject, MapManager.MapLoader.High);

                _currentBehaviorStep++;
                _currentBehaviorStepTime = 0.4f;
                if (GameManager.instance.currentDifficulty == Constants.Difficulty.Insane)
                {
                    _currentBehaviorStepTime = 0.3f;
                }

                // The missile count is redrawn for every hop.
                _missilesToShoot = EpicRandom.Range(1, 2);

                break;

            case 3:
                if (CheckStepTime() == true)
                {
                    // Fires a straightMissileType missile, then waits Spawn_Invincibility_Time
                    // before the next missile or before step 4.
                    CreateWeapon(straightMissileType, weaponLoader, false);

                    _missilesToShoot--;
                    _currentBehaviorStepTime = Spawn_Invincibility_Time;

                    if (_missilesToShoot <= 0)
                    {
                        _currentBehaviorStep++;
                        _currentBehaviorStepTime = Spawn_Invincibility_Time;
                    }
                }

                break;

            case 4:
                if (CheckStepTime() == true)
                {
                    // Loops back to another teleport hop; the top-of-method check ends the
                    // behavior once the countdown is used up.
                    _currentBehaviorStep = 2;
                    _behaviorCountdown--;
                }

                break;
        }
    }

    /// <summary>
    /// Tracking-missile barrage from the top spawner with the collider off. The boss settles at the
    /// shorter top distance, then every 1 to 2 s launches one tracking missile from a randomly
    /// chosen side loader until _behaviorCountdown missiles are fired. On Insane it also slowly
    /// orbits the beast between shots.
    /// </summary>
    private void DoTrackingMissileBehavior()
    {
        if (_isStartingBehavior)
        {
            switch (GameManager.instance.currentDifficulty)
            {
                case Constants.Difficulty.Normal:
                    _behaviorCountdown = EpicRandom.Range(8, 12);
                    break;

                case Constants.Difficulty.Hard:
                    _behaviorCountdown = EpicRandom.Range(10, 15);
                    break;

                case Constants.Difficulty.Insane:
                    _behaviorCountdown = EpicRandom.Range(10, 15);
                    break;
            }

            MapManager.instance.PlaceEnemyAtSpawner(this.gameObject, MapManager.Spawner.Top);
            _moveTo = gameObject.GetPointAtDistanceFromBeast(Safe_Top_Distance);
            this.gameObject.GetComponent<Collider2D>().enabled = false;
            _isStartingBehavior = false;

            return;
        }

        if (_behaviorCountdown <= 0)
        {
            this.gameObject.GetComponent<Collider2D>().enabled = true;
            ChangeBehavior(Behavior.LeaveScreen);
            return;
        }

        switch (_currentBehaviorStep)
        {
            case 1:
                if (MoveAndCheckIfDone(Slow_Speed) == true)
                {
                    _currentBehaviorStep++;
                    _currentBehaviorStepTime = EpicRandom.Range(1f, 2f);

                    PickRandomDirection();
                }

                break;

            case 2:
                if (GameManager.instance.currentDifficulty == Constants.Difficulty.Insane)
                {
                    moveSpeed = Slow_Speed;
                    gameObject.RotateAroundBeast(moveSpeed, _isCounterClockwise, Safe_Distance, true, true, out _);
                }

                if (CheckStepTime() == true)
                {
                    // The same coin flip chooses the loader and sets the missile's
                    // isCounterClockwise flag, so the launch side and turn direction stay paired.
                    bool isLeft = EpicRandom.Range(1, 2) == 1;
                    GameObject loader = (isLeft == true) ? rightWeaponLoader : leftWeaponLoader;
                    GameObject missile = CreateWeapon(trackingMissileType, loader);
                    missile.GetComponent<EnemyWeapon>().isCounterClockwise = isLeft;

                    _behaviorCountdown--;
                    _currentBehaviorStepTime = EpicRandom.Range(1f, 2f);
                }

                break;
        }
    }
    /// <summary>
    /// Same sequence and step numbering as DoChargeBehavior, except that each charge, including
    /// re-entries from step 8, also spawns one or more decoys. Step-by-step changes here should be
    /// mirrored there.
    /// </summary>
    private void DoDecoyChargeBehavior()
    {
        if (_isStartingBehavior)
        {
            switch (GameManager.instance.currentDifficulty)
            {
                case Constants.Difficulty.Normal:
                    _behaviorCountdown = 3;
                    break;

                case Constants.Difficulty.Hard:
                    _behaviorCountdown = EpicRandom.Range(3, 4);
                    break;

                case Constants.Difficulty.Insane:
                    _behaviorCountdown = EpicRandom.Range(3, 5);
                    break;
            }

            _isStartingBehavior = false;
            return;
        }

        if (_behaviorCountdown <= 0)
        {
            PickRandomPhaseBehavior();
            return;
        }

        Vector2 weaponMoveTo;
        const float weaponMoveSpeed = 2.5f;

        switch (_currentBehaviorStep)
        {
            case 1:
                MapManager.instance.PlaceEnemyAtDifferentRandomSpawner(this.gameObject);
                _moveTo = gameObject.GetPointAtDistanceFromBeast(Safe_Distance);

                _meleeWeaponObject = CreateWeapon(WeaponManager.EnemyWeaponType.BossClaw, weaponLoader, true);
                // Decoys are placed relative to this.spawner, so they are created after the boss
                // moves to its new spawner.
                CreateDecoys();

                _currentBehaviorStep++;
                break;

            case 2:
                if (MoveAndCheckIfDone(Normal_Speed) == true)
                {
                    _currentBehaviorStep++;
                    _currentBehaviorStepTime = Scale_Change_Duration;
                }

                break;

            case 3:
                weaponMoveTo = new Vector2(weaponLoader.transform.localPosition.x, weaponLoader.transform.localPosition.y - 2f);
                _meleeWeaponObject.MoveTowardsPosition(weaponMoveTo, Vector2.zero, weaponMoveSpeed);

                float newScale = Charge_Scale + Mathf.Abs(1f - Charge_Scale) * (_currentBehaviorStepTime / Scale_Change_Duration);
                transform.localScale = new Vector3(newScale, newScale, 1f);
                _meleeWeaponObject.transform.localScale = new Vector3(newScale, newScale, 1f);

                moveSpeed = Slow_Speed;
                gameObject.MoveTowardsPosition(MapManager.instance.beastLocalPosition, Vector2.zero, moveSpeed);

                if (CheckStepTime() == true)
                {
                    _currentBehaviorStep++;
                    _moveTo = gameObject.GetPointOnOtherSideOfBeast(Safe_Distance);
                }

                break;

            case 4:
                if (MoveAndCheckIfDone(Charge_Speed) == true)
                {
                    _currentBehaviorStep++;
                    _currentBehaviorStepTime = Scale_Change_Duration;
                    _moveTo = gameObject.GetPointAtDistanceFromBeast(Offscreen_Distance);
                }

                break;

            case 5:
                // As in DoChargeBehavior, only the final charge regrows to full scale; earlier
                // ones go straight off screen at 0.8.
                if (_behaviorCountdown > 1)
                {

                    _currentBehaviorStep++;
                    _currentBehaviorStepTime = 1f;
                    return;
                }

                newScale = 1f - Mathf.Abs(1f - Charge_Scale) * (_currentBehaviorStepTime / Scale_Change_Duration);
                transform.localScale = new Vector3(newScale, newScale, 1f);
                moveSpeed = Slow_Speed;
                gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, moveSpeed);

                if (CheckStepTime() == true)
                {
                    transform.localScale = Vector3.one;
                    _currentBehaviorStep++;
                }

                break;

            case 6:
                MoveOffScreen();

                break;

            case 7:
                if (CheckStepTime() == true)
                {
                    // Only the claw is recycled here. The decoys are created by CreateWeapon and
                    // are not tracked by the boss.
                    ObjectPool.Recycle(_meleeWeaponObject);

                    _behaviorCountdown--;
                    _currentBehaviorStep++;
                }

                break;

            case 8:
                MapManager.instance.PlaceEnemyAtDifferentRandomSpawner(this.gameObject);
                CreateDecoys();

                transform.localScale = new Vector3(Charge_Scale, Charge_Scale, 1f);
                _moveTo = gameObject.GetPointOnOtherSideOfBeast(Safe_Distance);

                _meleeWeaponObject = CreateWeapon(WeaponManager.EnemyWeaponType.BossClaw, weaponLoader, true);
                weaponMoveTo = new Vector2(weaponLoader.transform.localPosition.x, weaponLoader.transform.localPosition.y - 0.6f);
                Vector3 weaponPosition = new Vector3(weaponMoveTo.x, weaponMoveTo.y, _meleeWeaponObject.transform.localPosition.z);
                _meleeWeaponObject.transform.localPosition = weaponPosition;
                _meleeWeaponObject.transform.localScale = this.gameObject.transform.localScale;
                _currentBehaviorStep = 4;
                break;
        }
    }

    /// <summary>
    /// Death is a terminal state with no per-frame work. Die handles the collider and the
    /// animations.
    /// </summary>
    private void DoDeathBehavior()
    {

    }

    #endregion

    /// <summary>
    /// Draws from the bag without replacement, refilling it for the current phase when empty. In
    /// phase First the bag holds Charge, MissileReflect and Spawn, so all three run in some order
    /// before any repeats.
    /// </summary>
    private void PickRandomPhaseBehavior()
    {
        if (_currentBehaviorPool.Count == 0)
        {
            UpdateBehaviorPoolForCurrentPhase();
        }

        Behavior newBehavior = EpicRandom.GetRandomElementOfList(_currentBehaviorPool);
        ChangeBehavior(newBehavior);
        // Remove deletes the first matching entry, which is the drawn behavior.
        _currentBehaviorPool.Remove(newBehavior);
    }

    /// <summary>
    /// Resets only the shared step state. Targets, timers and counters are reloaded by the next
    /// handler's setup frame.
    /// </summary>
    private void ChangeBehavior(Behavior newBehavior)
    {
        _currentBehavior = newBehavior;
        _didBehaviorLoopJustEnd = false;
        _isStartingBehavior = true;
        _currentBehaviorStep = 1;
    }

    private void UpdateBehaviorPoolForCurrentPhase()
    {
        // The debug list is appended to the existing bag instead of replacing it, and phase rules
        // are ignored while it is set.
        if (EpicDebug.Boss_Behaviors != null)
        {
            foreach (Behavior b in EpicDebug.Boss_Behaviors)
            {
                _currentBehaviorPool.Add(b);
            }
            return;
        }

        // Each phase replaces the bag with a new list. Difficulty swaps plain Charge for
        // DecoyCharge plus Teleport on Insane, and Final on Hard adds Teleport alongside Charge.
        switch (GetCurrentPhase())
        {
            case LogicPhase.First:
                _currentBehaviorPool = new List<Behavior>
                {
                    Behavior.Charge,
                    Behavior.MissileReflect,
                    Behavior.Spawn  
                };
                break;

            case LogicPhase.Second:
                _currentBehaviorPool = new List<Behavior>
                {
                    Behavior.MissileReflect,
                    Behavior.BombDrop
                };
                switch (GameManager.instance.currentDifficulty)
                {
                    case Constants.Difficulty.Normal:
                        _currentBehaviorPool.Add(Behavior.Charge);
                        break;

                    case Constants.Difficulty.Hard:
                        _currentBehaviorPool.Add(Behavior.Charge);
                        break;

                    case Constants.Difficulty.Insane:
                        _currentBehaviorPool.Add(Behavior.DecoyCharge);
                        _currentBehaviorPool.Add(Behavior.Teleport);
                        break;
                }
                break;

            case LogicPhase.Final:
                _currentBehaviorPool = new List<Behavior>
                {
                    Behavior.MissileReflect,
                    Behavior.BombDrop,
                    Behavior.TrackingMissiles
                };
                switch (GameManager.instance.currentDifficulty)
                {
                    case Constants.Difficulty.Normal:
                        _currentBehaviorPool.Add(Behavior.Charge);
                        break;

                    case Constants.Difficulty.Hard:
                        _currentBehaviorPool.Add(Behavior.Charge);
                        _currentBehaviorPool.Add(Behavior.Teleport);
                        break;

                    case Constants.Difficulty.Insane:
                        _currentBehaviorPool.Add(Behavior.DecoyCharge);
                        _currentBehaviorPool.Add(Behavior.Teleport);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Recomputes the off-screen point every frame and moves toward it at Normal_Speed. On arrival
    /// it loads Offscreen_Duration and advances the caller's step, so the following step should
    /// poll CheckStepTime.
    /// </summary>
    private void MoveOffScreen()
    {
        _moveTo = gameObject.GetPointAtDistanceFromBeast(Offscreen_Distance);
        if (MoveAndCheckIfDone(Normal_Speed) == true)
        {
            _currentBehaviorStepTime = Offscreen_Duration;
            _currentBehaviorStep++;
        }
    }

    /// <summary>
    /// Sets the orbit direction used by RotateAroundBeast.
    /// </summary>
    private void PickRandomDirection()
    {
        _isCounterClockwise = (EpicRandom.Range(0, 1) == 1);
    }

    /// <summary>
    /// Counts the step timer down by frame time and reports whether it has expired. The timer keeps
    /// going negative if the step is not advanced.
    /// </summary>
    private bool CheckStepTime()
    {
        _currentBehaviorStepTime -= Time.deltaTime;
        return (_currentBehaviorStepTime <= 0f);
    }

    /// <summary>
    /// Sets moveSpeed, moves one frame toward _moveTo, and returns true only when the local
    /// position exactly equals the target. Callers advance their step on that frame.
    /// </summary>
    private bool MoveAndCheckIfDone(float speed)
    {
        moveSpeed = speed;
        gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, moveSpeed);
        return ((Vector2)transform.localPosition == _moveTo);
    }

    /// <summary>
    /// Spawns decoys at spawners other than the boss's own. A single decoy goes to a random
    /// different spawner; larger counts go to consecutive lanes starting after the boss's lane.
    /// Each decoy is turned to face the beast.
    /// </summary>
    private void CreateDecoys()
    {
        int spawnCount = EpicRandom.Range(1, 3);
        MapManager.Spawner decoySpawner;
        if (spawnCount == 1)
        {
            GameObject decoy = CreateWeapon(WeaponManager.EnemyWeaponType.FinalBossDecoy, weaponLoader);

            decoySpawner = MapManager.instance.GetRandomDifferentSpawner(this.spawner);
            decoy.transform.localPosition = MapManager.instance.GetSpawnLocalPosition(decoySpawner);
            decoy.FaceBeast();
        }
        else
        {
            decoySpawner = MapManager.instance.GetNextLaneSpawner(this.spawner);

            for (int i = 0; i < spawnCount; i++)
            {
                GameObject decoy = CreateWeapon(WeaponManager.EnemyWeaponType.FinalBossDecoy, weaponLoader);
                decoy.transform.localPosition = MapManager.instance.GetSpawnLocalPosition(decoySpawner);
                decoy.FaceBeast();

                decoySpawner = MapManager.instance.GetNextLaneSpawner(decoySpawner);
            }
        }
    }

    /// <summary>
    /// Exactly one of the three part lists ends up active. The others are switched off even if they
    /// were already inactive.
    /// </summary>
    private void SetVisualState(VisualState visualState)
    {
        foreach (GameObject go in fullDamageShipParts)
        {
            go.SetActive(visualState == VisualState.FullDamage);
        }

        foreach (GameObject go in halfDamageShipParts)
        {
            go.SetActive(visualState == VisualState.HalfDamage);
        }

        foreach (GameObject go in normalShipParts)
        {
            go.SetActive(visualState == VisualState.Normal);
        }
    }
}
