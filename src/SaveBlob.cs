using System;
using System.Collections.Generic;

/// <summary>
/// The saved data, handed to every SaveManager.onLoadSaveDataComplete handler. SaveManager
/// overwrites each field whose tag is saved; the defaults here are a first run's values.
/// </summary>
public class SaveBlob
{
    #region Player

    public int totalBioBits;
    public bool biobitsMultiplier;
    public int completedRuns;
    public int adsWatched;

    /// <summary>
    /// Dates in the round-trip "O" format. The default, long ago, makes the daily ad count and
    /// the daily reward due at once.
    /// </summary>
    public string adResetTime = DateTime.MinValue.ToString("O");
    public string dailyRewardTime = DateTime.MinValue.ToString("O");

    #endregion

    #region Audio

    public bool isSoundEnabled = true;
    public bool isMusicEnabled = true;

    #endregion

    #region Dictionaries keyed by int id

    public Dictionary<int, bool> beastUnlocks = new Dictionary<int, bool>();
    public Dictionary<int, int> difficultyCompletion = new Dictionary<int, int>();
    public Dictionary<int, int> beastHighScores = new Dictionary<int, int>();
    public Dictionary<int, int> beastWins = new Dictionary<int, int>();
    public Dictionary<int, int> enemiesKilled = new Dictionary<int, int>();
    public Dictionary<int, int> bestCombos = new Dictionary<int, int>();
    public Dictionary<int, int> mutationLevels = new Dictionary<int, int>();
    public Dictionary<int, int> serumInventory = new Dictionary<int, int>();
    public Dictionary<int, bool> tutorialStatus = new Dictionary<int, bool>();

    #endregion
}
