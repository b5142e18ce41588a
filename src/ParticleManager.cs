/*
 * Loads particle prefabs from Resources when first asked for, caches them by type, and spawns
 * pooled copies under a map-layer parent with the requested position, rotation, sorting and play
 * state. The public CreateParticle overloads each fill in defaults and pass on, ending in the
 * overload that takes a parent GameObject, which does the spawning. Awake must run before any
 * other call, because it creates the cache. The end-game cleanup event destroys pooled instances
 * and empties the cache, so later requests load from Resources again.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
    /// <summary>
    /// The numbers leave gaps, but prefabs are found by enum name, not by value.
    /// </summary>
    public enum ParticleType
    {
        None = 0,
        BigEnemySplode = 1,
        Hearts = 2,
        EnergyHit = 3,
        IceTrail = 4,
        EnemyExplosion = 5,
        SpeedLines = 6,
        BloodDeath = 9,
        FireBurstDirection = 10,
        Sparkle = 12,
        SparkleOut = 14,
        DebrisExplode = 17,
        MiscSparks = 19,
        MiscSparks2 = 20,
        BombExplode = 21,
        DebrisExplodeFull = 22,
        OrbiterMaster = 23,
        BombExplodeLarge = 24,
        IceExplosion = 25,
        LowHpBuff = 26,
        KnockbackExplosion = 27,
        PowerReady = 28,
        CritUp = 29,
        DamageUp = 30,
        TreasureExplosion = 31
    };

    /// <summary>
    /// Also caches a null result when no prefab exists, so a failed Resources lookup is not
    /// repeated for that type.
    /// </summary>
    Dictionary<ParticleType, GameObject> _loadedParticles;

    static ParticleManager _instance;
    public static ParticleManager instance {  get { return _instance; } }

    void Awake()
    {
        // Whichever instance runs Awake last becomes the shared instance.
        _instance = this;
        GameManager.onEndGameCleanup += HandleEvent_GameManager_EndGameCleanup;

        _loadedParticles = new Dictionary<ParticleType, GameObject>();
    }

    public void CreateParticlePool( ParticleType particleType, int poolSize )
    {
        if( particleType == ParticleType.None )
            return;

        ObjectPool.CreateOrAdjustPool( GetParticlePrefab( particleType ), poolSize, true, false );
    }

    /// <summary>
    /// Empties pools before forgetting their prefabs, because after Clear the cache no longer holds
    /// those keys.
    /// </summary>
    public void CleanUp()
    {
        foreach( GameObject particlePrefab in _loadedParticles.Values )
        {
            ObjectPool.DestroyAll( particlePrefab );
        }

        _loadedParticles.Clear();
    }

    public GameObject CreateParticleOnBeast( ParticleType particleType, MapManager.MapLoader mapLoader )
    {
        // Always uses zero rotation, whatever the beast's orientation.
        return CreateParticle( particleType, GameManager.instance.activeBeastObject.transform.localPosition, 0, mapLoader );
    }

    public GameObject CreateParticleOnObject( ParticleType particleType, GameObject targetObject, MapManager.MapLoader mapLoader )
    {
        // Copies only the target's z rotation, which suits a 2D scene.
        return CreateParticle( particleType, targetObject.transform.localPosition, targetObject.transform.localRotation.eulerAngles.z, mapLoader );
    }

    public GameObject CreateParticle( ParticleType particleType, Vector2 localPosition, float zRotation, MapManager.MapLoader mapLoader )
    {
        // Scale is tracked against the MapManager object itself.
        return CreateParticle( particleType, localPosition, zRotation, mapLoader, MapManager.instance.gameObject );
    }

    public GameObject CreateParticle( ParticleType particleType, Vector2 localPosition, float zRotation, MapManager.MapLoader mapLoader, GameObject objectForScale, bool autoPlay = true, string sortingLayerName = "Default", int sortingOrder = 0 )
    {
        // If no loader matches, the next overload gets a null parent and returns null.
        GameObject parentObject = MapManager.instance.GetLoaderByMapLayer( mapLoader );
        return CreateParticle( particleType, localPosition, zRotation, parentObject, objectForScale, autoPlay, sortingLayerName, sortingOrder );
    }

    /// <summary>
    /// Returns null for None, a null parent, a missing prefab, or a spawned object without a
    /// ParticleSystem or ParticleScaler.
    /// </summary>
    public GameObject CreateParticle( ParticleType particleType, Vector2 localPosition, float zRotation, GameObject parentObject, GameObject objectForScale, bool autoPlay = true, string sortingLayerName = "Default", int sortingOrder = 0 )
    {
        if( particleType == ParticleType.None )
            return null;

        if( parentObject == null )
            return null;

        GameObject particlePrefab = GetParticlePrefab( particleType );

        if( particlePrefab == null )
        {
            Debug.Log( "Particle Prefab does not exist: " + particleType );
            return null;
        }

        GameObject particleObject = ObjectPool.Spawn( particlePrefab );
        particleObject.transform.localScale = Vector3.one;

        ParticleSystem particleSystem = particleObject.GetComponent<ParticleSystem>();
        if( particleSystem == null )
        {
            Debug.LogError( "Particle " + particleObject.name + " does not have particle system!" );
            return null;
        }

        ParticleScaler particleScaler = particleObject.GetComponent<ParticleScaler>();
        if( particleScaler == null )
        {
            Debug.LogError( "Particle " + particleObject.name + " must have ParticleScaler" );
            return null;
        }

        // The prefab's ParticleScaler adds its own angle offset, so a caller angle of 90 with an
        // offset of -90 gives a rotation of 0.
        Vector3 totalEulerAngles = new Vector3( 0, 0, zRotation + particleScaler.zRotation );
        Quaternion localRotation = Quaternion.Euler( totalEulerAngles );

        // Passing false keeps local values instead of world values, so the position, scale and
        // rotation set next are all relative to the parent.
        particleObject.transform.SetParent( parentObject.transform, false );
        particleObject.transform.localPosition = new Vector3( localPosition.x, localPosition.y, 0 );
        particleObject.transform.localScale = Vector3.one;
        particleObject.transform.localRotation = localRotation;

        Renderer renderer = particleSystem.GetComponent<Renderer>();
        if( renderer != null )
        {
            renderer.sortingLayerName = sortingLayerName;
            renderer.sortingOrder = sortingOrder;
        }

        // Update is called at once so the tracked scale applies before the system plays, not one
        // frame later.
        particleScaler.SetObjectToTrackScale( objectForScale );
        particleScaler.Update();

        // Play(true) also starts child systems, while Stop leaves a reused pooled instance halted
        // until the caller plays it.
        if( autoPlay )
            particleSystem.Play( true );
        else
            particleSystem.Stop();

        return particleObject;
    }

    public GameObject GetParticlePrefab( ParticleType particleType )
    {
        if( _loadedParticles.ContainsKey( particleType ) )
            return _loadedParticles[ particleType ];
        
        // The enum name is appended to the path, so IceTrail loads "Particles/ParticleIceTrail".
        GameObject particlePrefab = Resources.Load<GameObject>( "Particles/Particle" + particleType );
        _loadedParticles[ particleType ] = particlePrefab;

        return particlePrefab;
    }

    void HandleEvent_GameManager_EndGameCleanup()
    {
        CleanUp();
    }
}
