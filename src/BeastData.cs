/*
 * Holds one beast's display text, avatar key, price, unlock state and progress stats. Each
 * subclass supplies its fixed values in InitProperties, which the base constructor calls, and
 * reports its BeastType. Setting a stat or the unlock flag raises a matching static event, and
 * difficultyUnlocked is derived from difficultyComplete. The events are shared by every instance,
 * so listeners hear that some beast changed but not which one.
 */
using UnityEngine;

public abstract class BeastData {

    /// <summary>
    /// These delegates are static and take no arguments, so a single listener list serves all
    /// beasts and handlers must re-read whichever beast data they show.
    /// </summary>
    public static BeastDataUpdateEvent onHighScoreUpdate;
    public static BeastDataUpdateEvent onWinUpdate;
    public static BeastUnlockEvent onBeastUnlock;
    public static BeastDataUpdateEvent onBestComboUpdate;
    public static BeastDataUpdateEvent onEnemiesKilledUpdate;
    public static DifficultyCompleteEvent onDifficultyComplete;

    /// <summary>
    /// The placeholder strings and the price of 10000 stay in effect for any value a subclass's
    /// InitProperties does not assign.
    /// </summary>
    private string _beastName = "Placeholder";
    private string _description = "Placeholder";
    private string _avatarLink = "Placeholder";
    private bool _isUnlockedByDefault;
    private bool _isUnlocked;
    private int _highScore;
    private int _wins;
    private int _bestCombo;
    private int _enemiesKilled;
    private int _price = 10000;
    private Constants.Difficulty _difficultyComplete = Constants.Difficulty.None;

    public GameObject beastObject;

    public abstract BeastManager.BeastType beastType { get; }

    /// <summary>
    /// The abstract override runs before the subclass constructor body, so anything that body
    /// assigned would overwrite what InitProperties set.
    /// </summary>
    protected BeastData() {
        InitProperties();
    }

    protected abstract void InitProperties();

    public string beastName
    {
        get { return _beastName; }
        protected set { _beastName = value; }
    }

    public string description
    {
        get { return _description; }
        protected set { _description = value; }
    }

    public string avatarLink
    {
        get { return _avatarLink; }
        protected set { _avatarLink = value; }
    }

    public bool isUnlockedByDefault
    {
        get { return _isUnlockedByDefault; }
        protected set { _isUnlockedByDefault = value; }
    }

    public bool isUnlocked
    {
        get { return _isUnlocked; }
        // The event fires on every assignment, including one that leaves the value unchanged or
        // sets it back to false; the stat setters below behave the same way.
        set
        {
            _isUnlocked = value;
            if (onBeastUnlock != null)
                onBeastUnlock();
        }
    }

    public int price
    {
        get { return _price; }
        protected set { _price = value; }
    }

    public int highScore
    {
        get { return _highScore; }
        set
        {
            // No comparison with the old value is made here, so a lower score simply replaces a
            // higher one.
            _highScore = value;
            if (onHighScoreUpdate != null)
                onHighScoreUpdate();
        }
    }

    public int wins
    {
        get { return _wins; }
        set
        {
            _wins = value;
            if (onWinUpdate != null)
                onWinUpdate();
        }
    }

    public int enemiesKilled {
        get { return _enemiesKilled; }
        set {
            _enemiesKilled = value;
            if (onEnemiesKilledUpdate != null)
                onEnemiesKilledUpdate();
        }
    }

    public int bestCombo
    {
        get { return _bestCombo; }
        set
        {
            _bestCombo = value;
            if (onBestComboUpdate != null) {
                onBestComboUpdate();
            }
        }
    }

    public Constants.Difficulty difficultyComplete {
        get { return _difficultyComplete; }
        set {
            _difficultyComplete = value;
            if (onDifficultyComplete != null) {
                onDifficultyComplete();
            }
        }
    }

    /// <summary>
    /// Maps the highest completed difficulty to the next one to offer: Normal gives Hard, Hard or
    /// Insane gives Insane, and None or any other value gives Normal.
    /// </summary>
    public Constants.Difficulty difficultyUnlocked {
        get {
            switch (difficultyComplete) {
                case Constants.Difficulty.Normal:
                    return Constants.Difficulty.Hard;
                case Constants.Difficulty.Hard:
                case Constants.Difficulty.Insane:
                    return Constants.Difficulty.Insane;
                default:
                    return Constants.Difficulty.Normal;
            }
        }
    }

    public delegate void BeastDataUpdateEvent();
	public delegate void BeastUnlockEvent();
    public delegate void DifficultyCompleteEvent();
}
