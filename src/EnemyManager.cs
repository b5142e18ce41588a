/*
 * Loads enemy prefabs from Resources on first request and caches them by type, spawns them through
 * ObjectPool, and sizes pools ahead of time together with the weapon, particle and child-enemy
 * pools each type needs. Awake sets the static instance, subscribes to the end-game cleanup event,
 * builds the list of spawnable types and seeds the boss spawn pool from the easy list. Pooling the
 * final boss calls InitBossPool, which picks the boss's spawn pool from the current difficulty and
 * pools each chosen type. CleanUp empties the pools and destroys tagged enemies, keeping a few
 * types between waves unless the game is over. It then clears the cache, so later requests load
 * from Resources again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnemyManager : MonoBehaviour {

    #region Assign in Inspector
    /// <summary>
    /// Health bar prefabs returned by GetEnemyHealthBar; CleanUp destroys the pooled instances of
    /// each one.
    /// </summary>
    public GameObject healthBarSmall;
    public GameObject healthBarMedium;
    public GameObject healthBarLarge;
    public GameObject healthBarBoss;
    #endregion Assign in Inspector
    
    #region Enums

    /// <summary>
    /// Member names become part of the Resources path in GetEnemyPrefab, so renaming a member also
    /// requires renaming its prefab.
    /// </summary>
    public enum EnemyType {
        TutorialUL,
        TutorialUR,
        TutorialLL,
        TutorialLR,

        Scientist,

        Guard,
        Stutter,
        Heavy,

        DropIn,
        Monkakazi,
        Phase,
        Manta,

        Teleport,
        Bomb,
        Lance,
        Projectile,

        Spawn,
        MiniSpawn,

        Health,
        Pinata,

        DropInProjectile,
        Chopper,
        Reanimator,
        FinalBoss,
        TutorialDestroyed,
        Hatchling,

        RobotFist,
        Bomber,
        BomberWeapon,

        MissileShuttle,
        Decoy,
    }

    /// <summary>
    /// None has no prefab; GetEnemyHealthBar returns null for it.
    /// </summary>
    public enum HealthBarType {
        None = 0,
        Small,
        Medium,
        Large,
        Boss,
    }

    #endregion Enums

    #region Public Variables

    /// <summary>
    /// Filled in Awake from IsEnemySpawnable; InitBossPool draws its random extra boss spawn types
    /// from this list.
    /// </summary>
    [HideInInspector]
    public List<EnemyType> spawnableEnemies;

    #endregion Public Variables

    #region Private Variables

    /// <summary>
    /// Cache keyed by type. A failed load is stored as null, and later calls return that cached
    /// null without loading again.
    /// </summary>
    private Dictionary<EnemyType, GameObject> _loadedEnemies;
    private List<EnemyType> _bossSpawnPool;

    /// <summary>
    /// Template for the boss spawn pool. Normal difficulty uses exactly these three types, and the
    /// other difficulties start from them.
    /// </summary>
    private readonly List<EnemyType> Boss_Spawn_Pool_Easy = new List<EnemyType> {
        EnemyType.Heavy,
        EnemyType.Stutter,
        EnemyType.Monkakazi,        
    };

    #endregion Private Variables

    #region Unity Functions

    private void Awake() {
        _instance = this;

        GameManager.onEndGameCleanup += HandleEvent_GameManager_EndGameCleanup;

        _loadedEnemies = new Dictionary<EnemyType, GameObject>();
        spawnableEnemies = GetSpawnableEnemies();
        // A copy is taken so that adding to _bossSpawnPool never alters the readonly template.
        _bossSpawnPool = new List<EnemyType>(Boss_Spawn_Pool_Easy);
    }

    #endregion Unity Functions

    #region Get / Set Functions

    /// <summary>
    /// Any value without a case, such as None, falls through and returns null.
    /// </summary>
    public GameObject GetEnemyHealthBar(HealthBarType healthBarType) {
        switch (healthBarType) {
            case HealthBarType.Small:
                return healthBarSmall;
            case HealthBarType.Medium:
                return healthBarMedium;
            case HealthBarType.Large:
                return healthBarLarge;
            case HealthBarType.Boss:
                return healthBarBoss;
        }
        return null;
    }

    public GameObject GetEnemyPrefab(EnemyType enemyType) {
        GameObject enemyPrefab;
        // Example: the first request for Heavy loads "Enemies/EnemyHeavy", and later requests are
        // served from the dictionary.
        if (_loadedEnemies.TryGetValue(enemyType, out enemyPrefab)) {
            return enemyPrefab;
        }

        enemyPrefab = Resources.Load<GameObject>("Enemies/Enemy" + enemyType);
        _loadedEnemies[enemyType] = enemyPrefab;
        return enemyPrefab;
    }

    List<EnemyType> GetSpawnableEnemies() {
        // Every enum value is run through the filter, so a new member is spawnable by default
        // unless it is added to the excluded cases below.
        return EpicUtils.GetEnumValues<EnemyType>().Where(IsEnemySpawnable).ToList();
    }

    /// <summary>
    /// Twelve types return false: tutorial, boss, pickup and child or weapon types.
    /// </summary>
    public bool IsEnemySpawnable(EnemyType enemyType) {
        switch (enemyType) {
            case EnemyType.TutorialLL:
            case EnemyType.TutorialLR:
            case EnemyType.TutorialUL:
            case EnemyType.TutorialUR:
            case EnemyType.TutorialDestroyed:
            case EnemyType.FinalBoss:
            case EnemyType.Scientist:
            case EnemyType.Health:
            case EnemyType.Pinata:
            case EnemyType.MiniSpawn:
            case EnemyType.Bomb:
            case EnemyType.BomberWeapon:
                return false;
            default:
                return true;
        }
    }

    /// <summary>
    /// Every type not listed returns -1 instead of a count.
    /// </summary>
    public int GetMaxSpawnsByType(EnemyType enemyType) {
        switch (enemyType) {
            case EnemyType.Projectile:
                return 2;
            case EnemyType.DropInProjectile:
                return 2;
            case EnemyType.Spawn:
                return 4;
            case EnemyType.Manta:
                return 3;
            case EnemyType.MissileShuttle:
                return 1;
            case EnemyType.Bomber:
                return 2;
            case EnemyType.Decoy:
                return 1;
            case EnemyType.RobotFist:
                return 1;
        }

        return -1;
    }

    /// <summary>
    /// Only Health, Bomb and Pinata survive a CleanUp that is not a game over.
    /// </summary>
    public bool IsEnemyKeptOnWaveOver(EnemyType enemyType) {
        switch (enemyType) {
            case EnemyType.Health:
            case EnemyType.Bomb:
            case EnemyType.Pinata:
                return true;
        }

        return false;
    }

    public List<EnemyType> GetBossSpawnPool() {
        // Returns the live list, not a copy, so callers see each rebuild that InitBossPool makes.
        return _bossSpawnPool;
    }

    #endregion Get / Set Functions

    #region Public Functions

    public GameObject CreateEnemy(EnemyType enemyType) {
        GameObject enemyPrefab = GetEnemyPrefab(enemyType);
        if (enemyPrefab != null) {
            GameObject newObject = ObjectPool.Spawn(enemyPrefab);

            // CleanUp finds stray enemies by this tag, so an untagged prefab is given the tag
            // here.
            if (newObject.tag != Constants.ObjectTag.Enemy.ToString()) {
                Debug.LogWarning("Enemy was not tagged - Autotagging! " + newObject.name);
                newObject.tag = Constants.ObjectTag.Enemy.ToString();
            }

            // Scale and local position are reset because a pooled instance may carry values from
            // its previous use.
            newObject.transform.localScale = Vector3.one;
            newObject.transform.localPosition = Vector3.zero;
            return newObject;
        }
        return null;
    }

    /// <summary>
    /// Pools of dependent objects are built recursively. For example, poolSize 3 for Spawn also
    /// pools 12 MiniSpawn, while Bomber always pools 2 BomberWeapon whatever its own size.
    /// </summary>
    public void CreateEnemyPool(EnemyType enemyType, int poolSize) {
        GameObject enemyPrefab = GetEnemyPrefab(enemyType);
        // The prefab must exist and carry an Enemy component, because both are used without
        // checks.
        Enemy enemyClass = enemyPrefab.GetComponent<Enemy>();

        ObjectPool.SetPoolSize(enemyPrefab, poolSize);
        WeaponManager.instance.CreateEnemyWeaponPool(enemyClass.weaponType, poolSize);
        ParticleManager.instance.CreateParticlePool(enemyClass.hitParticleType, poolSize);
        ParticleManager.instance.CreateParticlePool(enemyClass.deathParticleType, poolSize);

        switch (enemyType) {
            case EnemyType.Spawn:
                CreateEnemyPool(EnemyType.MiniSpawn, poolSize * 4);
                break;
            case EnemyType.Bomber:
                CreateEnemyPool(EnemyType.BomberWeapon, 2);
                break;
            case EnemyType.Decoy:
                WeaponManager.instance.CreateEnemyWeaponPool(WeaponManager.EnemyWeaponType.Decoy, poolSize);
                break;
            case EnemyType.FinalBoss:
                InitBossPool(enemyPrefab);
                break;
            case EnemyType.MissileShuttle:
                // MissileShuttle asks for a second weapon pool of three times poolSize, after the
                // poolSize request above.
                WeaponManager.instance.CreateEnemyWeaponPool(enemyClass.weaponType, poolSize * 3);
                break;
        }

        // Spawning one instance and recycling it at once leaves that instance in the pool instead
        // of in the scene.
        GameObject newObject = ObjectPool.Spawn(enemyPrefab);
        ObjectPool.Recycle(newObject);
    }

    /// <summary>
    /// Reached only through the FinalBoss case of CreateEnemyPool. It reads GameManager's
    /// difficulty, so the difficulty must be set before the boss is pooled.
    /// </summary>
    void InitBossPool(GameObject bossPrefab) {
        EnemyFinalBoss bossClass = bossPrefab.GetComponent<EnemyFinalBoss>();

        WeaponManager.instance.CreateEnemyWeaponPool(bossClass.trackingMissileType, 3);
        WeaponManager.instance.CreateEnemyWeaponPool(bossClass.reflectMissileType, 2);
        WeaponManager.instance.CreateEnemyWeaponPool(bossClass.straightMissileType, 3);
        CreateEnemyPool(EnemyType.Chopper, 4);
        CreateEnemyPool(EnemyType.Bomb, 4);

        if (GameManager.instance.currentDifficulty == Constants.Difficulty.Insane) {
            WeaponManager.instance.CreateEnemyWeaponPool(WeaponManager.EnemyWeaponType.FinalBossDecoy, 3);
        }

        if (GameManager.instance.currentDifficulty == Constants.Difficulty.Normal) {
            // Normal uses the three easy types.
            _bossSpawnPool = new List<EnemyType>(Boss_Spawn_Pool_Easy);
        }
        else {
            // The pool starts again from the easy types and is filled with random distinct
            // spawnable types until it reaches 4, or 5 on Insane. The loop never ends if there are
            // fewer distinct spawnable types than that.
            _bossSpawnPool = new List<EnemyType>(Boss_Spawn_Pool_Easy);
            // Example: on a difficulty other than Normal or Insane, the target is 4, so exactly
            // one random distinct type is added to the three easy ones.
            int poolSize = GameManager.instance.currentDifficulty == Constants.Difficulty.Insane ? 5 : 4;
            while (_bossSpawnPool.Count < poolSize) {
                EnemyType enemyType = EpicRandom.GetRandomElementOfList<EnemyType>(spawnableEnemies);
                if (!_bossSpawnPool.Contains(enemyType)) {
                    _bossSpawnPool.Add(enemyType);
                }
            }
        }

        // Each type gets a pool of size 1, and CreateEnemyPool may add its sub-pools as well, such
        // as 4 MiniSpawn for Spawn.
        for (int i = 0; i < _bossSpawnPool.Count; i++) {
            CreateEnemyPool(_bossSpawnPool[i], 1);
        }
    }

    /// <summary>
    /// When isGameOver is false, the types kept on wave over stay in their pools and in the scene.
    /// </summary>
    public void CleanUp(bool isGameOver) {
        foreach (GameObject enemy in _loadedEnemies.Values) {
            // The cached prefab's Enemy component identifies the type of each pool.
            if (!IsEnemyKeptOnWaveOver(enemy.GetComponent<Enemy>().enemyType) || isGameOver) {
                ObjectPool.DestroyAll(enemy);
            }
        }

        foreach (HealthBarType healthBarType in EpicUtils.GetEnumValues<HealthBarType>()) {
            ObjectPool.DestroyAll(GetEnemyHealthBar(healthBarType));
        }

        // Tagged objects outside the pools, such as tutorial enemies, are destroyed directly; the
        // kept types stay between waves.
        GameObject[] taggedEnemyObjects = GameObject.FindGameObjectsWithTag(Constants.ObjectTag.Enemy.ToString());
        foreach (GameObject enemyObject in taggedEnemyObjects) {
            Enemy enemy = enemyObject.GetComponent<Enemy>();
            if (isGameOver || enemy == null || !IsEnemyKeptOnWaveOver(enemy.enemyType)) {
                Destroy(enemyObject);
            }
        }

        // Clearing the cache means the next GetEnemyPrefab call loads from Resources again.
        _loadedEnemies.Clear();
    }

    #endregion Public Functions

    #region Event Handling

    /// <summary>
    /// End-game cleanup always counts as game over, so even the kept types are destroyed.
    /// </summary>
    void HandleEvent_GameManager_EndGameCleanup() {
        CleanUp(true);
    }

    #endregion Event Handling

    #region Instance

    /// <summary>
    /// Set in Awake and null before that runs.
    /// </summary>
    public static EnemyManager instance {
        get { return _instance; }
    }

    private static EnemyManager _instance;

    #endregion Instance
}
