/*
 * Drives the game flow. Awake sets the static instance and subscribes to UI and mutation events,
 * and Start initializes the data managers before loading saved data. Starting a game stores the
 * beast type and difficulty and hands loading to the loading-doors UI, which later leads to
 * CreateBeastInstance. Pausing sets Time.timeScale to 0, and resuming restores 1 only while the
 * settings panel is inactive. GameOver records the best difficulty completed and raises
 * onGameOver, and EndCurrentGame raises onEndGameCleanup, which other managers use to clear their
 * pools.
 */
using System.Collections;
using UnityEngine;

public class GameManager : MonoBehaviour {

    #region Delegates
    public delegate void GameEvent();
    public delegate void GameOverEvent(bool didPlayerWin);
    #endregion Delegates

    #region Events
    /// <summary>
    /// Static events are null with no subscribers, so each one is checked before it is raised.
    /// </summary>
    public static GameEvent onEndGameCleanup;
    public static GameOverEvent onGameOver;
    #endregion Events

    #region Variables - Public

    /// <summary>
    /// Joined with dots by Version_String.
    /// </summary>
    public const int Major_Version = 1;
    public const int Minor_Version = 0;
    public const int Build_Version = 22;

    #endregion Variables - Public

    #region Variables - Private

    private static GameManager _instance;

    private BeastManager.BeastType _currentBeastType;
    private GameObject _activeBeastObject;
    private Constants.Difficulty _currentDifficulty;

    #endregion Variables - Private

    #region Unity Functions

    private void Awake() {
        _instance = this;

        BeastSelectUIManager.onBeastSelect += HandleClick_BeastSelect_Select;
        SettingsUIManager.onClickGiveUp += HandleClick_Settings_Quit;
        SettingsUIManager.onClickClose += HandleClick_Settings_Close;
        TitleUIManager.onQuitClick += HandleClick_Title_Quit;
        Mutation.onMutationSelect += HandleEvent_Mutation_MutationSelect;
        SettingsUIManager.onOpen += HandleEvent_Settings_Open;
        LoadingDoorsUIManager.onLoad_SkipBeastSelect += HandleEvent_LoadDoors_SkipBeastSelect;

        Profiler.maxNumberOfSamplesPerFrame = 2000000;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        EpicDebug.PrintActiveDebugSettings();
    }

    /// <summary>
    /// Start runs after Awake. SaveManager.LoadAll is called only after the mutations, beast data
    /// and serums have been initialized.
    /// </summary>
    private void Start() {
        MutationManager.instance.InitializeAllMutations();
        BeastDataManager.instance.InitializeAllBeastData();
        SerumManager.instance.InitializeAllSerums();
        SaveManager.instance.LoadAll();
    }

    /// <summary>
    /// Losing focus opens settings only during live, unpaused play with the beast timers running
    /// and neither the wave-over nor the game-over screen showing. The check on timeScale stops a
    /// game that is already paused from reopening the panel.
    /// </summary>
    void OnApplicationFocus(bool hasFocus) {
        if (!hasFocus
            && isActiveBeastAlive
            && !areActiveBeastTimersStopped
            && !WaveOverUIManager.instance.gameObject.activeSelf
            && !GameOverUIManager.instance.gameObject.activeSelf
            && !EpicDebug.Skip_Pause_On_Focus_Loss
            && Time.timeScale > 0f) {

            SettingsUIManager.instance.Open();
        }
    }

    #endregion Unity Functions

    #region Events

    void HandleClick_BeastSelect_Select(BeastManager.BeastType beastType, Constants.Difficulty difficulty) {
        StartNewGame(beastType, difficulty);
    }

    void HandleEvent_Settings_Open() {
        if (isActiveBeastAlive) {
            PauseGame();
        }
    }

    /// <summary>
    /// Closing settings resumes after a countdown, while giving up resumes at once.
    /// </summary>
    void HandleClick_Settings_Close() {
        StartCoroutine(ResumeGameWithCountdownRoutine());
    }

    void HandleClick_Settings_Quit() {
        ResumeGame();
    }

    /// <summary>
    /// Three ticks share 1.75 seconds, about 0.58 s each. Real-time waits are used because
    /// timeScale is 0 during the pause.
    /// </summary>
    IEnumerator ResumeGameWithCountdownRoutine() {
        PopupUIManager.instance.ShowDisabler();
        int countdownTicks = 3;
        float countdownDuration = 1.75f;
        float tickDuration = countdownDuration / countdownTicks;
        while (countdownTicks > 0) {
            PopupUIManager.instance.CreateCountdownPopup(countdownTicks, tickDuration);
            yield return new EpicUtils.WaitForRealSeconds(tickDuration);
            countdownTicks--;
        }
        PopupUIManager.instance.HideDisabler();
        ResumeGame();
    }

    void HandleClick_Title_Quit() {
        QuitGame();
    }

    /// <summary>
    /// The skip path always starts BioHazard on Normal.
    /// </summary>
    void HandleEvent_LoadDoors_SkipBeastSelect() {
        StartNewGame(BeastManager.BeastType.BioHazard, Constants.Difficulty.Normal);
    }

    void HandleEvent_Mutation_MutationSelect(Mutation mutation) {
        if (activeBeastClass != null) {
            activeBeastClass.AddMutation(mutation);
        }
    }

    #endregion Events

    #region Custom Functions

    /// <summary>
    /// Difficulty is stored before loading begins, so code that reads currentDifficulty while the
    /// game loads sees the new value.
    /// </summary>
    void StartNewGame(BeastManager.BeastType beastType, Constants.Difficulty difficulty) {
        _currentBeastType = beastType;
        currentDifficulty = difficulty;

        LoadingDoorsUIManager.instance.LoadNewGame();
    }

    /// <summary>
    /// A win raises difficultyComplete only when the current difficulty is higher in enum order,
    /// and it sets the unlock flag only below Insane. A win needs an active beast, because
    /// activeBeastClass is used without a null check.
    /// </summary>
    public void GameOver(bool didPlayerWin) {
        if (didPlayerWin) {
            BeastData beastData = BeastDataManager.instance.GetBeastDataByType(activeBeastClass.beastType);
            if (currentDifficulty > beastData.difficultyComplete) {
                beastData.difficultyComplete = currentDifficulty;

                if (currentDifficulty != Constants.Difficulty.Insane) {
                    TutorialManager.instance.shouldShowDifficultyUnlock = true;
                }
            }
        }

        if (onGameOver != null) {
            onGameOver(didPlayerWin);
        }
    }

    public void EndCurrentGame() {
        if (onEndGameCleanup != null) {
            onEndGameCleanup();
        }
    }

    public void QuitGame() {
        Application.Quit();
    }

    /// <summary>
    /// While the settings panel is active, time stays stopped. A timed pause that ends under open
    /// settings therefore leaves the game paused.
    /// </summary>
    public void ResumeGame() {
        if (!SettingsUIManager.instance.gameObject.activeInHierarchy) {
            Time.timeScale = 1f;
        }
    }

    public void PauseGame() {
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Zero or negative durations are ignored, so no pause starts.
    /// </summary>
    public void PauseGameForSeconds(float seconds) {
        if (seconds <= 0f) {
            return;
        }

        StartCoroutine(PauseGameRoutine(seconds));
    }

    IEnumerator PauseGameRoutine(float seconds) {
        PauseGame();
        yield return new EpicUtils.WaitForRealSeconds(seconds);
        ResumeGame();
    }

    public void CreateBeastInstance() {
        // The field drops the old beast before unused assets are unloaded.
        activeBeastObject = null;
        Resources.UnloadUnusedAssets();
        activeBeastObject = BeastManager.instance.CreateBeast(_currentBeastType);
        // The beast is parented to the Unit map layer, and its local transform is then reset
        // relative to that layer.
        activeBeastObject.transform.SetParent(MapManager.instance.GetLoaderByMapLayer(MapManager.MapLoader.Unit).transform);

        activeBeastObject.transform.localScale = Vector3.one;
        activeBeastObject.transform.localPosition = Vector3.zero;
    }

    #endregion Custom Functions

    #region Get / Set Functions

    public static GameManager instance {
        get { return _instance; }
    }

    public GameObject activeBeastObject {
        get { return _activeBeastObject; }
        private set { _activeBeastObject = value; }
    }

    /// <summary>
    /// GetComponent runs on every access. The property is null when no beast exists.
    /// </summary>
    public Beast activeBeastClass {
        get {
            if (_activeBeastObject == null) {
                return null;
            }
            return _activeBeastObject.GetComponent<Beast>();
        }
    }

    public Constants.Difficulty currentDifficulty {
        get { return _currentDifficulty; }
        private set { _currentDifficulty = value; }
    }

    public bool isActiveBeastAlive {
        get {
            if (activeBeastClass == null) {
                return false;
            }
            return activeBeastClass.isAlive;
        }
    }

    /// <summary>
    /// No beast counts as stopped, which keeps focus loss from opening settings.
    /// </summary>
    public bool areActiveBeastTimersStopped {
        get {
            if (activeBeastClass == null) {
                return true;
            }
            return activeBeastClass.areBeastTimersStopped;
        }
    }

    public string Version_String {
        get {
            return Major_Version + "." + Minor_Version + "." + Build_Version;
        }
    }

    #endregion Get / Set Functions
}
