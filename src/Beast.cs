using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

///<summary>
/// A generic Beast class designed to be extended to create a specific beast.
///</summary>
public abstract class Beast : MonoBehaviour
{
    #region Base Beast Functionality
    ///v v v v v PUBLIC MEMBER VARIABLES v v v v v

    /// Base crit power is 2x
    public const float Base_Critical_Power = 2f;

    /// Base crit chance is 0%
    public const float Base_Critical_Chance = 0f;

    /// Amount of seconds it takes a Beast to play an attack animation before doing damage
    public const float Attack_Delay = 0.06f;

    /// Base score granted per kill in a multikill
    private const float Score_Per_Multikill = 250f;

    /// Seconds allowed between kills to keep a multikill going
    private const float Multikill_Time_Limit = 0.3f;

    /// Minimum kills in a multikill before a bonus is granted
    private const int Minimum_Multikill_For_Bonus = 5;

    /// Public reference to the clip to play when the Beast takes damage
    public AudioClip takeDamageClip;

    /// Public reference to the clip to play when the Beast misses
    public AudioClip missClip;

    /// Public reference to the clips to play when the normal non-damage hit sound should play
    public List<AudioClip> hitClips;

    /// Public reference to the clip to play when the Beast gets a critical hit
    public AudioClip critClip;

    /// Public reference to the clip to play when using Beast power
    public AudioClip usePowerClip;

    /// Weapon type that the beast starts with
    public WeaponManager.BeastWeaponType startWeaponType;

    /// Custom game object attached to the beast to tell the WeaponManager/own weapon script to start the weapon effect
    public GameObject weaponLoader;

    /// Main animator for the Beast
    public Animator mainAnimator;

    /// Is this beast naturally flipping its sprite on attack? If so we may need to locally flip it back.
    public bool flipXOnAttack;

    /// Event for when the health of the Beast changes
    public static HealthEvent onHealthChange;

    /// Event for when the health of the Beast reaches 0
    public static DeathEvent onDeath;

    /// Event for when the score of the Beast changes
    public static ScoreEvent onScoreChange;

    /// Event for when the combo count of the Beast changes
    public static ComboEvent onComboChange;

    /// Event for when multikills review should be shown
    public static MultikillEvent onMultikillEnd;

    /// Event for when the Beast power is used
    public static BeastPowerEvent onBeastPower;

    // Public/Protected
    /// Power type, defaults to normal
    public PowerType powerType { get; protected set; }

    ///^ ^ ^ ^ ^ PUBLIC MEMBER VARIABLES ^ ^ ^ ^ ^

    ///v v v v v PRIVATE MEMBER VARIABLES v v v v v

    // Private
    private WeaponManager.BeastWeaponType _currentWeaponType;

    /// Whether the current wave should be repeated
    private bool _repeatThisWave;

    /// Current health of the Beast
    private int _health;

    /// Current powerCooldownCounter of the Beast power
    private float _currentPowerCooldown;

    /// Current score of the Beast
    private int _score;

    /// Current powerCooldown for Beast power
    private float _powerCooldown;

    /// Number of enemies killed in a row without missing, gets reset when miss
    private int _comboCount;

    /// Best combo this run
    private int _bestComboThisRun;

    /// Total enemies killed this run
    private int _enemiesKilledThisRun;

    /// Number of kills in the current multikill
    private int _multikillCount;

    /// Time left before the current multikill ends
    private float _multikillTimer;

    // Status flags

    /// Is the beast invincible?
    protected bool _isInvincibleFromHit;

    /// Is the beast invincible?
    protected bool _isInvincibleFromPower;

    /// Are the beast timers stopped? Used to stop the beast during the victory animation or when transitioning to a new board
    private bool _areBeastTimersStopped;

    /// Is the beast waiting for the player to pick a direction for a directed power to fire from?
    protected bool _isWaitingForPowerDirection;

    /// To block other actions from occurring.
    protected bool _isPowerUninterruptable;

    /// The spawner the Beast is currently facing
    private MapManager.Spawner _currentlyFacingSpawner;

    /// Used to keep track of whether the special serum is active for the current wave
    private bool _isSerumStrengthActive;

    private float _strengthSerumDamage;
    private float _strengthSerumCrit;
    private float _bonusDamage;

    /// When set, attack clicks don't start a normal attack.
    private bool _isBerserk;

    /// Is the beast shielded?
    private bool _isShielded;

    private GameObject _shieldObject;

    private bool _isWalkingOutOnRight;

    /*============================================================*/
    /*  MUTATION UPDATES
    /*============================================================*/
    private GameObject _lowHpAuraGizmo;
    private bool _hasRepeatedWave;
    private float _critsplosionCooldown;
    private float _timedLightningCountdown;
    private float _damageForHealth;

    private IEnumerator _wobbleRoutine;

    /// Init the Beast's stats, important for stats to reset before the next game
    protected abstract void InitStats();

    /// The beast type, set in the concrete subclasses to specify which beast it is
    public abstract BeastManager.BeastType beastType { get; }
    #endregion Base Beast Functionality

    /*============================================================*/
    /*  MUTATION UPDATES
    /*============================================================*/
    #region Mutation updates

    //Active mutations
    private List<Mutation> _activeMutations = new List<Mutation>();

    /*============================================================*/
    /*  Member variable updates
    /*============================================================*/
    #region Member variable updates

    //Stats, set in subclasses
    private int _maxHealth = 5;
    private float _startingDamage = 100f;
    private float _basePowerCooldown = 20f;

    private float _knockback = 2f; //will be further modified by any knockback increasing effects
    private float _hitInvincibilityTime = 0.5f;

    //Getters for the subclasses to use
    public List<Mutation> activeMutations
    {
        get
        {
            return _activeMutations;
        }
    }

    public bool areBeastTimersStopped
    {
        get { return _areBeastTimersStopped; }
        private set { _areBeastTimersStopped = value; }
    }

    /// The spawner that the Beast is currently facing in the Target state
    public MapManager.Spawner currentlyFacingSpawner
    {
        get { return _currentlyFacingSpawner; }
        protected set { _currentlyFacingSpawner = value; }
    }

    /// Maximum health of the Beast
    public int maxHealth
    {
        // The mutation total is truncated to int, so a summed IncreaseMaxHealth of 1.9 adds 1.
        get { return _maxHealth + (int)GetTotalMutationValue(Mutation.BehaviorType.IncreaseMaxHealth); }
        protected set
        {
            _maxHealth = value;
            // Lowering the base max pulls current health down through the health setter, which
            // counts as damage and can trigger shields, hurt effects or death.
            if (health > value)
            {
                health = value;
            }
        }
    }

    /// Starting damage of the Beast
    public float startingDamage
    {
        get { return _startingDamage; }
        protected set { _startingDamage = value; }
    }

    /// Total damage of the Beast
    public float damage
    {
        // Never below 1: starting 100 + mutations 20 + serum 60 + bonus 5 gives 185; heavy
        // negative mutations still leave 1.
        get { return Mathf.Max(1f, _startingDamage + GetTotalMutationValue(Mutation.BehaviorType.IncreaseDamage) + _strengthSerumDamage + bonusDamage); }
    }

    /// Base power cooldown of the Beast
    public float basePowerCooldown
    {
        get { return _basePowerCooldown; }
        protected set { _basePowerCooldown = value; }
    }

    /// Critical chance of the Beast
    public float critChance
    {
        get { return Mathf.Max(0, Base_Critical_Chance + GetTotalMutationValue(Mutation.BehaviorType.IncreaseCritChance) + _strengthSerumCrit); }
    }

    /// Critical power of the Beast
    public float critPower
    {
        get { return Mathf.Max(1f, Base_Critical_Power + GetTotalMutationValue(Mutation.BehaviorType.IncreaseCritPower)); }
    }

    /// The power's cooldown time (before you can use the power again) of the Beast
    public float powerCooldown
    {
        // Floor of 1 second: a 20 s cooldown with 25 s of reduction still waits 1 s.
        get { return Mathf.Max(1f, _powerCooldown - GetTotalMutationValue(Mutation.BehaviorType.CooldownReduction)); }
        protected set { _powerCooldown = value; }
    }

    /// Amount enemies pop off the Beast as they attack
    public float knockback
    {
        // Reductions are percentage multipliers: base 2 with KnockbackPercent 0.5 gives 3; a total
        // below -1 is floored at 0.
        get { return Mathf.Max(0f, _knockback * (1f + GetTotalMutationValue(Mutation.BehaviorType.KnockbackPercent))); }
        protected set { _knockback = value; }
    }

    /// How long the Beast is invincible after being hit
    public float hitInvincibilityTime
    {
        get { return _hitInvincibilityTime; }
        protected set { _hitInvincibilityTime = value; }
    }

    /// Power cooldown (this variable), which is reduced and reset by the update functions
    private float currentPowerCooldown
    {
        get { return _currentPowerCooldown; }
        set
        {
            //Check for reaching 0 on this frame
            if (_currentPowerCooldown > 0 && value <= 0)
            {
                //Show the power tutorial unless this is the tutorial wave
                if (!WaveManager.instance.isTutorialWave)
                {
                    TutorialManager.instance.ShowBeastPowerTutorial();
                }

                //Play the available sound and also create a gizmo to tell the player it's available
                AudioManager.instance.PlaySound(AudioManager.instance.beastPowerReady);
                ParticleManager.instance.CreateParticleOnBeast(ParticleManager.ParticleType.PowerReady, MapManager.MapLoader.High);
            }

            _currentPowerCooldown = value;

            //Max it so that we don't overflow to negatives with the update functions
            _currentPowerCooldown = Mathf.Clamp(_currentPowerCooldown, 0, float.MaxValue);

            //Any time currentPowerCooldown changes we need to update the UI
            float coolDownRatio = _currentPowerCooldown / powerCooldown;
            BattleControlsUIManager.instance.UpdateBeastPowerButtonMask(coolDownRatio, _currentPowerCooldown);
        }
    }

    /// Set/get health value for the Beast
    public int health
    {
        get
        {
            return _health;
        }
        set
        {
            bool healthChanged = false;
            // Taken damage
            if (value < _health && !_isInvincibleFromHit && !_isInvincibleFromPower)
            {
                // A shield absorbs the hit
                if (isShielded)
                {
                    // Shield breaks devours a hit.
                    isShielded = false;
                    // Returns before the clamp and the health event, so a shielded hit leaves
                    // health, combo and multikill untouched; the shield break also starts hit
                    // invincibility through isShielded.
                    return;
                }

                MapManager.instance.ShowDamage();
                MapManager.instance.Shake();

                // Only play the damage sound while still alive
                if (_health > 0)
                {
                    AudioManager.instance.PlaySound(takeDamageClip, pitchMin:0.9f, pitchMax:1f);
                }
                // Takes effect only when no NoComboBreak mutation contributes a value.
                if (GetTotalMutationValue(Mutation.BehaviorType.NoComboBreak) == 0)
                {
                    comboCount = 0;
                }

                EndMultikill();

                // Positive results take the hurt path; only a drop from above 0 to 0 or less dies,
                // so repeated lethal damage does not call Die() twice.
                if (value > 0)
                {
                    // Down to 1 health with this hit.
                    if (value == 1)
                    {
                        if (GetTotalMutationValue(Mutation.BehaviorType.LowHpShield) > 0)
                        {
                            isShielded = true;
                        }
                        if (HasMutationWithBehavior(Mutation.BehaviorType.LowHpDamage))
                        {
                            CreateLowHpAura();
                        }
                    }

                    ShowBeastTakingDamage();
                    bonusDamage += GetTotalMutationValue(Mutation.BehaviorType.DamageUpFromDamage);

                    // Trigger damage retaliation if it exists
                    if (GetTotalMutationValue(Mutation.BehaviorType.Thorns) > 0)
                    {
                        SpawnThornsAroundBeast();
                    }
                }
                else if (_health > 0 && value <= 0)
                { // Only die when health actually drops from above 0.
                    // Die!
                    Die();
                }
                // Runs after Die(), so onHealthChange fires with 0 only once death handling has
                // already started; a hit that leaves health at or below 0 when it was already 0
                // stores the value and still fires the event.
                _health = value;
                healthChanged = true;
            }
            // If we're gaining health.
            else if (value > _health) {
                // Check for doubling health gains
                if (GetTotalMutationValue(Mutation.BehaviorType.DoubleHealthGains) > 0)
                {
                    // The doubling adds the gain a second time: from 2 health, a heal to 3 becomes
                    // 4 before the clamp to maxHealth below.
                    value += (value - health);
                }

                // Check for destroying low hp aura
                if (value > 1)
                {
                    ObjectPool.Recycle(_lowHpAuraGizmo);
                }

                _health = value;
                healthChanged = true;
            }

            // Clamp health loss and gain between 0 and maxHealth.
            _health = Mathf.Clamp(_health, 0, maxHealth);
            if (healthChanged && onHealthChange != null)
            {
                onHealthChange(health, maxHealth);
            }
        }
    }

    /// Total number of points accumulated
    public int score
    {
        get { return _score; }
        protected set
        {
            _score = value;
            if (onScoreChange != null)
            {
                onScoreChange(value);
            }
        }
    }

    public int comboCount
    {
        get { return _comboCount; }
        private set
        {
            // The event and the bouncer check fire only on a real change, but the best-combo
            // tracking below runs on every assignment.
            if (_comboCount != value)
            {
                if (onComboChange != null)
                {
                    onComboChange(value);
                }

                // Check for OrbiterBouncer gain every __
                if (value != 0 && value % GetTotalMutationValue(Mutation.BehaviorType.OrbiterBouncerCombo) == 0)
                {
                    SpawnBouncyBombs(2, MapManager.MapLoader.High);
                }
            }

            _comboCount = value;
            if (value > bestComboThisRun)
            {
                bestComboThisRun = value;
            }
        }
    }

    /// Best combo this run
    public int bestComboThisRun
    {
        get { return _bestComboThisRun; }
        private set { _bestComboThisRun = value; }
    }

    public int enemiesKilledThisRun
    {
        get { return _enemiesKilledThisRun; }
        private set { _enemiesKilledThisRun = value; }
    }

    public int multikillCount
    {
        get { return _multikillCount; }
        protected set { _multikillCount = value; }
    }

    ///^ ^ ^ ^ ^ Private member vars that need getters ^ ^ ^ ^ ^

    private bool flipped
    {
        // Any x scale other than exactly 1 counts as flipped, including the -1 set by StartAttack
        // and ChangeDirection.
        get { return transform.localScale.x != 1f; }
    }

    ///<summary>
    /// Whether the Beast is alive or not with its current health value.
    ///</summary>
    public bool isAlive
    {
        get { return _health > 0; }
    }

    /// Whether or not the special combat serum is active or not this wave
    public bool isSerumStrengthActive
    {
        get { return _isSerumStrengthActive; }
        set
        {
            _isSerumStrengthActive = value;
            // Set the additive part in getter methods
            _strengthSerumDamage = value ? 60f : 0;
            _strengthSerumCrit = value ? 20f : 0;
        }
    }

    /// Bonus damage from leveled Fury mutations
    public float bonusDamage
    {
        get { return _bonusDamage; }
        protected set { _bonusDamage = value; }
    }

    /// When set, attack clicks don't start a normal attack
    public bool isBerserk
    {
        get { return _isBerserk; }
        protected set { _isBerserk = value; }
    }

    /// Whether we should prevent misses from breaking the combo
    public bool isMissPreventActive { get; set; }

    public AudioClip GetRandomHitClip()
    {
        return EpicRandom.GetRandomElementOfList(hitClips);
    }

    public AudioClip GetCritClip()
    {
        return critClip;//default is to use the critClip
    }

    public bool isShielded
    {
        get { return _isShielded; }
        protected set
        {
            // If the value is changing then activate or break the shield
            if (_isShielded != value)
            {
                if (value)
                {
                    ActivateShield();
                }
                else
                {
                    // Hit invincibility and the break effect run only if a shield object exists;
                    // setting false on a shield never created just clears the flag.
                    if (_shieldObject != null)
                    {
                        // The broken shield grants the same hit invincibility window as taking
                        // damage.
                        StartCoroutine(HitInvincibilityRoutine());
                        DeactivateShield();
                    }
                }
            }
            _isShielded = value;
        }
    }

    public bool repeatThisWave {
        get { return _repeatThisWave; }
        set { _repeatThisWave = value; }
    }

    public BeastData beastData
    {
        get { return BeastDataManager.instance.GetBeastDataByType(beastType); }
    }
    #endregion Member variable updates
    #endregion Mutation updates

    /*============================================================*/
    /*  BASE BEAST FUNCTIONALITY
    /*============================================================*/
    #region Beast Functionality

    #region Event listening methods
    protected virtual void Awake()
    {
        // Runs once per instance, so the start weapon is fixed before any attack frame event can
        // create a weapon.
        SetWeapon(startWeaponType);
    }

    protected virtual void OnEnable()
    {
        // Registration of all basic beast events
        BattleControlsUIManager.onAttackClick += HandleClick_BattleControls_Attack;
        BattleControlsUIManager.onBeastPowerClick += HandleClick_BattleControls_BeastPower;

        SettingsUIManager.onClickGiveUp += HandleClick_Settings_Quit;

        LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;

        Enemy.onDeath += HandleEvent_Enemy_Death;
        Enemy.onCrit += HandleEvent_Enemy_Crit;
        Enemy.onTakeDamage += HandleEvent_Enemy_TakeDamage;

        GameManager.onEndGameCleanup += HandleEvent_GameManager_EndGameCleanup;

        WaveManager.onWaveStart += HandleEvent_WaveManager_WaveStart;
        WaveManager.onLastEnemyKilled += HandleEvent_WaveManager_LastEnemyKilled;
        WaveManager.onTutorialProgressChange += HandleEvent_WaveManager_TutorialProgressChange;
    }

    protected virtual void OnDisable()
    {
        // Deregistration of all basic beast events
        BattleControlsUIManager.onAttackClick -= HandleClick_BattleControls_Attack;
        BattleControlsUIManager.onBeastPowerClick -= HandleClick_BattleControls_BeastPower;

        SettingsUIManager.onClickGiveUp -= HandleClick_Settings_Quit;

        LoadingDoorsUIManager.onLoad_NewGame -= HandleLoad_NewGame;

        Enemy.onDeath -= HandleEvent_Enemy_Death;
        Enemy.onCrit -= HandleEvent_Enemy_Crit;
        Enemy.onTakeDamage -= HandleEvent_Enemy_TakeDamage;

        GameManager.onEndGameCleanup -= HandleEvent_GameManager_EndGameCleanup;

        WaveManager.onWaveStart -= HandleEvent_WaveManager_WaveStart;
        WaveManager.onLastEnemyKilled -= HandleEvent_WaveManager_LastEnemyKilled;
        WaveManager.onTutorialProgressChange -= HandleEvent_WaveManager_TutorialProgressChange;
    }
    #endregion Event listening methods

    protected virtual void Update()
    {
        // Update for multikill timed code
        if (_multikillTimer > 0f)
        {
            _multikillTimer -= Time.deltaTime;
            if (_multikillTimer <= 0f)
            {
                EndMultikill();
            }
        }
    }

    protected virtual void FixedUpdate()
    {
        // Ensure that the Beast isn't launching invincible attacks when the game/timers are supposed to be stopped
        if (!areBeastTimersStopped)
        {
            // Don't want to count down time between beginning to select a direction and firing, else it's like firing immediately after selecting direction
            if (!_isWaitingForPowerDirection)
            {
                if (currentPowerCooldown > 0)
                {
                    // Goes through the property so the ready effects and UI mask update each
                    // physics step.
                    currentPowerCooldown -= Time.fixedDeltaTime;
                }
            }

            if (_critsplosionCooldown > 0)
            {
                _critsplosionCooldown -= Time.fixedDeltaTime;
            }

            if (_timedLightningCountdown > 0f)
            {
                _timedLightningCountdown -= Time.fixedDeltaTime;
                if (_timedLightningCountdown <= 0f)
                {
                    SpawnRandomLightning(2);
                    // Rearms from the summed mutation value; if that total is 0 the lightning
                    // stops repeating.
                    _timedLightningCountdown = GetTotalMutationValue(Mutation.BehaviorType.TimedLightningCooldown);
                }
            }
        }
    }

    #region Mutation methods
    /*============================================================*/
    /*  Mutation methods
    /*============================================================*/
    ///<summary>
    /// Used to add mutations
    ///</summary>
    public void AddMutation(Mutation newMutation)
    {
        //Track active mutations
        _activeMutations.Add(newMutation);
        foreach (Mutation.BehaviorType behavior in newMutation.behaviors)
        {
            //Updates for mutations that changed values immediately
            switch (behavior)
            {
                case Mutation.BehaviorType.IncreaseMaxHealth:
                    if (onHealthChange != null)
                    {
                        // Max health is computed from mutations, so only the UI needs notifying;
                        // current health is not raised.
                        onHealthChange(health, maxHealth);
                    }
                    break;
                case Mutation.BehaviorType.IncreaseCurrentHealth:
                    // Goes through the health setter, so the gain can be doubled by
                    // DoubleHealthGains and is clamped to maxHealth.
                    health += (int)newMutation.GetBehaviorValue(Mutation.BehaviorType.IncreaseCurrentHealth);
                    break;
                case Mutation.BehaviorType.IncreaseHealthToMax:
                    health = maxHealth;
                    break;
                //Update internal variable values
                case Mutation.BehaviorType.TimedLightningCooldown:
                    _timedLightningCountdown = newMutation.GetBehaviorValue(Mutation.BehaviorType.TimedLightningCooldown);
                    break;
                case Mutation.BehaviorType.DamageForHealth:
                    _damageForHealth = newMutation.GetBehaviorValue(Mutation.BehaviorType.DamageForHealth);
                    break;
                case Mutation.BehaviorType.MoreHealthBots:
                    // Adds one health bot to the current wave only, regardless of the mutation's
                    // value.
                    WaveManager.instance.healthBotsLeftThisWave++;
                    break;
                case Mutation.BehaviorType.LowHpShield:
                    // Catches the case where health was already 1 before this mutation arrived,
                    // since the setter only triggers these on a hit.
                    if (health == 1) {
                        isShielded = true; //check if we'd have triggered this anyway
                    }
                    break;
                case Mutation.BehaviorType.LowHpDamage:
                    if (health == 1) {
                        CreateLowHpAura();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Sums the behavior value across all active mutations; with none active the total is 0, which
    /// many callers use as "off".
    /// </summary>
    public float GetTotalMutationValue(Mutation.BehaviorType behavior)
    {
        float total = 0;
        for (int i = 0; i < _activeMutations.Count; i++)
        {
            total += _activeMutations[i].GetBehaviorValue(behavior);
        }
        return total;
    }
    public bool HasMutationWithBehavior(Mutation.BehaviorType behavior)
    {
        return _activeMutations.Any(mutation => mutation.HasBehavior(behavior));
    }

    private void GrantStartingMutations()
    {
        if(EpicDebug.Starting_Mutations != null)
        {
            // Debug hook: mutations listed there are granted at the start of every new game.
            for (int i = 0; i < EpicDebug.Starting_Mutations.Count; i++)
            {
                Mutation startingMutation = MutationManager.instance.GetMutationById(EpicDebug.Starting_Mutations[i]);
                AddMutation(startingMutation);
            }
        }
    }
    #endregion Mutation methods

    #region Gizmo Spawns
    ///Spawns Lightning gizmos at random lanes a random distance from the Beast
    public void SpawnRandomLightning(int lightningCount) {

        for (int i = 0; i < lightningCount; i++) {
            // Each bolt picks its own random lane, so several can land in the same lane.
            MapManager.Spawner spawnSpot = MapManager.instance.GetRandomLaneSpawner();
            GameObject newLightning = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.Lightning);

            Vector2 beamSpawnPosition = MapManager.instance.GetSpawnLocalPosition(spawnSpot);
            MapManager.instance.ParentObjectToLoader(newLightning, MapManager.MapLoader.Low, beamSpawnPosition, Quaternion.identity, true);

            newLightning.PlaceAtDistanceFromBeast(EpicRandom.Range(5f, 9f), MapManager.instance.GetRandomLaneOffset(spawnSpot));
        }
    }

    /// Spawns mines at a set distance from the Beast.
    public List<GameObject> SpawnRandomMines(int mineCount, MapManager.MapLoader mapLoader = MapManager.MapLoader.Low)
    {
        List<GameObject> spawnedMines = new List<GameObject>();
        // Mines and the later gizmo spawners start on one random lane and step to the next lane
        // for each extra item, spreading them out.
        MapManager.Spawner spawnSpot = MapManager.instance.GetRandomLaneSpawner();
        for (int i = 0; i < mineCount; i++)
        {
            GameObject newMine = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.Mine);
            spawnedMines.Add(newMine);

            Vector2 mineSpawnPosition = MapManager.instance.GetSpawnLocalPosition(spawnSpot);
            MapManager.instance.ParentObjectToLoader(newMine, mapLoader, mineSpawnPosition, Quaternion.identity, true);

            newMine.PlaceAtDistanceFromBeast(8f, MapManager.instance.GetRandomLaneOffset(spawnSpot));
            spawnSpot = MapManager.instance.GetNextLaneSpawner(spawnSpot);
        }
        return spawnedMines;
    }

    public List<GameObject> SpawnRandomScuttlebugs(int bugCount, MapManager.MapLoader mapLoader = MapManager.MapLoader.Low)
    {
        List<GameObject> spawnedScuttlebugs = new List<GameObject>();
        MapManager.Spawner spawnSpot = MapManager.instance.GetRandomLaneSpawner();
        for (int i = 0; i < bugCount; i++)
        {
            GameObject newScuttlebug = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.Scuttlebug);
            spawnedScuttlebugs.Add(newScuttlebug);

            Vector2 scuttlebugSpawnPosition = MapManager.instance.GetSpawnLocalPosition(spawnSpot);
            MapManager.instance.ParentObjectToLoader(newScuttlebug, mapLoader, scuttlebugSpawnPosition, Quaternion.identity, true);

            newScuttlebug.PlaceAtDistanceFromBeast(2.5f, new Vector2(0, 0));
            newScuttlebug.FaceAwayFromBeast(new Vector2(0, 0));

            //Init with correct damage and initial position since it does complex math with it
            GizmoScuttlebug scuttle = newScuttlebug.GetComponent<GizmoScuttlebug>();
            // Init needs the spawn-side position as well as the damage, so it must run after
            // placement.
            scuttle.Init(GetTotalMutationValue(Mutation.BehaviorType.SpecialScuttlebugDamage), scuttlebugSpawnPosition);

            spawnSpot = MapManager.instance.GetNextLaneSpawner(spawnSpot);
        }
        return spawnedScuttlebugs;
    }

    public List<GameObject> SpawnRandomBombOrbiters(int orbiterCount, MapManager.MapLoader mapLoader = MapManager.MapLoader.High)
    {
        List<GameObject> spawnedOrbiters = new List<GameObject>();
        int startingAngle = 0;
        // Orbiters enter from the top spawn point and are then set around the beast at 0, 90, 180,
        // 270 degrees; a fifth would overlap the first.
        Vector3 spawnComingFromPoint = MapManager.instance.GetSpawnLocalPosition(MapManager.Spawner.Top);
        for (int i = 0; i < orbiterCount; i++)
        {
            GameObject newOrbiter = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.OrbiterBomb);
            spawnedOrbiters.Add(newOrbiter);
            
            //Spawn it at the top and then move it into position
            MapManager.instance.ParentObjectToLoader(newOrbiter, mapLoader, spawnComingFromPoint, Quaternion.identity, true);

            newOrbiter.PlaceAtAngleAroundBeast(startingAngle);
            
            startingAngle += 90;
        }
        return spawnedOrbiters;
    }

    public List<GameObject> SpawnBouncyBombs(int bombCount, MapManager.MapLoader mapLoader = MapManager.MapLoader.High)
    {
        List<GameObject> spawnedOrbiters = new List<GameObject>();
        for (int i = 0; i < bombCount; i++)
        {
            GameObject newOrbiter = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.OrbiterBouncer);
            spawnedOrbiters.Add(newOrbiter);

            // Parented at the pooled object's current local position; bouncers are not placed
            // relative to the beast here.
            MapManager.instance.ParentObjectToLoader(newOrbiter, mapLoader, newOrbiter.transform.localPosition, Quaternion.identity, true);
        }
        return spawnedOrbiters;
    }

    ///Spawns Thorns on each of the laneSpawners
    public void SpawnThornsAroundBeast() {
        MapManager.Spawner currentSpawner = MapManager.Spawner.UpperLeft;
        // Four iterations cover the four lane spawners, starting upper-left.
        for (int i = 0; i < 4; i++) {

            GameObject newThorns = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.Thorns);
            newThorns.transform.localPosition = MapManager.instance.GetSpawnLocalPosition(currentSpawner);

            newThorns.PlaceAtDistanceFromBeast(3.5f, new Vector2(0, 0));
            MapManager.instance.ParentObjectToLoader(newThorns, MapManager.MapLoader.Low, newThorns.transform.localPosition, Quaternion.identity, true, true);
            newThorns.FaceBeast(new Vector2(0, 0));

            currentSpawner = MapManager.instance.GetNextLaneSpawner(currentSpawner);
        }
    }

    ///Spawns WeaknessPools at a set distance from the Beast
    public List<GameObject> SpawnRandomWeaknessPools(int poolCount, MapManager.MapLoader mapLoader = MapManager.MapLoader.Lowest)
    {
        List<GameObject> spawnedPools = new List<GameObject>();
        MapManager.Spawner spawnSpot = MapManager.instance.GetRandomLaneSpawner();
        for (int i = 0; i < poolCount; i++)
        {
            GameObject newWeaknessPool = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.WeaknessPool);
            spawnedPools.Add(newWeaknessPool);
            Vector2 poolSpawnPosition = MapManager.instance.GetSpawnLocalPosition(spawnSpot);
            MapManager.instance.ParentObjectToLoader(newWeaknessPool, mapLoader, poolSpawnPosition, Quaternion.identity, true);

            newWeaknessPool.PlaceAtDistanceFromBeast(7f, new Vector2(0, 0));
            spawnSpot = MapManager.instance.GetNextLaneSpawner(spawnSpot);
        }
        return spawnedPools;
    }

    #endregion Gizmo Spawns

    ///Publicly accessed method to create and position low hp aura gizmo.
    public void CreateLowHpAura()
    {
        // Overwrites the stored reference; a second aura before the first is recycled leaves the
        // first untracked.
        _lowHpAuraGizmo = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.AuraLowHpDamage);
        MapManager.instance.ParentObjectToLoaderAtBeast(_lowHpAuraGizmo, MapManager.MapLoader.Low);
        // Parented to the active beast so the aura follows it while walking between areas.
        _lowHpAuraGizmo.transform.SetParent(GameManager.instance.activeBeastObject.transform, true);
    }

    /*============================================================*/
    /*  Attack/Power handling
    /*============================================================*/
    #region Attack and Power methods
    /// Called when the Beast misses
    protected virtual void AttackMiss()
    {
        // Miss prevention keeps both the combo and the multikill going; the miss sound still
        // plays.
        if (!isMissPreventActive)
        {
            comboCount = 0;
            EndMultikill();
        }

        AudioManager.instance.PlaySound(missClip, pitchMin:0.9f, pitchMax:1.3f);
    }

    private void AttemptBeastPower()
    {
        // If the beast power isn't on a cooldown then it can be used
        if (currentPowerCooldown <= 0)
        {
            // If this is a tutorial wave then there's no normal cooldown; use the base powerCooldown
            if (WaveManager.instance.isTutorialWave)
            {
                // Tutorial power uses the unmodified base cooldown, overriding the shortened 0.75
                // s set during tutorial progress.
                powerCooldown = _basePowerCooldown;
                // No need to keep showing this popup during the tutorial
                PopupUIManager.instance.DestroyPopups();
            }

            if (powerType == PowerType.Directed)
            {
                // Start the cooldown so you can get that tutorial popup ready
                currentPowerCooldown = powerCooldown;
                _isWaitingForPowerDirection = true;
            }
            else
            {
                // If a power should be uninterruptable, this should be toggled on
                if (powerType == PowerType.Uninterruptable)
                {
                    // Cleared only by FrameEventPowerEndOfTimeline, so the power animation must
                    // reach that event or attacks stay blocked.
                    _isPowerUninterruptable = true;
                }
                BeastPower();
            }
        }
    }

    ///<summary>
    /// Method for Beast power, can be extended in the subclasses.
    ///</summary>
    protected virtual void BeastPower()
    {
        // Common updates
        currentPowerCooldown = powerCooldown;
        // Using the power extends an ongoing multikill window instead of ending it.
        ResetMultikillTimer();
        TriggerAnimation(AnimationTrigger.Power);
        AudioManager.instance.PlaySound(usePowerClip);
        // Interruptable powers give 1 s of invincibility; uninterruptable ones keep it until the
        // timeline end event.
        StartCoroutine(BeastPowerInvincibilityRoutine()); // invincibility during the power
        StartCoroutine(DoDelayedBeastPowerActions()); // delayed spawns

        // Event for non-subclass scripts
        if (onBeastPower != null)
        {
            onBeastPower();
        }
    }

    ///<summary>
    /// Called when the attack actually completes (within the attack animation).
    ///</summary>
    public void CompleteAttack(bool didWeaponHit)
    {
        // If this hit at least one enemy
        if (didWeaponHit)
        {
            // A hit only extends the window; multikill kills are counted on enemy death.
            ResetMultikillTimer(); //Reset the multikill period
        }
        else {
            AttackMiss();
        }
    }

    /// <summary>
    /// Resets the multikill timer.
    /// </summary>
    private void ResetMultikillTimer()
    {
        // Base 0.3 s; a total of 0.5 from mutations gives 0.45 s.
        _multikillTimer = Multikill_Time_Limit * (1f + GetTotalMutationValue(Mutation.BehaviorType.IncreaseMultikillTimer));
    }

    /*============================================================*/
    /*  Victory handling
    /*============================================================*/
    ///<summary>
    /// Should do all necessary actions to stop the Beast when the board ends.
    ///</summary>
    public void DoVictoryActions()
    {
        // Don't force stop current power.  This will cause timer to lag a bit, but allows powers to be used even when they last the whole combo.
        areBeastTimersStopped = true;
        comboCount = 0;
        // Animate the beast rotating down to straight
        StartCoroutine(RotateDownRoutine(Multikill_Time_Limit));
    }

    ///<summary>
    /// Should do all necessary actions to stop the Beast when the last enemy of the wave is killed.
    ///</summary>
    public void DoLastEnemyKilledActions() {
        StartCoroutine(LastEnemyKilledRoutine());
    }

    ///<summary>
    /// Should do all necessary actions to prepare the Beast for battle as a new board begins.
    ///</summary>
    public void DoWaveInitActions() {
        StartCoroutine(WaveInitRoutine());
    }
    #endregion Attack and Power methods

    #region Animation/Combat specific

    ///<summary>
    /// Used to end a multikill, so that points can be added/reviewed. Multikill points are NOT granted for total kills this wave.
    ///</summary>
    protected void EndMultikill()
    {
        // We want to show the total kills from the last multikill.
        int lastMultikillCount = multikillCount;
        multikillCount = 0;

        if (lastMultikillCount < Minimum_Multikill_For_Bonus)
        {
            return;
        }
        
        // Based on slottable mutations, but base is Score_Per_Multikill
        int bonusPoints = Mathf.FloorToInt(Score_Per_Multikill * (1f + GetTotalMutationValue(Mutation.BehaviorType.IncreaseMultikillScore)));
        int scoreAdded = bonusPoints * lastMultikillCount;
        // Adjust bonus points for difficulty
        scoreAdded = Mathf.RoundToInt(scoreAdded * DifficultyHelper.GetScoreMultiplier());
        // Update score
        score += scoreAdded;

        // Show the multikill review
        if (onMultikillEnd != null)
        {
            //Use the hidden total kill count to show the real bonus points count
            onMultikillEnd(lastMultikillCount, scoreAdded);
        }
    }
    #endregion Animation/Combat specific

    #region Animator callbacks
    /*============================================================*/
    /*  Animator callbacks
    /*============================================================*/
    /// Called when the Beast power timeline ends
    public void FrameEventPowerEndOfTimeline()
    {
        //Reset animations to idle
        TriggerAnimation(AnimationTrigger.Idle);

        // Normal powers return to idle here but their invincibility is managed by the 1 s
        // coroutine instead.
        if (powerType == PowerType.Uninterruptable)
        {
            _isInvincibleFromPower = false;
            _isPowerUninterruptable = false;
        }
    }

    ///<summary>
    /// Should set up the projectile or weapon to be shown in the animation.
    ///</summary>
    public virtual void FrameEventCreateWeapon()
    {
        GameObject beastWeaponObject = WeaponManager.instance.CreateBeastWeapon(_currentWeaponType);
        // Parent and orient to match the animation
        Vector3 beastWeaponPosition = EpicUtils.ConvertWorldPositionToLocal(weaponLoader.transform.position, MapManager.instance.loaderWeapon.transform);
        MapManager.instance.ParentObjectToLoader(beastWeaponObject, MapManager.MapLoader.Weapon, beastWeaponPosition, transform.localRotation, true);

        // Tell the weapon animator to fire
        Animator weaponAnimator = beastWeaponObject.GetComponent<Animator>();
        if(weaponAnimator != null)
        {
            weaponAnimator.SetTrigger("Fire");
        }

        // If this weapon needs its own spawn mechanics, we need to do that separately because it doesn't share the weaponType event
        beastWeaponObject.GetComponent<BeastWeapon>().CustomSpawnLogic();
    }

    ///<summary>
    /// Should set up the first projectile or weapon to be shown in the animation.
    ///</summary>
    public virtual void FrameEventPower1() { }

    ///<summary>
    /// Should set up the second projectile or weapon to be shown in the animation.
    ///</summary>
    public virtual void FrameEventPower2() { }
    #endregion Animator callbacks

    #region General util

    private void SetWeapon(WeaponManager.BeastWeaponType weaponType)
    {
        _currentWeaponType = weaponType;
    }
    #endregion General Util

    private void StartAttack()
    {
        // Flip the beast to face enemies in the direction it's attacking ("forward")
        if (flipXOnAttack)
        {
            // Toggles between facing sides on every attack.
            gameObject.transform.localScale = flipped ? new Vector3(1f, 1f, 1f) : new Vector3(-1f, 1f, 1f);
        }

        // Trigger the attack animation
        TriggerAnimation(AnimationTrigger.Attack);
    }

    private void ActivateShield()
    {
        _shieldObject = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.Shield);
        MapManager.instance.ParentObjectToLoaderAtBeast(_shieldObject, MapManager.MapLoader.High);
        _shieldObject.transform.SetParent(gameObject.transform, true);

        AudioManager.instance.PlaySound(AudioManager.instance.shieldClip);
    }

    private void DeactivateShield()
    {
        if (_shieldObject != null)
        {
            // The shield object is not recycled here; its own animator is triggered to play out
            // the break.
            _shieldObject.GetComponent<Animator>().SetTrigger("Attack");
            GameObject shieldBurst = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.ShieldBurst);
            MapManager.instance.ParentObjectToLoaderAtBeast(shieldBurst, MapManager.MapLoader.Gizmo);
        }
    }

    /*============================================================*/
    /*  Animator handling
    /*============================================================*/
    #region Animator control methods
    /// Triggers an animation in the Beast's Animator component
    public virtual void TriggerAnimation(AnimationTrigger trigger)
    {
        if (mainAnimator == null)
        {
            return;
        }

        //Reset all triggers, in case something gets interrupted and doesn't clean it up
        mainAnimator.ResetTrigger("Attack");
        mainAnimator.ResetTrigger("Idle");
        mainAnimator.ResetTrigger("Power");
        mainAnimator.ResetTrigger("Hurt");
        mainAnimator.ResetTrigger("Death");

        switch (trigger)
        {
            case AnimationTrigger.Attack:
                mainAnimator.SetTrigger("Attack");
                break;
            case AnimationTrigger.Idle:
                mainAnimator.SetTrigger("Idle");
                break;
            case AnimationTrigger.Power:
                mainAnimator.SetTrigger("Power");
                break;
            case AnimationTrigger.Hurt:
                mainAnimator.SetTrigger("Hurt");
                break;
            case AnimationTrigger.Death:
                mainAnimator.SetTrigger("Death");
                break;
        }
    }

    /// Change the "direction" of the beast depending on where the player aims
    /// using the battle controls (rotation).
	protected void ChangeDirection(Constants.BeastDirection direction) {
        // Directions outside the switch keep Central without changing rotation.
        MapManager.Spawner newSpawner = MapManager.Spawner.Central;
		switch (direction) {
			case Constants.BeastDirection.UpperLeft:
				newSpawner = MapManager.Spawner.UpperLeft;
				transform.eulerAngles = new Vector3 (0f, 0f, -135f);
				break;
			case Constants.BeastDirection.UpperRight:
				newSpawner = MapManager.Spawner.UpperRight;
				transform.eulerAngles = new Vector3 (0f, 0f, 135f);
				break;
			case Constants.BeastDirection.LowerLeft:
				newSpawner = MapManager.Spawner.LowerLeft;
				transform.eulerAngles = new Vector3 (0f, 0f, -45f);
				break;
			case Constants.BeastDirection.LowerRight:
				newSpawner = MapManager.Spawner.LowerRight;
				transform.eulerAngles = new Vector3 (0f, 0f, 45f);
				break;
            case Constants.BeastDirection.Down:
                newSpawner = MapManager.Spawner.Central;
				transform.eulerAngles = new Vector3 (0f, 0f, 0f);
                break;
		}

        // Flip the beast randomly whenever it changes directions
        if (_currentlyFacingSpawner != newSpawner && flipXOnAttack)
        {
            // The integer overload of Range includes its upper bound, so this is a coin flip.
            gameObject.transform.localScale = EpicRandom.Range(0, 1) == 1 ? new Vector3(1f, 1f, 1f) : new Vector3(-1f, 1f, 1f);
        }

        _currentlyFacingSpawner = newSpawner;
    }

    protected void ResetDirection()
    {
        transform.eulerAngles = new Vector3(0f, 0f, 0f);
    }
    #endregion Animator control methods
    #endregion Beast Functionality

    #region Event Listeners
    /*============================================================*/
    /*  Event listeners
    /*============================================================*/
    private void HandleClick_BattleControls_BeastPower()
    {
        AttemptBeastPower();
    }

    private void HandleClick_BattleControls_Attack(Constants.BeastDirection direction)
    {
        // If the beast is currently unable to be interrupted, ignore all new action
        if (_isPowerUninterruptable)
        {
            return;
        }

        // Change where the Beast points as it attacks
        ChangeDirection(direction);

        // If the power was waiting for this attack for directional activation, fire!
        if (_isWaitingForPowerDirection)
        {
            // Fire the power in the chosen direction
            BeastPower();
            // Cleared after BeastPower so the cooldown set there applies before FixedUpdate
            // resumes counting.
            _isWaitingForPowerDirection = false;
        }
        else if (!isBerserk)
        {
            // Otherwise, just do a normal attack
            StartAttack();
        }
    }

    private void HandleEvent_Enemy_Death(DelegateParams.EnemyDeath deathParams)
    {
        // Only scored kills count; zero-score deaths add nothing to combo, kills or score.
        if (deathParams.score > 0)
        {
            // Scientists don't contribute to the combo
            if (deathParams.enemy.enemyType != EnemyManager.EnemyType.Scientist)
            {
                comboCount++;
                ResetMultikillTimer();
                multikillCount++;
            }
            // Every scored kill contributes to total kills
            enemiesKilledThisRun++;
            score += deathParams.score;

            float cooldownReductionPercentage = GetTotalMutationValue(Mutation.BehaviorType.CooldownOnKills);
            if (cooldownReductionPercentage > 0)
            {
                // Percentage of the full cooldown: a 20 s cooldown with 10 gives 2 s off per kill.
                currentPowerCooldown -= powerCooldown * (cooldownReductionPercentage / 100f);
            }
        }
    }

    private void HandleEvent_Enemy_Crit(Enemy enemy)
    {
        // Check for critsplosions, which have their own cooldown
        if (GetTotalMutationValue(Mutation.BehaviorType.CritsplosionCooldown) > 0 && _critsplosionCooldown <= 0)
        {
            GameObject critExplosion = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.DamageExplosion);
            MapManager.instance.ParentObjectToLoader(critExplosion, MapManager.MapLoader.High, enemy.transform.localPosition, Quaternion.identity, true);
            float critsplosionDamage = GetTotalMutationValue(Mutation.BehaviorType.CritsplosionDamage);
            critExplosion.GetComponent<GizmoDamageExplosion>().Init(critsplosionDamage);

            _critsplosionCooldown = GetTotalMutationValue(Mutation.BehaviorType.CritsplosionCooldown);
        }
    }

    private void HandleEvent_Enemy_TakeDamage(DelegateParams.EnemyDamage damageParams)
    {
        // LIFESTEAL
        if (_damageForHealth > 0)
        {
            // Counts damage dealt down from the mutation's threshold; every time it runs out the
            // beast gains 1 health and the counter refills.
            _damageForHealth -= damageParams.damage;
            if (_damageForHealth <= 0)
            {
                health++;
                _damageForHealth = GetTotalMutationValue(Mutation.BehaviorType.DamageForHealth);
            }
        }
    }

    private void HandleLoad_NewGame()
    {
        // Subclass stats are reset before health, so the maxHealth used below is the new one.
        InitStats();

        // And show idle animation
        mainAnimator.Play("Idle");

        // Reset stats
        health = maxHealth;

        powerCooldown = _basePowerCooldown;
        currentPowerCooldown = powerCooldown; // start on cd before beast power is equippable
        // Kept stopped until the tutorial or a wave start enables timers, so the initial cooldown
        // doesn't run down early.
        areBeastTimersStopped = true; // Tutorial wave is not yet enabled/announced

        score = 0;
        comboCount = 0;
        bestComboThisRun = 0;
        enemiesKilledThisRun = 0;
        
        _isWaitingForPowerDirection = false;

        _critsplosionCooldown = 0f;
        _timedLightningCountdown = 0f;
        _damageForHealth = 0f;

        GrantStartingMutations();
        ResetDirection();
        ResetForNextWave();
    }

    protected virtual void HandleEvent_GameManager_EndGameCleanup()
    {
        // Mutations are owned by this run only and must be cleared before the object is destroyed.
        _activeMutations.Clear();
        Destroy(gameObject);
    }

    private void HandleEvent_WaveManager_WaveStart(int wave)
    {
        // Set timers to actively count down
        areBeastTimersStopped = false;

        // Mutation updates
        if (GetTotalMutationValue(Mutation.BehaviorType.WaveStartShield) > 0) {
            isShielded = true;
        }

        ResetForNextWave();
    }
    
    private void HandleEvent_WaveManager_LastEnemyKilled()
    {
        isSerumStrengthActive = false; // turned off with last enemy killed
    }

    protected void ResetForNextWave()
    {
        comboCount = 0;
    }

    private void HandleEvent_WaveManager_TutorialProgressChange(int deadEnemies)
    {
        // Fires on exactly 4 dead tutorial enemies, making the power ready after 0.75 s.
        if (deadEnemies == 4)
        {
            // Shorten the beast power cooldown so it becomes ready quickly
            powerCooldown = 0.75f;
            currentPowerCooldown = powerCooldown;
            areBeastTimersStopped = false;
        }
    }
    
    /*============================================================*/
    /*  Button event handlers
    /*============================================================*/
    private void HandleClick_Settings_Quit()
    {
        // Kill the beast when the settings UI give up button is pressed; a shield takes no part
        isShielded = false;
        _isInvincibleFromHit = false;
        _isInvincibleFromPower = false;
        health = 0;
    }
    #endregion Event Listeners

    #region Public Damage FX methods
    /*============================================================*/
    /*  Hurt/Die handling
    /*============================================================*/
    public virtual void ApplyDamage(int damageTaken)
    {
        health -= damageTaken;
    }

    protected virtual void ShowBeastTakingDamage()
    {
        // Play the hit animation
        StartCoroutine(HitInvincibilityRoutine());
        TriggerAnimation(AnimationTrigger.Hurt);
    }

    protected virtual void Die()
    {
        // Stop the beast
        areBeastTimersStopped = true;

        //Use the death animation trigger
        TriggerAnimation(AnimationTrigger.Death);

        // Send event to end the game
        if (onDeath != null)
        {
            onDeath();
        }
    }
    #endregion Public Damage FX methods

    #region Coroutines
    private IEnumerator BeastPowerInvincibilityRoutine()
    {
        _isInvincibleFromPower = true;
        if (powerType == PowerType.Uninterruptable)
        {
            yield break; // Animation/power timings are triggered by the animation call
        }
        // Real-time invariance is not used here; this wait is scaled by Time.timeScale.
        yield return new WaitForSeconds(1); // interruptable powers last 1s
        _isInvincibleFromPower = false;
    }

    private IEnumerator DoDelayedBeastPowerActions()
    {
        // Gizmos spawn 1 s after the power starts, alongside the end of normal power
        // invincibility.
        yield return new WaitForSeconds(1);

        // Check for mutations to spawn gizmos
        int orbiterCount = (int)GetTotalMutationValue(Mutation.BehaviorType.OrbiterBombCount);
        if (orbiterCount > 0)
        {
            SpawnRandomBombOrbiters(orbiterCount);
        }

        int mineCount = (int)GetTotalMutationValue(Mutation.BehaviorType.SpecialMinesCount);
        if (mineCount > 0)
        {
            SpawnRandomMines(mineCount);
        }

        int lightningCount = (int)GetTotalMutationValue(Mutation.BehaviorType.SpecialLightningCount);
        if (lightningCount > 0)
        {
            SpawnRandomLightning(lightningCount);
        }

        int bugCount = (int)GetTotalMutationValue(Mutation.BehaviorType.SpecialScuttleBugCount);
        if (bugCount > 0)
        {
            SpawnRandomScuttlebugs(bugCount);
        }
    }

    ///<summary>
    /// Stops the Beast from taking more dmg while playing the hit animation
    ///</summary>
    protected IEnumerator HitInvincibilityRoutine()
    {
        _isInvincibleFromHit = true;
        yield return new WaitForSeconds(hitInvincibilityTime);
        _isInvincibleFromHit = false;
    }

    /// <summary>
    /// After 1s, walks the beast out of the area (or rotates it down) and then loads the next wave.
    /// </summary>
    /// <returns></returns>
    private IEnumerator LastEnemyKilledRoutine()
    {
        // Waits on real time so the exit still happens if the game time is slowed or paused.
        yield return new EpicUtils.WaitForRealSeconds(1);

        // Don't let the beast ever shoot again during this impending cinematic
        areBeastTimersStopped = true;
        comboCount = 0;

        // RepeatWave applies once per beast lifetime; _hasRepeatedWave is not reset on a new game.
        if (!_hasRepeatedWave && GetTotalMutationValue(Mutation.BehaviorType.RepeatWave) > 0)
        {
            _hasRepeatedWave = true;
            repeatThisWave = true;
        }

        if (WaveManager.instance.currentArea.mapId != WaveManager.instance.nextArea.mapId && !repeatThisWave)
        {
            // Decide whether it will go out of the top right or left.
            _isWalkingOutOnRight = EpicRandom.Range(0, 1) == 1;

            Vector3 cornerPosition;
            if (_isWalkingOutOnRight)
            {
                cornerPosition = MapManager.instance.GetExtendedSpawnLocalPosition(MapManager.Spawner.UpperRight);
                ChangeDirection(Constants.BeastDirection.UpperRight);
                _wobbleRoutine = WalkWobbleRoutine(Constants.BeastDirection.UpperRight);
            }
            else
            {
                cornerPosition = MapManager.instance.GetExtendedSpawnLocalPosition(MapManager.Spawner.UpperLeft);
                ChangeDirection(Constants.BeastDirection.UpperLeft);
                _wobbleRoutine = WalkWobbleRoutine(Constants.BeastDirection.UpperLeft);
            }

            if (_wobbleRoutine != null)
            {
                StartCoroutine(_wobbleRoutine); // Wobble back and forth throughout the entire thing
            }

            float speed = 5;
            // Exact equality ends the loop because MoveTowards lands exactly on the target.
            while (transform.localPosition != cornerPosition)
            {
                Vector2 beastPosition = new Vector2(transform.localPosition.x, transform.localPosition.y);
                Vector2 newBeastPosition2D = Vector2.MoveTowards(beastPosition, cornerPosition, Time.deltaTime * speed);
                transform.localPosition = new Vector3(newBeastPosition2D.x, newBeastPosition2D.y, transform.localPosition.z);
                // Speed rises by 10 per second, so the exit accelerates from 5.
                speed += 10 * Time.deltaTime;
                yield return null;
            }
        }
        else
        {
            // If we're not walking out a corner, rotate back to down for the LoadingDoors animation.
            // If repeating the wave, give it a shorter time (hardcoded .35f)
            StartCoroutine(RotateDownRoutine(.35f));
            // Real-time wait so the rotate-down finishes before the next wave loads.
            yield return new EpicUtils.WaitForRealSeconds(1.1f); // Hardcoded to delay a certain time after the stats review, if we're not going through a wipe animation
        }

        // Stop the update on the wobble now then.
        if (_wobbleRoutine != null)
        {
            StopCoroutine(_wobbleRoutine);
            _wobbleRoutine = null;
        }

        // Automatically start the LoadingDoors animation to support Early Stats auto-play, etc.
        LoadingDoorsUIManager.instance.LoadNextWave();
    }

    protected IEnumerator RotateDownRoutine(float duration)
    {
        Quaternion fromAngle = transform.rotation;
        Quaternion toAngle = Quaternion.Euler(Vector3.zero);

        float startTime = Time.realtimeSinceStartup;
        float percentComplete = 0f;
        // If duration is <= 0, it skips this and just puts it back to upright (down) with ChangeDirection below.
        if (duration > 0)
        {
            while (percentComplete < 1f)
            {
                transform.rotation = Quaternion.Lerp(fromAngle, toAngle, percentComplete);
                // Computed after setting the rotation, so the last frame may stop short of exact;
                // ChangeDirection below snaps it to down.
                percentComplete = (Time.realtimeSinceStartup - startTime) / duration;
                yield return null;
            }
        }

        // Ensure that it is truly rotated
        ChangeDirection(Constants.BeastDirection.Down);
    }

    private IEnumerator WaveInitRoutine()
    {
        if (WaveManager.instance.previousArea.mapId != WaveManager.instance.currentArea.mapId)
        {
            Vector3 cornerPosition;
            // Walk-in starts from the opposite lower corner to the one the beast left through.
            if (_isWalkingOutOnRight)
            {
                cornerPosition = MapManager.instance.GetExtendedSpawnLocalPosition(MapManager.Spawner.LowerLeft);
                // Since it gets set as the right side of the board, it's the upper right of walking out so use the mirrored version
                ChangeDirection(Constants.BeastDirection.UpperRight);
                _wobbleRoutine = WalkWobbleRoutine(Constants.BeastDirection.UpperRight);
            }
            else
            {
                cornerPosition = MapManager.instance.GetExtendedSpawnLocalPosition(MapManager.Spawner.LowerRight);
                // Since it gets set as the right side of the board, it's the upper left when walking in so use the mirrored version
                ChangeDirection(Constants.BeastDirection.UpperLeft);
                _wobbleRoutine = WalkWobbleRoutine(Constants.BeastDirection.UpperLeft);
            }
            StartCoroutine(_wobbleRoutine); // Wobble back and forth throughout the entire thing

            // Set beginning corner position.
            transform.localPosition = new Vector3(cornerPosition.x, cornerPosition.y, transform.localPosition.z);

            // Slide to the center
            Vector3 centralPosition = MapManager.instance.GetSpawnLocalPosition(MapManager.Spawner.Central);
            // Starts at 18 and slows by 8 per second down to about 12.
            float speed = 18f;
            while (transform.localPosition != centralPosition)
            {
                Vector2 beastPosition = new Vector2(transform.localPosition.x, transform.localPosition.y);
                Vector2 newBeastPosition2D = Vector2.MoveTowards(beastPosition, centralPosition, Time.deltaTime * speed); 
                transform.localPosition = new Vector3(newBeastPosition2D.x, newBeastPosition2D.y, transform.localPosition.z);

                if (speed > 12f)
                {
                    speed -= 8 * Time.deltaTime;
                }
                yield return null;
            }
            // Extra frames let the last position and the wobble's pending rotation settle before
            // stopping it and rotating down.
            yield return null;

            //Return to the default stance. Stop the wobbling, set it in the middle, and then rotate it down over .35s.
            StopCoroutine(_wobbleRoutine);
            _wobbleRoutine = null;
            yield return null;
            StartCoroutine(RotateDownRoutine(0.35f));
        }
    }

    ///<summary>
    /// Consistently wobbles from angleMin to angleMax backto angleMin a couple times before returning for angle.
    ///</summary>
    private IEnumerator WalkWobbleRoutine(Constants.BeastDirection direction)
    {
        int angleMax = 0;
        int angleMin = 0;
        // Each half-swing lasts 0.06 s, so 20 swings take about 2.4 s if the walk lasts that long.
        float wobbleSpeed = Attack_Delay;

        if (direction == Constants.BeastDirection.UpperLeft)
        {
            // Swings 7 degrees either side of the 135-degree facing set by ChangeDirection.
            angleMax = -142;
            angleMin = -128;
        }
        else if (direction == Constants.BeastDirection.UpperRight)
        {
            angleMax = 142;
            angleMin = 128;
        }
        else
        {
            Debug.LogWarning("Beast should not wobble in direction: " + direction.ToString());
        }

        // Loop alternate between -x and x.
        for (int i = 0; i < 20; ++i)
        {
            // Lerp from where it is to angleMax (fancy wobble, not directly to max and back to min)
            Quaternion fromAngle = transform.rotation;
            Quaternion toAngle = Quaternion.Euler(new Vector3(0f, 0f, angleMax));
            float startTime = Time.realtimeSinceStartup;
            float percentComplete = 0f;
            while (percentComplete < 1f)
            {
                transform.rotation = Quaternion.Lerp(fromAngle, toAngle, percentComplete);
                percentComplete = (Time.realtimeSinceStartup - startTime) / wobbleSpeed;
                yield return null;
            }

            // Lerp from angleMax to angleMin
            fromAngle = transform.rotation;
            toAngle = Quaternion.Euler(new Vector3(0f, 0f, angleMin));
            startTime = Time.realtimeSinceStartup;
            percentComplete = 0f;
            while (percentComplete < 1f)
            {
                transform.rotation = Quaternion.Lerp(fromAngle, toAngle, percentComplete);
                percentComplete = (Time.realtimeSinceStartup - startTime) / wobbleSpeed;
                yield return null;
            }
        }
    }
#endregion Coroutines


    ///<summary>
    /// Adds to the Beast's score
    /// </summary>
    public void IncreaseScore(int increase)
    {
        score += increase;
    }

    #region Nested Enums
    public enum PowerType
    {
        Normal = 0,
        // aka Lightning, must select an eligible spawner alignment to have power fire
        Directed = 1,
        // user cannot use action controls while power is firing
        Uninterruptable = 2
    }

    public enum AnimationTrigger
    {
        Attack = 1,
        Idle = 2,
        Power = 3,
        Hurt = 4,
        Death = 5
    }
    #endregion Nested Enums

    #region Events
    /*============================================================*/
    /*  Event delegates
    /*============================================================*/
    ///<summary>
    /// Event for when the health of the Beast changes
    ///</summary>
    public delegate void HealthEvent(int newHealth, int newMaxHealth);

    ///<summary>
    /// Event for when the health of the Beast reaches 0
    ///</summary>
    public delegate void DeathEvent();

    ///<summary>
    /// Event for when the score of the Beast changes
    ///</summary>
    public delegate void ScoreEvent(int newScore);

    ///<summary>
    /// Event for when the combo count changes
    ///</summary>
    public delegate void ComboEvent(int comboCount);

    ///<summary>
    /// Event for when multikills review should be shown
    ///</summary>
    public delegate void MultikillEvent(int killCount, int scoreBonus);

    ///<summary>
    /// Event for when the Beast power is used
    ///</summary>
    public delegate void BeastPowerEvent();
    #endregion Events
}
