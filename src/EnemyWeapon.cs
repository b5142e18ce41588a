using UnityEngine;

/// <summary>
/// An enemy's shot (prefabs "Weapons/Enemy/WeaponEnemy" + type). It reaches the beast as its kind
/// needs and hurts it only through its enemy's HitBeast. Beast weapons and gizmos that touch it
/// call GetHit, which sends it back at its enemy or destroys it, as its flags say. A reflected
/// shot is the only thing that can hurt the final boss.
/// </summary>
public class EnemyWeapon : MonoBehaviour
{
    #region Constants

    // Same as the spawn invincibility of enemies
    private const float Spawn_Invincibility_Time = 0.25f;

    // A melee blow lands this long after it appears, if the beast is within reach
    private const float Melee_Delay = 0.15f;
    private const float Melee_Reach = 4f;

    private const float Missile_Speed = 6f;
    private const float Tracking_Speed = 8f;
    private const float Min_Orbit_Radius = 3f;

    // A tracking missile turns in at the first lane it crosses after this long, so not at once on
    // the lane it was fired from
    private const float Min_Orbit_Time = 0.25f;

    // Faster than the final boss circles (25), so a reflected missile always catches it
    private const float Reflect_Speed = 30f;
    private const float Reflect_Hit_Distance = 1f;

    #endregion

    #region Enums

    /// <summary>
    /// How the shot reaches the beast. Melee strikes where it appears (a blow carried by its enemy,
    /// like the boss's claw, strikes when the enemy brings it within reach). Missile flies at the
    /// beast. TrackingMissile circles the beast to the next lane, then flies in. Decoy flies at the
    /// beast like a missile but does no harm.
    /// </summary>
    private enum Kind
    {
        Melee,
        Missile,
        TrackingMissile,
        Decoy
    }

    #endregion

    #region Inspector Fields

    public ParticleManager.ParticleType creationParticleType;
    public ParticleManager.ParticleType missParticleType;
    public ParticleManager.ParticleType destroyedParticleType;

    public bool destroyOnWeaponCollide;
    public bool reflectOnWeaponCollide;

    /// <summary>
    /// Keeps the pool between waves (WeaponManager.CleanUpEnemyWeapons).
    /// </summary>
    public bool isKeptOnWaveOver;

    // Set by the prefab
#pragma warning disable 0649
    [SerializeField] private Kind _kind;
#pragma warning restore 0649

    #endregion

    #region Fields

    private Enemy _enemy;
    private float _invincibleTime;
    private float _timeSinceSpawn;
    private bool _hasStruck;
    private bool _isClosingIn;
    private bool _isReflected;
    private float _reflectedDamage;
    private float _reflectedCritChance;

    #endregion

    #region Properties

    /// <summary>
    /// The way a tracking missile circles the beast.
    /// </summary>
    public bool isCounterClockwise { get; set; }

    /// <summary>
    /// Where the shot is on the map's plane, also when its enemy carries it.
    /// </summary>
    private Vector2 mapPosition
    {
        get { return EpicUtils.ConvertWorldPositionToLocal(transform.position, MapManager.instance.loaderWeapon.transform); }
    }

    #endregion

    #region MonoBehaviour Functions

    /// <summary>
    /// Pooled shots are reused, so every spawn starts fresh.
    /// </summary>
    void OnEnable()
    {
        _invincibleTime = 0;
        _timeSinceSpawn = 0;
        _hasStruck = false;
        _isClosingIn = false;
        _isReflected = false;
        isCounterClockwise = false;
    }

    void Update()
    {
        _invincibleTime -= Time.deltaTime;
        _timeSinceSpawn += Time.deltaTime;

        if (_isReflected)
        {
            FlyBackAtEnemy();
            return;
        }

        switch (_kind)
        {
            case Kind.Melee:
                UpdateMelee();
                break;
            case Kind.TrackingMissile:
                if (_isClosingIn)
                {
                    FlyAtBeast();
                }
                else
                {
                    OrbitBeast();
                }
                break;
            default:
                FlyAtBeast();
                break;
        }
    }

    #endregion

    #region Public Functions

    /// <summary>
    /// Remembers the enemy that fired, whose HitBeast does the damage.
    /// </summary>
    public void LinkEnemy(GameObject enemy)
    {
        _enemy = enemy.GetComponent<Enemy>();
    }

    /// <summary>
    /// Runs once the shot is placed.
    /// </summary>
    public void CustomSpawnLogic()
    {
        ParticleManager.instance.CreateParticleOnObject(creationParticleType, gameObject, MapManager.MapLoader.High);
    }

    /// <summary>
    /// Ignores hits for a moment, so a rocket isn't destroyed by the blow that made it.
    /// </summary>
    public void StartSpawnInvincibility()
    {
        _invincibleTime = Spawn_Invincibility_Time;
    }

    /// <summary>
    /// A reflecting shot turns back at its enemy carrying the damage and crit chance of the hit;
    /// a destructible one is destroyed; others shrug it off.
    /// </summary>
    public void GetHit(float damage, float critChance = 0)
    {
        if (_invincibleTime > 0 || _isReflected)
        {
            return;
        }

        if (reflectOnWeaponCollide)
        {
            _isReflected = true;
            _reflectedDamage = damage;
            _reflectedCritChance = critChance;
        }
        else if (destroyOnWeaponCollide)
        {
            Finish(destroyedParticleType);
        }
    }

    #endregion

    #region Kinds

    private void UpdateMelee()
    {
        if (_hasStruck || _timeSinceSpawn < Melee_Delay)
        {
            return;
        }

        bool isInReach = Vector2.Distance(mapPosition, MapManager.instance.beastLocalPosition) <= Melee_Reach;
        if (isInReach)
        {
            _hasStruck = true;
            HitBeast();
        }

        // A blow left on the map is spent; one its enemy carries stays until the enemy recycles it.
        if (transform.parent == MapManager.instance.loaderWeapon.transform)
        {
            Finish(isInReach ? ParticleManager.ParticleType.None : missParticleType);
        }
    }

    private void FlyAtBeast()
    {
        Vector2 beast = MapManager.instance.beastLocalPosition;
        gameObject.MoveTowardsPosition(beast, Vector2.zero, Missile_Speed);
        if ((Vector2)transform.localPosition != beast)
        {
            return;
        }

        if (_kind == Kind.Decoy)
        {
            Finish(missParticleType);
            return;
        }
        HitBeast();
        Finish(destroyedParticleType);
    }

    private void OrbitBeast()
    {
        float radius = Mathf.Max(Min_Orbit_Radius, Vector2.Distance(transform.localPosition, MapManager.instance.beastLocalPosition));
        bool passedLane;
        gameObject.RotateAroundBeast(Tracking_Speed, isCounterClockwise, radius, true, true, out passedLane);
        _isClosingIn = passedLane && _timeSinceSpawn >= Min_Orbit_Time;
    }

    /// <summary>
    /// Chases the enemy that fired. Reaching the final boss opens it to this one hit.
    /// </summary>
    private void FlyBackAtEnemy()
    {
        if (!_enemy.gameObject.activeInHierarchy)
        {
            Finish(missParticleType);
            return;
        }

        Vector2 enemyPosition = EpicUtils.ConvertWorldPositionToLocal(_enemy.transform.position, MapManager.instance.loaderWeapon.transform);
        gameObject.MoveTowardsPosition(enemyPosition, Vector2.zero, Reflect_Speed);
        if (Vector2.Distance(transform.localPosition, enemyPosition) > Reflect_Hit_Distance)
        {
            return;
        }

        EnemyFinalBoss boss = _enemy as EnemyFinalBoss;
        if (boss != null)
        {
            boss.canTemporarilyTakeDamage = true;
        }
        _enemy.TakeDamage(_reflectedDamage, 0, _reflectedCritChance, true, true, true, true, false,
            AudioManager.instance.GetRandomEnemyHitClip(), AudioManager.instance.genericEnemyCritClip);
        if (boss != null)
        {
            boss.canTemporarilyTakeDamage = false;
        }
        Finish(destroyedParticleType);
    }

    #endregion

    #region Helpers

    /// <summary>
    /// The only way the beast takes damage; a dead or missing beast takes none.
    /// </summary>
    private void HitBeast()
    {
        if (GameManager.instance.isActiveBeastAlive)
        {
            _enemy.HitBeast(GameManager.instance.activeBeastClass);
        }
    }

    private void Finish(ParticleManager.ParticleType particleType)
    {
        ParticleManager.instance.CreateParticleOnObject(particleType, gameObject, MapManager.MapLoader.High);
        ObjectPool.Recycle(gameObject);
    }

    #endregion
}
