/*
 * Loads gizmo prefabs from Resources on first request under "Gizmos/Gizmo" plus the type name,
 * caches them, spawns instances through ObjectPool and sets pool sizes. Awake sets the static
 * instance, creates the cache and subscribes to the end-game cleanup event. That event destroys
 * the pooled instances of every cached prefab and clears the cache, so later requests load again.
 */
using System.Collections.Generic;
using UnityEngine;

public class GizmoManager : MonoBehaviour {

    #region Enums

    public enum GizmoType {
        FireAura,
        Shockwave,
        OrbiterNormal,
        OrbiterSlow,
        OrbiterBomb,
        Mine,
        Wormhole,
        Lightning,
        Thorns,
        SteamBlast,
        OrbiterPoison,
        Scuttlebug,
        OrbiterBouncer,
        WeaknessPool,
        OrbiterSpeed,
        Shield,
        ShieldBurst,
        FrozenIce,
        YetiIce,
        StrengthSerum,
        DamageExplosion,
        Vortex,
        VortexBlast,
        AuraOrbiterMaster,
        AuraLowHpDamage,
    }

    #endregion Enums

    #region Private Variables

    /// <summary>
    /// A missing prefab is cached as null, which CleanUp skips.
    /// </summary>
    private Dictionary<GizmoType, GameObject> _loadedGizmos;

    #endregion Private Variables

    #region Unity Functions

    void Awake() {
        _instance = this;

        GameManager.onEndGameCleanup += HandleEvent_GameManager_EndGameCleanup;
        _loadedGizmos = new Dictionary<GizmoType, GameObject>();
    }

    #endregion Unity Functions

    #region Get / Set Functions

    public GameObject GetGizmoPrefab(GizmoType gizmoType) {
        if (_loadedGizmos.ContainsKey(gizmoType)) {
            return _loadedGizmos[gizmoType];
        }

        // Example: the first request for Mine loads "Gizmos/GizmoMine".
        GameObject newGizmo = Resources.Load<GameObject>("Gizmos/Gizmo" + gizmoType);
        _loadedGizmos[gizmoType] = newGizmo;
        return newGizmo;
    }

    #endregion Get / Set Functions

    #region Public Functions

    public void CleanUp() {
        foreach (GameObject gizmo in _loadedGizmos.Values) {
            if (gizmo == null) {
                continue;
            }

            ObjectPool.DestroyAll(gizmo);
        }

        _loadedGizmos.Clear();
    }

    /// <summary>
    /// Only the scale is reset; the caller positions the gizmo.
    /// </summary>
    public GameObject CreateGizmo(GizmoType gizmoType) {
        GameObject gizmoPrefab = GetGizmoPrefab(gizmoType);
        if (gizmoPrefab != null) {
            GameObject newObject = ObjectPool.Spawn(gizmoPrefab);
            newObject.transform.localScale = Vector3.one;
            return newObject;
        }
        return null;
    }

    public void CreateGizmoPool(GizmoType gizmoType, int poolSize) {
        GameObject gizmoPrefab = GetGizmoPrefab(gizmoType);
        ObjectPool.SetPoolSize(gizmoPrefab, poolSize);
    }

    #endregion Public Functions

    #region Event Handling

    void HandleEvent_GameManager_EndGameCleanup() {
        CleanUp();
    }

    #endregion Event Handling

    #region Instance

    public static GizmoManager instance {
        get { return _instance; }
    }

    private static GizmoManager _instance;

    #endregion Instance
}
