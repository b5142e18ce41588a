using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of GameObjects keyed by prefab. A pooled instance is in use while it is active; Recycle
/// deactivates it for the next Spawn, and a pool grows whenever every instance is in use. A null
/// prefab (a resource that failed to load) has no pool and spawns nothing.
/// </summary>
public static class ObjectPool
{
    #region Fields

    private static Dictionary<GameObject, List<GameObject>> _pools = new Dictionary<GameObject, List<GameObject>>();

    #endregion

    #region Public Functions

    /// <summary>
    /// Activates an inactive instance of the prefab, or a new one if all are in use.
    /// </summary>
    public static GameObject Spawn(GameObject prefab)
    {
        if (prefab == null)
        {
            return null;
        }

        GameObject instance = GetPool(prefab).Find(pooled => !pooled.activeSelf);
        if (instance == null)
        {
            instance = CreateInstance(prefab);
        }
        else
        {
            // A reused instance starts from the prefab's own local place, as a new one does.
            instance.transform.localPosition = prefab.transform.localPosition;
            instance.transform.localRotation = prefab.transform.localRotation;
            instance.transform.localScale = prefab.transform.localScale;
        }
        instance.SetActive(true);
        return instance;
    }

    /// <summary>
    /// Spawns an instance and puts it at a world position.
    /// </summary>
    public static GameObject Spawn(GameObject prefab, Vector3 position)
    {
        GameObject instance = Spawn(prefab);
        instance.transform.position = position;
        return instance;
    }

    /// <summary>
    /// Spawns a popup under parent, sized to a share of the screen.
    /// </summary>
    public static GameObject SpawnPopup(GameObject prefab, float percentOfScreenWidth, float percentOfScreenHeight, Transform parent)
    {
        GameObject popup = Spawn(prefab);
        popup.transform.SetParent(parent, false);
        popup.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width * percentOfScreenWidth, Screen.height * percentOfScreenHeight);
        return popup;
    }

    /// <summary>
    /// Deactivates the object, which returns it to its pool. Null is allowed.
    /// </summary>
    public static void Recycle(GameObject obj)
    {
        if (obj != null)
        {
            obj.SetActive(false);
        }
    }

    /// <summary>
    /// A popup stays under its holder when recycled, ready for the next SpawnPopup.
    /// </summary>
    public static void RecyclePopup(GameObject popup)
    {
        Recycle(popup);
    }

    /// <summary>
    /// Destroys every instance of the prefab, in use or not, and forgets its pool. Null is allowed.
    /// </summary>
    public static void DestroyAll(GameObject prefab)
    {
        if (prefab == null || !_pools.ContainsKey(prefab))
        {
            return;
        }

        foreach (GameObject instance in GetPool(prefab))
        {
            Object.Destroy(instance);
        }
        _pools.Remove(prefab);
    }

    /// <summary>
    /// Makes inactive instances ahead until the pool holds at least poolSize.
    /// </summary>
    public static void SetPoolSize(GameObject prefab, int poolSize)
    {
        if (prefab == null)
        {
            return;
        }

        while (GetPool(prefab).Count < poolSize)
        {
            CreateInstance(prefab).SetActive(false);
        }
    }

    /// <summary>
    /// Makes the pool hold poolSize instances, or poolSize more with addToPool. Idle instances
    /// above that are destroyed unless growOnly.
    /// </summary>
    public static void CreateOrAdjustPool(GameObject prefab, int poolSize, bool growOnly = false, bool addToPool = false)
    {
        if (prefab == null)
        {
            return;
        }

        List<GameObject> pool = GetPool(prefab);
        int targetSize = addToPool ? pool.Count + poolSize : poolSize;
        SetPoolSize(prefab, targetSize);
        if (growOnly)
        {
            return;
        }

        for (int i = pool.Count - 1; i >= 0 && pool.Count > targetSize; i--)
        {
            if (!pool[i].activeSelf)
            {
                Object.Destroy(pool[i]);
                pool.RemoveAt(i);
            }
        }
    }

    #endregion

    #region Helpers

    /// <summary>
    /// The prefab's pool, without instances destroyed elsewhere (e.g. with their parent).
    /// </summary>
    private static List<GameObject> GetPool(GameObject prefab)
    {
        List<GameObject> pool;
        if (!_pools.TryGetValue(prefab, out pool))
        {
            pool = new List<GameObject>();
            _pools[prefab] = pool;
        }
        pool.RemoveAll(pooled => pooled == null);
        return pool;
    }

    /// <summary>
    /// The copy is as active as the prefab, so Awake and OnEnable run on it once, as in Unity.
    /// </summary>
    private static GameObject CreateInstance(GameObject prefab)
    {
        GameObject instance = Object.Instantiate(prefab);
        GetPool(prefab).Add(instance);
        return instance;
    }

    #endregion
}
