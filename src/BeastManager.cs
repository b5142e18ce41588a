using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates the player's beast for a run, and the beast previews of the beast-select screen, from
/// the beast prefabs in Resources ("Beasts/Beast" plus the type).
/// </summary>
public class BeastManager : MonoBehaviour
{
    #region Enums

    /// <summary>
    /// In the order of their unlock prices; the save keys each beast by its underlying int.
    /// </summary>
    public enum BeastType
    {
        BioHazard,
        Salamancer,
        BionicBunny,
        BabyYeti,
        Kartherax,
        Test6,
        Test7
    }

    #endregion Enums

    #region Private Variables

    static BeastManager _instance;
    public static BeastManager instance { get { return _instance; } }

    /// <summary>
    /// Beast prefabs whose previews are pooled. A type with no prefab is cached as null.
    /// </summary>
    private Dictionary<BeastType, GameObject> _previewPrefabs = new Dictionary<BeastType, GameObject>();

    #endregion Private Variables

    #region Unity Functions

    void Awake()
    {
        _instance = this;
    }

    #endregion Unity Functions

    #region Public Functions

    /// <summary>
    /// Not cached, so the old beast's prefab can be unloaded between runs.
    /// </summary>
    public GameObject CreateBeast(BeastType beastType)
    {
        return Instantiate(LoadBeastPrefab(beastType));
    }

    /// <summary>
    /// A pooled copy of the beast that only shows it: its Beast script is off, so it takes no part
    /// in a game. Null for a type that has no beast prefab.
    /// </summary>
    public GameObject CreateBeastPreview(BeastType beastType)
    {
        GameObject beastPrefab = GetPreviewPrefab(beastType);
        if (beastPrefab == null)
        {
            return null;
        }

        GameObject beastPreview = ObjectPool.Spawn(beastPrefab);
        beastPreview.GetComponent<Beast>().enabled = false;
        return beastPreview;
    }

    public void DestroyBeastPreviews()
    {
        foreach (GameObject beastPrefab in _previewPrefabs.Values)
        {
            ObjectPool.DestroyAll(beastPrefab);
        }
        _previewPrefabs.Clear();
    }

    /// <summary>
    /// Pools one preview of every beast, ready for the beast-select screen.
    /// </summary>
    public void PreloadBeastPreviews()
    {
        foreach (BeastType beastType in EpicUtils.GetEnumValues<BeastType>())
        {
            GameObject beastPrefab = GetPreviewPrefab(beastType);
            if (beastPrefab != null)
            {
                ObjectPool.SetPoolSize(beastPrefab, 1);
            }
        }
    }

    #endregion Public Functions

    #region Private Functions

    private GameObject LoadBeastPrefab(BeastType beastType)
    {
        return Resources.Load<GameObject>("Beasts/Beast" + beastType);
    }

    private GameObject GetPreviewPrefab(BeastType beastType)
    {
        if (!_previewPrefabs.ContainsKey(beastType))
        {
            _previewPrefabs[beastType] = LoadBeastPrefab(beastType);
        }
        return _previewPrefabs[beastType];
    }

    #endregion Private Functions
}
