using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle map around the beast: one loader object per draw layer, the spawners the enemies
/// come from, the walls of the visible map, and the shakes of the map. Every loader sits at the
/// map's origin, so all of them share the map's local plane, with the beast at its centre.
/// </summary>
public class MapManager : MonoBehaviour
{
    #region Enums

    public enum MapId
    {
        BeastBin,
        Dorms,
        Foundry,
        Garden,
        Hive,
        Crates,
        Reactor,
        Command,
        Roof
    }

    /// <summary>
    /// Draw layers of the map, from the lowest to the highest. The preview layers hold the
    /// mutation previews of the wave-over screen.
    /// </summary>
    public enum MapLoader
    {
        Lowest,
        Low,
        LowPreview,
        Unit,
        Gizmo,
        Weapon,
        High,
        HighPreview
    }

    /// <summary>
    /// Central is the beast's own spot. The four lanes lie on the diagonals the beast turns to
    /// (Beast.ChangeDirection); Top is straight up.
    /// </summary>
    public enum Spawner
    {
        Central,
        Top,
        UpperLeft,
        UpperRight,
        LowerLeft,
        LowerRight
    }

    /// <summary>
    /// None means no wall; the four walls run clockwise from Top, as 1 to 4.
    /// </summary>
    public enum Wall
    {
        None,
        Top,
        Right,
        Bottom,
        Left
    }

    #endregion Enums

    #region Constants

    /// <summary>
    /// A lane spawner sits 7 units out on both axes, about 9.9 units from the beast: off the sides
    /// of the visible map and far outside any enemy's attack range (about 3 units).
    /// </summary>
    private const float Lane_Spawn_Offset = 7f;

    /// <summary>
    /// The top spawner sits just above the visible map (half its height is 9.6 units).
    /// </summary>
    private const float Top_Spawn_Distance = 10f;

    /// <summary>
    /// Extended positions, where the beast walks out and in, are half as far out again.
    /// </summary>
    private const float Extended_Spawn_Multiplier = 1.5f;

    /// <summary>
    /// Lane offsets are sideways (along x), up to this far either way.
    /// </summary>
    private const float Max_Lane_Offset = 0.5f;

    /// <summary>
    /// The camera shows 100 pixels per unit of the map.
    /// </summary>
    private const float Pixels_Per_Unit = 100f;

    private const float Default_Shake_Strength = 0.5f;
    private const float Default_Shake_Duration = 0.3f;
    private const float Damage_Shake_Strength = 0.3f;
    private const float Damage_Shake_Duration = 0.15f;

    #endregion Constants

    #region Public Variables

    public GameObject loaderWeapon;
    public GameObject loaderHealthBar;
    public GameObject loaderStatusEffectBar;

    #endregion Public Variables

    #region Private Variables

    static MapManager _instance;
    public static MapManager instance { get { return _instance; } }

    // Serialized fields that the scene sets.
#pragma warning disable 0649
    [SerializeField] GameObject _loaderLowest;
    [SerializeField] GameObject _loaderLow;
    [SerializeField] GameObject _loaderLowPreview;
    [SerializeField] GameObject _loaderUnit;
    [SerializeField] GameObject _loaderGizmo;
    [SerializeField] GameObject _loaderHigh;
    [SerializeField] GameObject _loaderHighPreview;
#pragma warning restore 0649

    private Dictionary<MapLoader, GameObject> _loaders;
    private readonly List<Spawner> _laneSpawners = new List<Spawner> { Spawner.UpperLeft, Spawner.UpperRight, Spawner.LowerRight, Spawner.LowerLeft };
    private Vector3 _restLocalPosition;
    private MapId _currentMapId;

    #endregion Private Variables

    #region Unity Functions

    void Awake()
    {
        _instance = this;

        _loaders = new Dictionary<MapLoader, GameObject>
        {
            { MapLoader.Lowest, _loaderLowest },
            { MapLoader.Low, _loaderLow },
            { MapLoader.LowPreview, _loaderLowPreview },
            { MapLoader.Unit, _loaderUnit },
            { MapLoader.Gizmo, _loaderGizmo },
            { MapLoader.Weapon, loaderWeapon },
            { MapLoader.High, _loaderHigh },
            { MapLoader.HighPreview, _loaderHighPreview }
        };
        _restLocalPosition = transform.localPosition;
    }

    #endregion Unity Functions

    #region Get / Set Functions

    /// <summary>
    /// The beast stands on the central spawner for the whole of every wave.
    /// </summary>
    public Vector3 beastLocalPosition
    {
        get { return GetSpawnLocalPosition(Spawner.Central); }
    }

    public float visibleMapWidth
    {
        get { return Screen.width / Pixels_Per_Unit; }
    }

    public float visibleMapHeight
    {
        get { return Screen.height / Pixels_Per_Unit; }
    }

    public GameObject GetLoaderByMapLayer(MapLoader mapLoader)
    {
        return _loaders[mapLoader];
    }

    public Vector3 GetSpawnLocalPosition(Spawner spawner)
    {
        switch (spawner)
        {
            case Spawner.Top:
                return new Vector3(0f, Top_Spawn_Distance, 0f);
            case Spawner.UpperLeft:
                return new Vector3(-Lane_Spawn_Offset, Lane_Spawn_Offset, 0f);
            case Spawner.UpperRight:
                return new Vector3(Lane_Spawn_Offset, Lane_Spawn_Offset, 0f);
            case Spawner.LowerLeft:
                return new Vector3(-Lane_Spawn_Offset, -Lane_Spawn_Offset, 0f);
            case Spawner.LowerRight:
                return new Vector3(Lane_Spawn_Offset, -Lane_Spawn_Offset, 0f);
            default:
                return Vector3.zero;
        }
    }

    /// <summary>
    /// The spawner's position pushed further out, off the visible map (the beast's walk-out and
    /// walk-in corners).
    /// </summary>
    public Vector3 GetExtendedSpawnLocalPosition(Spawner spawner)
    {
        return GetSpawnLocalPosition(spawner) * Extended_Spawn_Multiplier;
    }

    /// <summary>
    /// A random sideways (x) offset, the same for every lane; an enemy walking back to its spawner
    /// ends at the spawner plus its offset (EnemyHealth).
    /// </summary>
    public Vector2 GetRandomLaneOffset(Spawner spawner)
    {
        return new Vector2(EpicRandom.Range(-Max_Lane_Offset, Max_Lane_Offset), 0f);
    }

    public Spawner GetRandomLaneSpawner()
    {
        return _laneSpawners.GetRandomElementOfList();
    }

    /// <summary>
    /// A random lane other than the given spawner.
    /// </summary>
    public Spawner GetRandomDifferentSpawner(Spawner spawner)
    {
        return _laneSpawners.GetRandomElementOfList(new List<Spawner> { spawner });
    }

    /// <summary>
    /// The next lane clockwise. Top and Central are on no lane, so they give the first lane,
    /// UpperLeft.
    /// </summary>
    public Spawner GetNextLaneSpawner(Spawner spawner)
    {
        return _laneSpawners[(_laneSpawners.IndexOf(spawner) + 1) % _laneSpawners.Count];
    }

    /// <summary>
    /// The middle of a wall of the visible map: the caller picks the point along it.
    /// </summary>
    public Vector2 GetWallBoundary(Wall wall)
    {
        switch (wall)
        {
            case Wall.Top:
                return new Vector2(0f, visibleMapHeight / 2f);
            case Wall.Right:
                return new Vector2(visibleMapWidth / 2f, 0f);
            case Wall.Bottom:
                return new Vector2(0f, -visibleMapHeight / 2f);
            case Wall.Left:
                return new Vector2(-visibleMapWidth / 2f, 0f);
            default:
                return Vector2.zero;
        }
    }

    /// <summary>
    /// The next wall clockwise; None gives Top.
    /// </summary>
    public Wall GetNextWall(Wall wall)
    {
        return (Wall)((int)wall % 4 + 1);
    }

    #endregion Get / Set Functions

    #region Public Functions

    /// <summary>
    /// Records the map the current area takes place on. The map's art is a blank.
    /// </summary>
    public void LoadMap(MapId mapId)
    {
        _currentMapId = mapId;
    }

    /// <summary>
    /// Puts the object under the layer's loader at the given local position and rotation.
    /// </summary>
    /// <param name="resetScale">Sets the object's local scale back to one.</param>
    /// <param name="flattenZ">Puts the object on the map's plane (local z of 0) instead of the given depth.</param>
    public void ParentObjectToLoader(GameObject obj, MapLoader mapLoader, Vector3 localPosition, Quaternion localRotation, bool resetScale = false, bool flattenZ = false)
    {
        obj.transform.SetParent(GetLoaderByMapLayer(mapLoader).transform, false);
        obj.transform.localPosition = flattenZ ? new Vector3(localPosition.x, localPosition.y, 0f) : localPosition;
        obj.transform.localRotation = localRotation;
        if (resetScale)
        {
            obj.transform.localScale = Vector3.one;
        }
    }

    public void ParentObjectToLoaderAtBeast(GameObject obj, MapLoader mapLoader)
    {
        ParentObjectToLoader(obj, mapLoader, beastLocalPosition, Quaternion.identity, true);
    }

    /// <summary>
    /// Returns every mutation preview to its pool.
    /// </summary>
    public void RecyclePreviewLoaders()
    {
        RecycleChildren(_loaderLowPreview);
        RecycleChildren(_loaderHighPreview);
    }

    /// <summary>
    /// Puts the enemy in the unit layer at the spawner, at its own depth (Enemy.startZOrder),
    /// facing the beast. With a lane offset, unless the enemy ignores offsets, it walks a line
    /// beside the lane's centre.
    /// </summary>
    public void PlaceEnemyAtSpawner(GameObject enemy, Spawner spawner, bool useLaneOffset = true)
    {
        Enemy enemyClass = enemy.GetComponent<Enemy>();
        enemyClass.spawner = spawner;
        enemyClass.laneOffset = useLaneOffset && !enemyClass.doesIgnoreOffset ? GetRandomLaneOffset(spawner) : Vector2.zero;

        Vector3 spawnPosition = GetSpawnLocalPosition(spawner);
        Vector3 enemyPosition = new Vector3(spawnPosition.x + enemyClass.laneOffset.x, spawnPosition.y + enemyClass.laneOffset.y, enemyClass.startZOrder);
        ParentObjectToLoader(enemy, MapLoader.Unit, enemyPosition, Quaternion.identity);
        enemy.FaceBeast(enemyClass.laneOffset);
    }

    public void PlaceEnemyAtRandomSpawner(GameObject enemy)
    {
        PlaceEnemyAtSpawner(enemy, GetRandomLaneSpawner());
    }

    public void PlaceEnemyAtDifferentRandomSpawner(GameObject enemy)
    {
        PlaceEnemyAtSpawner(enemy, GetRandomDifferentSpawner(enemy.GetComponent<Enemy>().spawner));
    }

    public void Shake()
    {
        Shake(Default_Shake_Strength, Default_Shake_Duration, 0f);
    }

    /// <summary>
    /// Shakes the map by up to strength units, easing off over duration seconds, after delay
    /// seconds (powers shake when their blow lands).
    /// </summary>
    public void Shake(float strength, float duration, float delay)
    {
        StartCoroutine(ShakeRoutine(strength, duration, delay));
    }

    /// <summary>
    /// A short, sharp shake of the map when the beast is hurt.
    /// </summary>
    public void ShowDamage()
    {
        Shake(Damage_Shake_Strength, Damage_Shake_Duration, 0f);
    }

    #endregion Public Functions

    #region Private Functions

    private void RecycleChildren(GameObject loader)
    {
        for (int i = loader.transform.childCount - 1; i >= 0; i--)
        {
            ObjectPool.Recycle(loader.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Shakes run side by side; each puts the map back at rest when it ends, and one still running
    /// moves it again on its next frame.
    /// </summary>
    private IEnumerator ShakeRoutine(float strength, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);

        for (float timeLeft = duration; timeLeft > 0f; timeLeft -= Time.deltaTime)
        {
            float range = strength * timeLeft / duration;
            transform.localPosition = _restLocalPosition + new Vector3(EpicRandom.Range(-range, range), EpicRandom.Range(-range, range), 0f);
            yield return null;
        }

        transform.localPosition = _restLocalPosition;
    }

    #endregion Private Functions
}
