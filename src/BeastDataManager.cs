using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds one BeastData per beast, their avatar buttons for beast select, and the per-beast
/// progress that SaveManager saves, keyed by the beast type's underlying int.
/// </summary>
public class BeastDataManager : MonoBehaviour
{
    #region Public Variables

    /// <summary>
    /// Avatar button prefabs for beast select, in beast type order: "Avatars/Avatar" plus each
    /// BeastData's avatarLink. A beast with no avatar prefab is left out.
    /// </summary>
    public List<GameObject> avatarPrefabList = new List<GameObject>();

    #endregion Public Variables

    #region Private Variables

    static BeastDataManager _instance;
    public static BeastDataManager instance { get { return _instance; } }

    private Dictionary<BeastManager.BeastType, BeastData> _beastDataLookup = new Dictionary<BeastManager.BeastType, BeastData>();

    #endregion Private Variables

    #region Unity Functions

    void Awake()
    {
        _instance = this;

        SaveManager.onLoadSaveDataComplete += HandleEvent_SaveManager_LoadSaveDataComplete;
    }

    #endregion Unity Functions

    #region Public Functions

    /// <summary>
    /// Must run before the save is loaded, which applies the saved progress to these.
    /// </summary>
    public void InitializeAllBeastData()
    {
        List<BeastData> allBeastData = new List<BeastData>
        {
            new BeastDataBioHazard(),
            new BeastDataSalamancer(),
            new BeastDataBionicBunny(),
            new BeastDataBabyYeti(),
            new BeastDataKartherax(),
            new BeastDataTest6(),
            new BeastDataTest7()
        };

        foreach (BeastData beastData in allBeastData)
        {
            _beastDataLookup[beastData.beastType] = beastData;

            GameObject avatarPrefab = Resources.Load<GameObject>("Avatars/Avatar" + beastData.avatarLink);
            if (avatarPrefab != null)
            {
                avatarPrefabList.Add(avatarPrefab);
            }
        }
    }

    public BeastData GetBeastDataByType(BeastManager.BeastType beastType)
    {
        return _beastDataLookup[beastType];
    }

    /// <summary>
    /// Keeps the score as the beast's high score if it beats it; true when it does.
    /// </summary>
    public bool RecordFinalScore(BeastManager.BeastType beastType, int score)
    {
        BeastData beastData = GetBeastDataByType(beastType);
        if (score <= beastData.highScore)
        {
            return false;
        }

        beastData.highScore = score;
        return true;
    }

    public Dictionary<int, int> GetBeastHighScores()
    {
        return _beastDataLookup.ToDictionary(kvp => (int)kvp.Key, kvp => kvp.Value.highScore);
    }

    public Dictionary<int, bool> GetBeastUnlocks()
    {
        return _beastDataLookup.ToDictionary(kvp => (int)kvp.Key, kvp => kvp.Value.isUnlocked);
    }

    public Dictionary<int, int> GetDifficultyCompletion()
    {
        return _beastDataLookup.ToDictionary(kvp => (int)kvp.Key, kvp => (int)kvp.Value.difficultyComplete);
    }

    public Dictionary<int, int> GetWins()
    {
        return _beastDataLookup.ToDictionary(kvp => (int)kvp.Key, kvp => kvp.Value.wins);
    }

    public Dictionary<int, int> GetEnemiesKilled()
    {
        return _beastDataLookup.ToDictionary(kvp => (int)kvp.Key, kvp => kvp.Value.enemiesKilled);
    }

    public Dictionary<int, int> GetBestCombos()
    {
        return _beastDataLookup.ToDictionary(kvp => (int)kvp.Key, kvp => kvp.Value.bestCombo);
    }

    #endregion Public Functions

    #region Private Functions

    private static T GetSavedValue<T>(Dictionary<int, T> savedValues, int key, T defaultValue)
    {
        return savedValues.ContainsKey(key) ? savedValues[key] : defaultValue;
    }

    #endregion Private Functions

    #region Event Handling

    /// <summary>
    /// The setters raise the BeastData events, but SaveManager does not save until every loader
    /// has called LoadOk.
    /// </summary>
    void HandleEvent_SaveManager_LoadSaveDataComplete(SaveBlob saveBlob)
    {
        foreach (BeastData beastData in _beastDataLookup.Values)
        {
            int key = (int)beastData.beastType;
            beastData.isUnlocked = GetSavedValue(saveBlob.beastUnlocks, key, beastData.isUnlockedByDefault);
            beastData.difficultyComplete = (Constants.Difficulty)GetSavedValue(saveBlob.difficultyCompletion, key, (int)Constants.Difficulty.None);
            beastData.highScore = GetSavedValue(saveBlob.beastHighScores, key, 0);
            beastData.wins = GetSavedValue(saveBlob.beastWins, key, 0);
            beastData.enemiesKilled = GetSavedValue(saveBlob.enemiesKilled, key, 0);
            beastData.bestCombo = GetSavedValue(saveBlob.bestCombos, key, 0);
        }

        SaveManager.instance.LoadOk();
    }

    #endregion Event Handling
}
