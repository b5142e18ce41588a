using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enemy.cs - Controller for all enemies
/// </summary>
public abstract class Enemy : MonoBehaviour
{
	#region Constants

	// Time the enemy is stunned when knockback is applied (in seconds)
	protected const float Knockback_Duration = 0.15f;

	// How long a unit is invincible and unattackable after being spawned (in seconds)
	protected const float Spawn_Invincibility_Time = 0.25f;

	// Time the game freezes because of hit particles (IN SECONDS!!! base * hitStrength)
    private const float Min_Hit_Pause_Duration				= 0.015f;
    private const float Max_Added_Hit_Pause					= 0.035f;

	// Increase for kill hit pause, shake and hit sound
	private const float Kill_Effect_Multiplier				= 1.1f;

	// Damage variance
	private const float Damage_Variance_Percent				= 0.05f;

	// Damage over time tick rate
	private const float Damage_Over_Time_Tick_Rate			= 0.25f;

	#endregion




	#region Enums
	
	// This list holds all possible animation triggers, these must match the 'Animator.SetTrigger()' function
	public enum AnimationTrigger
	{
		// No specific order here, LOGIC SPECIFIC TRIGGERS MUST MATCH THOSE FROM LogicState!!!
		Attack = 1,
		Move,
		Idle,
		Hurt,
		TransitionToMove,
		CustomState,
		CustomState2,
		Death
	}


	// This holds all possible enemy states
	public enum LogicState
	{
		Moving = 1,
		WaitingToAttack,
		Attacking,
		Idle
	}


	// This holds all status effects this enemy can have applied to it
	public enum StatusEffect
	{
		None = 0,
		All,
		Slow,
		Fast,
		Bomb,
		Poison,
		Weak,
		ExtraHp,
		HealthBot,
		Treasure,
		Stun,
		Freeze,
		Suck,
		Lightweight,
		Heavy,
		Rocket,
		Burning
	}
	#endregion




	#region Delegates
	public delegate void DeathEvent(DelegateParams.EnemyDeath deathParams);
	public delegate void DamageEvent(DelegateParams.EnemyDamage damageParams);
	public delegate void CritEvent(Enemy enemy);
	#endregion




	#region Events
	public static DeathEvent onDeath;
	public static DamageEvent onTakeDamage;
	public static CritEvent onCrit;
	#endregion




	#region Inspector Fields
	// Info for spawned enemy loads
	public EnemyManager.EnemyType enemyType;
	public Animator mainAnimator;
	public ParticleManager.ParticleType hitParticleType;
	public ParticleManager.ParticleType deathParticleType;
	public WeaponManager.EnemyWeaponType weaponType;
	public EnemyManager.HealthBarType healthBarType;
	public GameObject weaponLoader;
	public bool hasDeathState;
	public AudioClip deathClip;
	public AudioClip selfDestructClip;

	// Show a status effect bar for this enemy
	public bool showStatusEffectBar = true;

	// Offset for the particle direction
	public int particleZRotation;
	#endregion




	#region Fields
	// Layered alternative to Inspector Fields
	private float _maxHealth			= 100;
	private float _attackRate			= 1;
	private float _attackDelay;
	private float _attackRange			= 2.85f;
	private int _attackDamage			= 1;
	private float _moveSpeed			= 5.7f;
	private int _scoreValue				= 10;
	private float _knockbackMultiplier	= 1;
	private float _scale				= 1;
	private float _knockbackStun		= Knockback_Duration;
	private float _startZOrder;
	private bool _doesIgnoreOffset;

	// Status effects
	private GameObject _statusEffectBar;
	private StatusEffectBar _statusEffectBarScript;

	// Animation and movement
	protected AnimationTrigger _startingAnimation	= AnimationTrigger.Move;
	protected LogicState _startingLogicState		= LogicState.Moving;

	private GameObject _healthBar;
	private HealthBar _healthBarScript;
	private float _health;
	private Vector2 _laneOffset;

	private List<EnemyUpgrade> _upgrades;

	private MapManager.Spawner _spawner;
	private LogicState _logicState;
	protected float _currentActionTime;

	// Reference to the current knockback motion routine
	protected IEnumerator _knockbackRoutineReference;

	// Status effects
	private List<StatusEffect> _currentStatusEffects;
	protected List<StatusEffect> _statusImmunities;
	private float _moveSlowPercent;
	private float _moveFastPercent;

	// Poison
	private float _poisonDamage;
	private int _poisonTickCount;
	private float _poisonTickTime;

	// Burning
	private float _burningDamage;
	private int _burningTickCount;
	private float _burningTickTime;

	// Freeze
	private GameObject _freezeGizmo;
	#endregion




	#region Properties
	// Layered alternative to Inspector Properties
	public LogicState logicState			{ get { return _logicState; } }
	/// <summary>
	/// The difficulty multiplier is applied on every read, so the stored base value stays unscaled.
	/// AddUpgrade scales the base value.
	/// </summary>
	public float maxHealth					{ get { return _maxHealth * DifficultyHelper.GetEnemyHealthMultiplier(); }
                                                set { _maxHealth = value; } }
	public float attackDelay				{ get { return _attackDelay * DifficultyHelper.GetAttackDelayMultiplier(); } set { _attackDelay = value; } }
	public float attackRate				{ get { return _attackRate; } set { _attackRate = value; } }
	public float attackRange				{ get { return _attackRange; } set { _attackRange = value; } }
	public int attackDamage				{ get { return _attackDamage; }	set { _attackDamage = value; } }
	/// <summary>
	/// Slow and fast scale the speed together. For example, 5.7 speed with 0.5 slow and 0.5 fast
	/// gives 5.7 * 0.5 * 1.5 = 4.275. A slow above 100% would make the speed negative, so it is
	/// clamped to 0.
	/// </summary>
	public float moveSpeed					{ get { return Mathf.Max(0, _moveSpeed * (1 - _moveSlowPercent) * (1 + _moveFastPercent)); }
                                                set { _moveSpeed = value; } }
	public int scoreValue					{ get { return _scoreValue; } set { _scoreValue = value; } }
	public float knockbackMultiplier		{ get { return _knockbackMultiplier; } set { _knockbackMultiplier = value; } }
	public float knockbackStun				{ get {
			return _knockbackStun * DifficultyHelper.GetKnockbackStunMultiplier();
		} set { _knockbackStun = value; } }
	public bool doesIgnoreOffset			{ get { return _doesIgnoreOffset; } protected set { _doesIgnoreOffset = value; } }

	public float health
	{
		get { return _health; }

        protected set
        {
            // Die runs only on the hit that crosses from positive to zero or below, so further
            // damage to an already dead enemy never fires a second death. Die runs before _health
            // is assigned, so during Die and the death event health still holds the old positive
            // value.
            if(value < _health && value <= 0 && _health > 0)
            {
                Die();
            }
            _health = value;

            if(_healthBarScript != null)
            {
                _healthBarScript.UpdateHealth(health, maxHealth);
            }
        }
    }

	public Vector2 laneOffset				{ get { return _laneOffset; } set { _laneOffset = value; } }
	public float startZOrder				{ get { return _startZOrder; } protected set { _startZOrder = value; } }
	public float scale						{ get { return this._scale; } }
	public MapManager.Spawner spawner		{ get { return this._spawner; } set { this._spawner = value; } }
	public List<StatusEffect> currentStatusEffects { get { return _currentStatusEffects; } }
	#endregion




	#region MonoBehaviour Functions
	protected abstract void InitStats();

	protected virtual void Awake()
	{
		this._laneOffset				= new Vector3(0,0);
		this._upgrades					= new List<EnemyUpgrade>();
		this._currentStatusEffects		= new List<StatusEffect>();
		this._statusImmunities			= new List<StatusEffect>();
	}
    protected virtual void OnEnable()
    {
		this._knockbackRoutineReference = null;
		this.laneOffset					= Vector2.zero;

		ResetStatusEffects();
		ClearUpgrades();
		CreateHealthBar();
		CreateStatusEffectBar();
		// InitStats must run before health is set from maxHealth, and after ResetStatusEffects and
		// ClearUpgrades, so a pooled enemy starts from fresh base stats.
		InitStats();

		// On a reused enemy, _health may still be at or below zero, so the setter's Die check does
		// not fire when it is refilled here.
		this.health						= this.maxHealth;
		ChangeLogicState(this._startingLogicState);
		TriggerAnimation(this._startingAnimation);

		// These handlers are added here and removed in OnDisable, so pooled enemies never hold
		// duplicate subscriptions.
		Beast.onDeath += HandleBeastDeath;
		Beast.onMultikillEnd += HandleMultikill;
	}

	protected virtual void OnDisable()
	{
		this._knockbackRoutineReference = null;

		RecycleHealthBar();
		RecycleStatusEffectBar();

		Beast.onDeath -= HandleBeastDeath;
		Beast.onMultikillEnd -= HandleMultikill;
	}
	protected virtual void Update()
    {
		// When the active beast is gone, every frame forces Idle and skips the damage-over-time
		// ticks and the state machine.
		if(!GameManager.instance.isActiveBeastAlive)
		{
			StopAllActions();
			return;
		}

		// Status effects tick only while alive; a dead enemy may still be playing its death
		if(HasStatusEffect(StatusEffect.Poison) && this.health > 0)
		{
			UpdatePoison();
		}
		if(HasStatusEffect(StatusEffect.Burning) && this.health > 0)
		{
			UpdateBurning();
		}

        // Logic state machine
        switch (this._logicState)
        {
            case LogicState.Moving:
                Move();
                break;
            case LogicState.WaitingToAttack:
				// The first attack waits attackDelay after entering range. After that, attacks
				// repeat every attackRate seconds.
				this._currentActionTime += Time.deltaTime;
				if (this._currentActionTime >= this.attackDelay)
                {
					this._currentActionTime = 0;
                    ChangeLogicState(LogicState.Attacking);
                    Attack();
                }
                break;
            case LogicState.Attacking:
				this._currentActionTime += Time.deltaTime;
				if (this._currentActionTime >= this.attackRate)
                {
					this._currentActionTime = 0;
                    Attack();
                }
                break;
            case LogicState.Idle:
                break;
        }
    }



	public virtual void DoSpawnActions() { }
	#endregion




	#region Takedamage Related
	public virtual void TakeDamage(float damage, float knockback, float critChanceWholeNumber, bool canShake,
		bool canPause, bool showDamagePopup, bool canCreateHitParticle, bool onlyPlaySoundOnDeath,
		AudioClip hitClip, AudioClip critClip)
	{
		var newHitClip = hitClip;

		// Increased damage for Frozen
		if(HasStatusEffect(StatusEffect.Freeze) && damage > 0)
		{
			// Can't miss
			critChanceWholeNumber	= 100;
			damage					*= 2;

			var z = this.transform.localRotation.eulerAngles.z + this.particleZRotation;
			ParticleManager.instance.CreateParticle(ParticleManager.ParticleType.IceExplosion, this.transform.localPosition, z, MapManager.MapLoader.High);
			AudioManager.instance.PlaySound(AudioManager.instance.iceShatterClip);
		}

		// Increased crit chance for Weakened
		if(HasStatusEffect(StatusEffect.Weak))
        {
			critChanceWholeNumber = 100;
        }

		// Crit damage
		if(EpicRandom.Range(1f, 100f) <= critChanceWholeNumber && !WaveManager.instance.isTutorialWave && damage > 0 && showDamagePopup)
		{
			damage = Mathf.Floor(damage * GameManager.instance.activeBeastClass.critPower);
			newHitClip = critClip;

			// Do any crit events
			if(onCrit != null)
				onCrit(this);
		}

		// Do some random fuzz on the damage
		damage = GetDamageAfterVariance(damage);

		// Zero Damage - Play a metallic plink sound and hide the damage popup
		if(damage == 0)
		{
			newHitClip = AudioManager.instance.zeroDamageClip;
			showDamagePopup = false;
		}

		// Call internal take damage event
		if(onTakeDamage != null)
			onTakeDamage(new DelegateParams.EnemyDamage(Mathf.RoundToInt(damage), this, showDamagePopup));

		// Freeze removal after taking damage
		RemoveStatusEffect(StatusEffect.Freeze);

		// Apply damage
		this.health -= damage;

		// Calculate shake and hit pause based on damage done
		var shakeStrength		= Mathf.InverseLerp(100, 600, damage) * 0.75f + 0.25f;
		var shakeDuration		= Mathf.InverseLerp(100, 600, damage) * 0.2f + 0.2f;
		var hitPauseDuration	= Mathf.InverseLerp(100, 600, damage) * Max_Added_Hit_Pause + Min_Hit_Pause_Duration;

		// Increase effects on kills
		if(this.health <= 0)
		{
			shakeStrength *= Kill_Effect_Multiplier;
			shakeDuration *= Kill_Effect_Multiplier;
			hitPauseDuration *= Kill_Effect_Multiplier;
		}

		// Create a hit particle, only when done by the beast's attacks
		if(canCreateHitParticle)
		{
			var z = this.transform.localRotation.eulerAngles.z + this.particleZRotation;
			ParticleManager.instance.CreateParticle(this.hitParticleType, this.transform.localPosition, z, MapManager.MapLoader.High);
		}

		// Do knockback if attack is over a certain impact force, and knockback is given
		if(knockback > 0 && this.health > 0)
		{
			GetKnockedBack(knockback);
		}

		// Shake the screen
		if(canShake || this.health <= 0)
		{
			MapManager.instance.Shake(shakeStrength, shakeDuration, 0);
		}

		// Pause the game momentarily on hits
		if(canPause)
		{
			GameManager.instance.PauseGameForSeconds(hitPauseDuration);
		}

		// Play the enemy's hit sound, its pitch adjusted by factors
		// specific to the enemy and the strength of the hit
		if(newHitClip != null)
		{
			// Damage-over-time ticks pass onlyPlaySoundOnDeath as true, so their clip is heard
			// only on the tick that kills.
			if(onlyPlaySoundOnDeath == false || this.health <= 0)
			{
				AudioManager.instance.PlaySound(newHitClip, 0.6f, 0.9f, 0.75f, Kill_Effect_Multiplier);
			}
		}
	}

	private float GetDamageAfterVariance(float damage)
	{
		// Both bounds are rounded to whole numbers, so the result is always whole. For example,
		// 100 damage gives a range of 95 to 105, and 7 damage gives 7 to 7, so small hits get no
		// spread. Damage of 0 stays 0, which is what triggers the zero-damage sound and hidden
		// popup.
		var lowBound	= Mathf.RoundToInt(damage * (1 - Damage_Variance_Percent));
		var upBound		= Mathf.RoundToInt(damage * (1 + Damage_Variance_Percent));

		return EpicRandom.Range(lowBound, upBound);
	}
	#endregion




    //This is a virtual method, since all enemies move in this way, or pass-through it to call a attack
    protected virtual void Move()
    {
        if (IsInAttackRange())
        {
            ChangeLogicState(LogicState.WaitingToAttack);
            TriggerAnimation(AnimationTrigger.Idle);
        }
        else
        {
            MoveTowardsBeast();
        }
    }


	protected virtual void Attack()
	{
		TriggerAnimation(AnimationTrigger.Attack);
	}

	public virtual void FrameEventCreateWeapon()
	{
		CreateWeapon(this.weaponType, this.weaponLoader);
	}

	public GameObject CreateWeapon(WeaponManager.EnemyWeaponType newWeaponType, GameObject newWeaponLoader, bool stayWithEnemy = false,
        bool hasSpawnInvincibility = false)
	{
		// Create weapon
		var newWeapon = WeaponManager.instance.CreateEnemyWeapon(newWeaponType);
		var enemyWeaponScript = newWeapon.GetComponent<EnemyWeapon>();
		enemyWeaponScript.LinkEnemy(this.gameObject);

		// Specify loader to be parent, if there is a specific one to use
		if(newWeaponLoader != null)
		{
			newWeapon.transform.SetParent(newWeaponLoader.transform, false);
		}

		// Leave weapon in 'Enemy_Assets', otherwise put in weapon
		// loader, and it will move with the map as opposed to the enemy
		if(stayWithEnemy == false)
		{
			newWeapon.transform.SetParent(MapManager.instance.loaderWeapon.transform);
		}

		// Set invincibility if this is a rocket
		if(hasSpawnInvincibility)
        {
			enemyWeaponScript.StartSpawnInvincibility();
        }

		// Setup location and scale
		newWeapon.transform.localPosition	= new Vector3(newWeapon.transform.localPosition.x, newWeapon.transform.localPosition.y, 0);
		newWeapon.transform.localScale		= Vector3.one;

		// Trigger recoil, if the weapon has an animator
		var weaponAnimator = newWeapon.GetComponent<Animator>();
		if(weaponAnimator != null)
		{
			weaponAnimator.SetTrigger("Fire");
		}

		// Play weapon fire sound
		var weaponSound = WeaponManager.instance.GetEnemyWeaponSound(newWeaponType);
		if(weaponSound != null)
		{
			AudioManager.instance.PlaySound(weaponSound, 1, 1, 0.8f, 1.2f);
		}

		// Do any custom spawn logic
		enemyWeaponScript.CustomSpawnLogic();

		return newWeapon;
	}




	#region Public Behaviors
	public void SelfDestruct()
	{
		AudioManager.instance.PlaySound(this.selfDestructClip);
		// A frozen enemy gives back its ice before it is recycled
		RemoveStatusEffect(StatusEffect.Freeze);
		Die(false);
	}
	#endregion




	#region Beast Related
	void HandleBeastDeath()
	{
		// The stop is delayed by real time, so it still runs while time scale is paused or slowed.
		StartCoroutine(StopAllActionsDelayRoutine());
	}

	public IEnumerator StopAllActionsDelayRoutine()
    {
		yield return new EpicUtils.WaitForRealSeconds(Spawn_Invincibility_Time);
		StopAllActions();
    }

	protected void StopAllActions()
	{
        ChangeLogicState(LogicState.Idle);
        TriggerAnimation(AnimationTrigger.Idle);
    }

	void HandleMultikill(int killCount, int scoreBonus)
	{
		var slowPercent = GameManager.instance.activeBeastClass.GetTotalMutationValue(Mutation.BehaviorType.MultikillSlowPercent);
		if(slowPercent > 0)
			ApplySlow(slowPercent, 3);
	}
    #endregion




	#region Death Handling
	protected virtual void Die(bool killedByBeast = true)
    {
		// Score, the death particle and the death event are all skipped when nothing listens to
		// onDeath. Bomb, rocket and recycle logic still run.
		if(onDeath != null)
        {
			var beast = GameManager.instance.activeBeastClass;

			var additionalScore = 0;

			// Spawn Particle
			if(killedByBeast)
			{
				// Change particle for treasure
				var deathParticle = this.deathParticleType;
				if(HasStatusEffect(StatusEffect.Treasure))
				{
					deathParticle = ParticleManager.ParticleType.TreasureExplosion;
				}

				var z = this.transform.localRotation.eulerAngles.z + this.particleZRotation;
				ParticleManager.instance.CreateParticle(deathParticle, this.transform.localPosition, z, MapManager.MapLoader.High);

				// Calculate score
				additionalScore = Mathf.RoundToInt(this.scoreValue * GetUpgradeScoreMultiplier());
				// The combo bonus is added only when base score is positive, and the difficulty
				// multiplier is applied to the sum. For example, 10 score with 1.5 upgrade
				// multiplier and combo 3 gives 15 + 3 = 18 before difficulty.
				if(additionalScore > 0)
					additionalScore += beast.comboCount;
				additionalScore = Mathf.RoundToInt(additionalScore * DifficultyHelper.GetScoreMultiplier());
			}

			// Call internal death event
			onDeath(new DelegateParams.EnemyDeath(additionalScore, this, killedByBeast));
        }

		// Bomb and rocket logic
		if(HasStatusEffect(StatusEffect.Bomb) && killedByBeast)
        {
			SpawnEnemyAtCurrentPosition(EnemyManager.EnemyType.Bomb, true);
			RemoveStatusEffect(StatusEffect.Bomb);
		}
		if(HasStatusEffect(StatusEffect.Rocket) && killedByBeast)
		{
			var missile = CreateWeapon(WeaponManager.EnemyWeaponType.TrackingMissile, this.weaponLoader, false, true);
			// This compares the roll to 1, so with an inclusive integer range it is a coin flip.
			missile.GetComponent<EnemyWeapon>().isCounterClockwise = EpicRandom.Range(0, 1) == 1;
		}

		// Death animation, if we have one
		if(this.hasDeathState)
		{
			ChangeLogicState(LogicState.Idle);
			TriggerAnimation(AnimationTrigger.Death);
		}

		// Otherwise, recycle us
		else
		{
			ObjectPool.Recycle(this.gameObject);
		}
	}
	#endregion




	#region Move Related
	protected bool IsInAttackRange()
	{
		var distance = Vector2.Distance(this.transform.localPosition,
										MapManager.instance.beastLocalPosition);
		return (distance <= attackRange);
	}
	#endregion




	#region Health Bar Related
	void RecycleHealthBar()
	{
		if(this._healthBar != null)
		{
			ObjectPool.Recycle(this._healthBar);
			this._healthBar = null;
			this._healthBarScript = null;
		}
	}

	void RecycleStatusEffectBar()
	{
		if(this._statusEffectBar != null && this._statusEffectBarScript != null)
		{
			this._statusEffectBarScript.Reset();
			ObjectPool.Recycle(this._statusEffectBar);
			this._statusEffectBar = null;
			this._statusEffectBarScript = null;
		}
	}
	#endregion




	#region Behavior Damage / Helper Functions
	protected void MoveTowardsBeast()
	{
		this.gameObject.MoveTowardsBeast(this.laneOffset, this.moveSpeed);
	}

	public void GetKnockedBack(float baseDistance)
	{
		var knockbackDistance = baseDistance * knockbackMultiplier;

		// Lightweight / Heavy
		if(HasStatusEffect(StatusEffect.Lightweight))
		{
			knockbackDistance *= 2;
		}
		if(HasStatusEffect(StatusEffect.Heavy))
		{
			knockbackDistance *= 0.25f;
		}

		// Distance is capped at 10 after the Lightweight and Heavy multipliers. For example, base
		// 3 with multiplier 2 and Lightweight gives 12, which is clamped to 10.
		knockbackDistance = Mathf.Clamp(knockbackDistance, 0, 10);

        // Only one knockback runs at a time. A new hit restarts the motion from the current
        // position.
        if (this._knockbackRoutineReference != null)
			StopCoroutine(this._knockbackRoutineReference);

		this._knockbackRoutineReference = DefaultKnockbackMotionRoutine(knockbackDistance);
        StartCoroutine(this._knockbackRoutineReference);
    }

	private IEnumerator DefaultKnockbackMotionRoutine(float knockbackDistance)
	{
		// Custom motion, run inside this routine so that stopping it stops the motion too
		yield return CustomKnockbackMotionRoutine(knockbackDistance);

		// After motion has concluded
		DefaultPostknockbackAction();
	}

	protected virtual IEnumerator CustomKnockbackMotionRoutine(float knockbackDistance)
	{
		if(knockbackDistance <= 0)
		{
			yield break;
		}

		ChangeLogicState(LogicState.Idle);
		TriggerAnimation(AnimationTrigger.Hurt);

		// Calculate destination
		var distanceFromBeast = Vector2.Distance(this.transform.localPosition, MapManager.instance.beastLocalPosition + (Vector3) this.laneOffset);
		var moveTo = this.gameObject.GetPointAtDistanceFromBeast(distanceFromBeast + knockbackDistance, this.laneOffset);
		// The speed is chosen so the full distance is covered in Knockback_Duration. For example,
		// 3 units gives 20 units per second.
		var knockbackSpeed = knockbackDistance / Knockback_Duration;

		// Move to destination
		var currentKnockbackTime = 0f;
		// The 0.075 second margin ends the loop if the target is not reached exactly. Any state
		// change away from Idle also ends the motion early.
		while ((Vector2) this.transform.localPosition != moveTo && (currentKnockbackTime < Knockback_Duration + 0.075f && this.logicState == LogicState.Idle))
		{
			this.gameObject.MoveTowardsPosition(moveTo, Vector2.zero, knockbackSpeed);
			yield return null;
			currentKnockbackTime += Time.deltaTime;
		}

		var hitStunIncrease = GameManager.instance.activeBeastClass.GetTotalMutationValue(Mutation.BehaviorType.HitStunIncreasePercent);
		if(hitStunIncrease > 0)
		{
			AddStatusEffect(StatusEffect.Stun);
		}

		// Wait a bit
		yield return new WaitForSeconds(this.knockbackStun * (1 + hitStunIncrease));
		RemoveStatusEffect(StatusEffect.Stun);
	}

	private void DefaultPostknockbackAction()
	{
		// Do postknockback behavior
		if(HasStatusEffect(StatusEffect.Freeze) == false)
		{
			CustomPostKnockbackAction();
		}
		this._knockbackRoutineReference = null;
	}

	protected virtual void CustomPostKnockbackAction()
	{
		ChangeLogicState(LogicState.Moving);
		TriggerAnimation(AnimationTrigger.Move);
	}

	protected GameObject SpawnEnemyAtCurrentPosition(EnemyManager.EnemyType spawnedEnemyType, bool hasSpawnInvincibility = false)
	{
		var loc = this.transform.localPosition;

        var spawnedObject = WaveManager.instance.SpawnEnemy(spawnedEnemyType, loc, false, hasSpawnInvincibility);
		var spawnedEnemy = spawnedObject.GetComponent<Enemy>();

		spawnedEnemy.spawner	= this.spawner;
		spawnedEnemy.laneOffset	= this.laneOffset;

		return spawnedObject;
	}
	
	public void HitBeast(Beast beast)
	{
		beast.ApplyDamage(this.attackDamage);
	}

	public void TriggerAnimation(AnimationTrigger trigger)
    {
        // Enemy doesn't have animator
		if (this.mainAnimator == null || health <= 0)
            return;

		// Reset other triggers
		this.mainAnimator.ResetTrigger("Attack");
		this.mainAnimator.ResetTrigger("Idle");
		this.mainAnimator.ResetTrigger("Move");
		this.mainAnimator.ResetTrigger("Hurt");
		this.mainAnimator.ResetTrigger("TransitionToMove");
		this.mainAnimator.ResetTrigger("CustomState");
		this.mainAnimator.ResetTrigger("CustomState2");
		this.mainAnimator.ResetTrigger("Death");

		switch(trigger)
		{
			case AnimationTrigger.Attack:
				// A sucked enemy never starts its attack animation.
				if(HasStatusEffect(StatusEffect.Suck) == false)
				{
					this.mainAnimator.SetTrigger("Attack");
				}
				break;
			case AnimationTrigger.Idle:
				this.mainAnimator.SetTrigger("Idle");
				break;
			case AnimationTrigger.Move:
				this.mainAnimator.SetTrigger("Move");
				break;
			case AnimationTrigger.Hurt:
				this.mainAnimator.SetTrigger("Hurt");
				break;
			case AnimationTrigger.TransitionToMove:
				this.mainAnimator.SetTrigger("TransitionToMove");
				break;
			case AnimationTrigger.CustomState:
				this.mainAnimator.SetTrigger("CustomState");
				break;
			case AnimationTrigger.CustomState2:
				this.mainAnimator.SetTrigger("CustomState2");
				break;
			case AnimationTrigger.Death:
				this.mainAnimator.SetTrigger("Death");
				break;
			default:
				break;
		}

		DoCustomAnimations(trigger);
	}

	protected virtual void DoCustomAnimations(AnimationTrigger trigger) { }

    // Changes the state of the enemy to the given state - also calls any events needed with said change
    protected void ChangeLogicState(LogicState newState)
    {
        this._logicState = newState;
        // Entering either attack state restarts the timer, so timing counts from the moment the
        // state began.
        if (newState == LogicState.Attacking || newState == LogicState.WaitingToAttack)
        {
			this._currentActionTime = 0;
        }
    }
	#endregion




	#region Upgrade Related
	public void AddRandomUpgrade()
	{
		// Only give upgrades when testing, if we're testing
		if(EpicDebug.Force_EnemyUpgrade != null)
		{
			AddUpgrade(EpicDebug.Force_EnemyUpgrade);
            return;
        }

		// If not, roll for a random upgrade
		var upgrade = EnemyUpgrade.None;
		// The chance is per mille and rounded up. For example, a wave chance of 12.3 gives 13, so
		// the upgrade is applied when a roll from 1 to 1000 is at most 13.
		var chance = Mathf.CeilToInt(WaveManager.instance.GetEnemyUpgradeChanceThisWave() * DifficultyHelper.GetUpgradeChanceMultiplier());

		if(EpicRandom.Range(1, 1000) <= chance)
		{
			var ignoreUpgrades = new List<EnemyUpgrade>() {
				EnemyUpgrade.None
			};

			upgrade = EpicRandom.GetRandomElementOfList<EnemyUpgrade>(EnemyUpgrade.allUpgrades, ignoreUpgrades);
		}

		AddUpgrade(upgrade);
	}

	public void StartSpawnInvincibility()
    {
		StartCoroutine(StartSpawnInvincibilityRoutine());
    }
	public IEnumerator StartSpawnInvincibilityRoutine()
	{
		this.gameObject.GetComponent<Collider2D>().enabled = false;
		yield return new WaitForSeconds(Spawn_Invincibility_Time);
		this.gameObject.GetComponent<Collider2D>().enabled = true;
	}

	public void AddUpgrade(EnemyUpgrade upgrade)
	{
		// Duplicate upgrades and None are ignored, so multipliers and score bonuses stack once per
		// distinct upgrade.
		if(this._upgrades.Contains(upgrade) || upgrade == EnemyUpgrade.None)
		{
			return;
		}

		this._upgrades.Add(upgrade);

		this._maxHealth *= upgrade.healthMultiple;
		// Gaining an upgrade fully heals the enemy to the new maximum.
		this.health = this.maxHealth;

		AddStatusEffect(upgrade.statusEffect);
	}
	public bool HasUpgrade(EnemyUpgrade upgrade)
	{
		return this._upgrades.Contains(upgrade);
	}
	public void ClearUpgrades()
	{
		this._upgrades.Clear();
	}
	public float GetUpgradeScoreMultiplier()
	{
		var totalMultiplier = 1f;
		foreach (var upgrade in this._upgrades)
		{
			// Score bonuses add rather than multiply. For example, two upgrades of 0.5 give 2x.
			totalMultiplier += upgrade.scoreIncrease;
		}

		return totalMultiplier;
	}
	#endregion




	#region Various Setup
	public void CreateHealthBar()
	{
		if(this._healthBar != null)
			return;

		// Don't bother with health bar if not defined
		var healthBarPrefab = EnemyManager.instance.GetEnemyHealthBar(this.healthBarType);
		if(healthBarPrefab == null)
		{
			return;
		}

		// Create health bar
		this._healthBar			= ObjectPool.Spawn(healthBarPrefab, new Vector3(0, 30, 0));
		this._healthBarScript	= this._healthBar.GetComponent<HealthBar>();
		this._healthBarScript.Init(this.gameObject);

		// Position in world
		this._healthBar.transform.SetParent(MapManager.instance.loaderHealthBar.transform);
		this._healthBar.transform.localScale		= Vector3.one;
		this._healthBar.transform.localPosition		= new Vector3(this._healthBar.transform.localPosition.x,
			this._healthBar.transform.localPosition.y, 0);
	}
	public void CreateStatusEffectBar()
	{
		// Create bar
		if(this._statusEffectBar == null)
        {
			this._statusEffectBar = ObjectPool.Spawn(StatusEffectManager.instance.statusEffectBar, new Vector3(0, 30, 0));
		}
		// The script is fetched and initialised again even when the bar already exists, so a
		// reused bar rebinds to this enemy.
		this._statusEffectBarScript = this._statusEffectBar.GetComponent<StatusEffectBar>();
		this._statusEffectBarScript.Init(this.gameObject);

		// Position
		this._statusEffectBar.transform.SetParent(MapManager.instance.loaderStatusEffectBar.transform);
		this._statusEffectBar.transform.localScale	= Vector3.one;
		this._statusEffectBar.transform.localPosition = new Vector3(this._statusEffectBar.transform.localPosition.x,
			this._statusEffectBar.transform.localPosition.y, 0);
	}
	#endregion




	#region Misc Functions
	// This updates the current position localZ position -- this is needed because the depthr offset will affect the 'position'
	// field, but enemy logic takes place within the map, so Z can't be changed if you do the below logic
	//     --- i.e. without this, the game will not care about z-ordering at all, and sprites will be on top of each other incorrectly
	// Both set and get will work, since it's possible to get the z from Enemy.gameObject.position.z if you need to read it
	public void UpdateZ(float localZ)
	{
		this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, localZ);
	}

	public void ResetStatusEffects()
    {
		// The loop runs in reverse because RemoveStatusEffect removes from the list being
		// iterated.
		for(int i = this._currentStatusEffects.Count - 1; i >= 0; i--)
        {
			RemoveStatusEffect(this._currentStatusEffects[i]);
        }
		this._currentStatusEffects.Clear();
    }
	#endregion


	#region Status Effects - Application
	public void ApplySlow(float slowPercent, float duration)
    {
		if(this.gameObject.activeInHierarchy)
			StartCoroutine(ApplySlowRoutine(slowPercent, duration));
    }
	private IEnumerator ApplySlowRoutine(float slowPercent, float duration)
    {
		// A slow applied while one is active is ignored, so neither its percent nor its duration
		// replaces the running slow.
		if(AddStatusEffect(StatusEffect.Slow))
        {
			this._moveSlowPercent = slowPercent;
			yield return new WaitForSeconds(duration);
			RemoveStatusEffect(StatusEffect.Slow);
		}
    }

	public void ApplyWeakness(float durationSeconds)
	{
		StartCoroutine(ApplyStatusEffectRoutine(StatusEffect.Weak, durationSeconds));
	}

	public void ApplyPoison(float poisonTotalDamage, float durationSeconds)
    {
		AddStatusEffect(StatusEffect.Poison);

		// Set damage
		var numParts = Mathf.RoundToInt(durationSeconds / Damage_Over_Time_Tick_Rate);
		var damage = poisonTotalDamage / numParts;
		// When poison is reapplied, the stronger per-tick damage and the longer tick count are
		// each kept, so the new total can exceed either application alone.
		if(damage > this._poisonDamage)
        {
			this._poisonDamage = damage;
        }

		// Set time
		if(numParts > this._poisonTickCount)
        {
			this._poisonTickCount = Mathf.RoundToInt(durationSeconds / Damage_Over_Time_Tick_Rate);
			// Resetting the tick time to 0 makes the first tick land on the next update.
			this._poisonTickTime = 0;
        }
	}
	private void UpdatePoison()
	{
		this._poisonTickTime -= Time.deltaTime;
		// Poison applied while the enemy is immune gives no status, so Update never ticks it.
		if(this._poisonTickTime <= 0 && this._poisonTickCount > 0)
		{
			TakeDamage(this._poisonDamage, 0, 0, false, false, true, false, true,
				AudioManager.instance.poisonDeathClip, AudioManager.instance.poisonDeathClip);

			// Tick down
			this._poisonTickCount--;
			this._poisonTickTime = Damage_Over_Time_Tick_Rate;

			// Remove poison
			if(this._poisonTickCount <= 0)
			{
				RemoveStatusEffect(StatusEffect.Poison);
			}
		}
	}

	public void ApplyBurning(float burningTotalDamage, float durationSeconds)
	{
		AddStatusEffect(StatusEffect.Burning);

		// Set damage
		var numParts = Mathf.RoundToInt(durationSeconds / Damage_Over_Time_Tick_Rate);
		var damage = burningTotalDamage / numParts;
		if(damage > this._burningDamage)
		{
			this._burningDamage = damage;
		}

		// Set time
		if(numParts > this._burningTickCount)
		{
			this._burningTickCount = Mathf.RoundToInt(durationSeconds / Damage_Over_Time_Tick_Rate);
			this._burningTickTime = 0;
		}
	}
	private void UpdateBurning()
	{
		this._burningTickTime -= Time.deltaTime;
		if(this._burningTickTime <= 0 && this._burningTickCount > 0)
		{
			TakeDamage(this._burningDamage, 0, 0, false, false, true, false, true,
				AudioManager.instance.GetRandomEnemyHitClip(), AudioManager.instance.genericEnemyCritClip);

			// Tick down
			this._burningTickCount--;
			this._burningTickTime = Damage_Over_Time_Tick_Rate;

			// Remove burning
			if(this._burningTickCount <= 0)
			{
				RemoveStatusEffect(StatusEffect.Burning);
			}
		}
	}

	public void ApplyFreeze(float duration)
    {
		StartCoroutine(ApplyStatusEffectRoutine(StatusEffect.Freeze, duration));
    }

	public void ApplySuck()
	{
		if(IsImmuneToEffect(StatusEffect.Suck))
		{
			return;
		}
		TriggerAnimation(AnimationTrigger.Hurt);
		ChangeLogicState(LogicState.Idle);

		CustomPrepareForSuck();

		StartCoroutine(ApplySuckRoutine());
	}

	protected virtual void CustomPrepareForSuck()
    {
		// To be used by subclasses
    }

	private IEnumerator ApplySuckRoutine()
	{
		if(AddStatusEffect(StatusEffect.Suck))
		{
			var distanceToBeast = Vector2.Distance(this.transform.localPosition, GameManager.instance.activeBeastObject.transform.localPosition);
			// Speed is set so the pull takes about 0.25 seconds from any distance.
			var suckSpeed = distanceToBeast / 0.25f;
			
			var moveTo = this.gameObject.GetPointAtDistanceFromBeast(2f, this.laneOffset);
			// The loop ends only on an exact position match, and nothing else limits its time.
			while((Vector2) this.transform.localPosition != moveTo)
			{
				this.gameObject.MoveTowardsPosition(moveTo, Vector2.zero, suckSpeed);
				yield return null;
			}

			// Wait a bit
			yield return new WaitForSeconds(0.75f);
			RemoveStatusEffect(StatusEffect.Suck);
		}
	}

	public void ApplyLightweight(float duration)
    {
		StartCoroutine(ApplyStatusEffectRoutine(StatusEffect.Lightweight, duration));
    }

	public void ApplyHeavy(float duration)
    {
		StartCoroutine(ApplyStatusEffectRoutine(StatusEffect.Heavy, duration));
	}

	private IEnumerator ApplyStatusEffectRoutine(StatusEffect effect, float duration)
    {
		if(AddStatusEffect(effect))
		{
			// A duration of -1 keeps the effect until it is removed elsewhere.
			if(duration == -1)
            {
				yield break;
            }

			// Wait
			yield return new WaitForSeconds(duration);

			// Remove
			RemoveStatusEffect(effect);
		}
    }
	#endregion


	#region Status Effects - Check / Add / Remove
	public bool IsImmuneToEffect(StatusEffect effect)
	{
		return this._statusImmunities.Contains(StatusEffect.All) ||
			   this._statusImmunities.Contains(effect);
	}

	public bool HasStatusEffect(StatusEffect effect)
	{
		return this._currentStatusEffects.Contains(effect);
	}

	// Adds status effect, calculates stats related to it
	public bool AddStatusEffect(StatusEffect effect)
	{
		// Adding fails for duplicates, immunities and None. Callers use the false result to skip
		// timed removal.
		if(HasStatusEffect(effect) || IsImmuneToEffect(effect) || effect == StatusEffect.None)
		{
			return false;
		}

		// Add
		this._currentStatusEffects.Add(effect);

		switch(effect)
		{
			// Freeze
			case StatusEffect.Freeze:
				ChangeLogicState(LogicState.Idle);
				TriggerAnimation(AnimationTrigger.Hurt);

				this._freezeGizmo = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.FrozenIce);
				MapManager.instance.ParentObjectToLoader(this._freezeGizmo, MapManager.MapLoader.High, 
					this.transform.localPosition, this.transform.localRotation);

				// Remove poison!
				RemoveStatusEffect(StatusEffect.Poison);
				break;
			case StatusEffect.Fast:
				this._moveFastPercent = 1/2f;
				break;
		}

		// The status bar script must exist here. It is created in OnEnable before InitStats, so
		// subclasses can add effects there.
		this._statusEffectBarScript.DrawIcons();

		return true;
	}

	// Removes status effect, un-does stats related to it
	public bool RemoveStatusEffect(StatusEffect effect)
	{
		if(HasStatusEffect(effect) == false || effect == StatusEffect.None)
		{
			return false;
		}

		// Remove
		this._currentStatusEffects.Remove(effect);

		switch(effect)
		{
			// Freeze
			case StatusEffect.Freeze:
				// Unfreezing always resumes moving, whatever the state was before the freeze.
				ChangeLogicState(LogicState.Moving);
				TriggerAnimation(AnimationTrigger.Move);

				ObjectPool.Recycle(this._freezeGizmo);

				break;
			// Slow
			case StatusEffect.Slow:
				this._moveSlowPercent = 0;
				break;
			// Poison
			case StatusEffect.Poison:
				this._poisonTickCount = 0;
				this._poisonDamage = 0;
				this._poisonTickTime = 0;
				break;
			// Burning
			case StatusEffect.Burning:
				this._burningDamage = 0;
				this._burningTickCount = 0;
				this._burningTickTime = 0;
				break;
			// Fast
			case StatusEffect.Fast:
				this._moveFastPercent = 0;
				break;
		}

		if(this._statusEffectBarScript != null)
			this._statusEffectBarScript.DrawIcons();

		return true;
	}
	#endregion
}
