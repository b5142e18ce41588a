/*
 * Loads beast and enemy weapon prefabs from Resources on first request, caches them by enum, and
 * spawns instances through ObjectPool. The prefab path is built from the enum name, so each enum
 * value needs a prefab whose name matches it. Enemy pools also size the particle pools their
 * weapons use. The cleanup methods destroy pooled instances and empty the caches, and the end-game
 * event runs both.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponManager : MonoBehaviour
{
    public enum BeastWeaponType
    { None, RedSlash, BlueSlash, Fireball, Invisible, BunnyBerserk, YetiInvisible };

    public enum EnemyWeaponType
    { None, Default, Explosion, Fireball, BossClaw, StraightMissile, TrackingMissile, DropInRocket, ShuttleMissile, Decoy, FinalBossDecoy };

    private Dictionary<BeastWeaponType, GameObject> _loadedBeastWeapons;
    private Dictionary<EnemyWeaponType, GameObject> _loadedEnemyWeapons;
    /// <summary>
    /// Set in Awake and not cleared in this class, so the most recent Awake wins.
    /// </summary>
    private static WeaponManager _instance;

    public static WeaponManager instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
        // This subscription lets the end-game event clear both caches without callers having to do
        // it.
        GameManager.onEndGameCleanup += HandleEvent_GameManager_EndGameCleanup;

        _loadedBeastWeapons = new Dictionary<BeastWeaponType, GameObject>();
        _loadedEnemyWeapons = new Dictionary<EnemyWeaponType, GameObject>();
    }

    public void CleanUpBeastWeapons()
    {
        foreach( GameObject weaponPrefab in _loadedBeastWeapons.Values)
        {
            ObjectPool.DestroyAll(weaponPrefab);
        }
        // Clearing the cache means the next request reloads the prefab from Resources.
        _loadedBeastWeapons.Clear();
    }

    public GameObject CreateBeastWeapon(BeastWeaponType weaponType)
    {
        GameObject weaponPrefab = GetBeastWeaponPrefab(weaponType);

        if (weaponPrefab != null)
        {
            GameObject newWeapon = ObjectPool.Spawn(weaponPrefab);
            // Tags are compared as strings; an untagged result is retagged and logged on every
            // spawn, so the warning repeats each time.
            if (newWeapon.tag != Constants.ObjectTag.BeastWeapon.ToString())
            {
                Debug.LogWarning("New Beast Weapon was not tagged - Autotagging! " + newWeapon.name);
                newWeapon.tag = Constants.ObjectTag.BeastWeapon.ToString();
            }

            return newWeapon;
        }
        return null;
    }

    public GameObject GetBeastWeaponPrefab(BeastWeaponType beastWeaponType)
    {
        if (_loadedBeastWeapons.ContainsKey(beastWeaponType))
        {
            return _loadedBeastWeapons[beastWeaponType];
        }
        else
        {
            // For example, RedSlash loads "Weapons/Beast/WeaponBeastRedSlash". Resources.Load
            // returns null for a missing asset, and that null is cached too, so later calls return
            // null without retrying.
            GameObject weaponPrefab = Resources.Load<GameObject>("Weapons/Beast/WeaponBeast" + beastWeaponType);
            _loadedBeastWeapons[beastWeaponType] = weaponPrefab;
            return weaponPrefab;
        }
    }

    public void CreateEnemyWeaponPool(EnemyWeaponType weaponType, int poolSize)
    {
        // None has no prefab, so it is skipped before any load.
        if (weaponType == EnemyWeaponType.None) return;

        GameObject weaponPrefab = GetEnemyWeaponPrefab(weaponType);

        ObjectPool.CreateOrAdjustPool(weaponPrefab, poolSize);

        EnemyWeapon enemyWeapon = weaponPrefab.GetComponent<EnemyWeapon>();
        // Each particle type the weapon uses for a miss, destruction and creation gets a pool of
        // the same size as the weapon pool.
        ParticleManager.instance.CreateParticlePool(enemyWeapon.missParticleType, poolSize);
        ParticleManager.instance.CreateParticlePool(enemyWeapon.destroyedParticleType, poolSize);
        ParticleManager.instance.CreateParticlePool(enemyWeapon.creationParticleType, poolSize);
    }

    public void CleanUpEnemyWeapons(bool isGameOver)
    {
        foreach (GameObject weaponPrefab in _loadedEnemyWeapons.Values)
        {
            // Null entries come from cached failed loads.
            if (weaponPrefab == null) continue;

            // On game over, every loaded weapon's instances are destroyed; between waves, weapons
            // marked isKeptOnWaveOver keep their instances, though their cache entries are still
            // cleared below.
            if (isGameOver || !weaponPrefab.GetComponent<EnemyWeapon>().isKeptOnWaveOver)
            {
                ObjectPool.DestroyAll(weaponPrefab);
            }
        }
        
        _loadedEnemyWeapons.Clear();
    }

    public GameObject CreateEnemyWeapon(EnemyWeaponType weaponType)
    {
        GameObject weaponPrefab = GetEnemyWeaponPrefab(weaponType);
        
        if (weaponPrefab != null)
        {
            GameObject newWeapon = ObjectPool.Spawn(weaponPrefab);
            if (newWeapon.tag != Constants.ObjectTag.EnemyWeapon.ToString())
            {
                Debug.LogWarning("New Enemy Weapon was not tagged - Autotagging! " + newWeapon.name);
                newWeapon.tag = Constants.ObjectTag.EnemyWeapon.ToString();
            }

            return newWeapon;
        }
        return null;
    }
    
    public GameObject GetEnemyWeaponPrefab(EnemyWeaponType enemyWeaponType)
    {
        if (_loadedEnemyWeapons.ContainsKey(enemyWeaponType))
        {
            return _loadedEnemyWeapons[enemyWeaponType];
        }
        else
        {
            GameObject weaponPrefab = Resources.Load<GameObject>("Weapons/Enemy/WeaponEnemy" + enemyWeaponType);
            _loadedEnemyWeapons[enemyWeaponType] = weaponPrefab;
            return weaponPrefab;
        }
    }

    public AudioClip GetEnemyWeaponSound(EnemyWeaponType weaponType)
    {
        // The four missile types share missileClip; Fireball and every other type get no clip.
        switch (weaponType)
        {
            case EnemyWeaponType.StraightMissile:
                return AudioManager.instance.missileClip;
            case EnemyWeaponType.DropInRocket:
                return AudioManager.instance.missileClip;                
            case EnemyWeaponType.TrackingMissile:
                return AudioManager.instance.missileClip;
            case EnemyWeaponType.Fireball:
                return null;
            case EnemyWeaponType.ShuttleMissile:
                return AudioManager.instance.missileClip;
            default:
                return null;
        }
    }

    private void HandleEvent_GameManager_EndGameCleanup()
    {
        CleanUpBeastWeapons();
        // Passing true means even weapons kept between waves are destroyed.
        CleanUpEnemyWeapons(true);
    }
}
