/*
 * Drives glow animations that point the player at battle control buttons during the tutorial wave.
 * It listens to static events from WaveManager, GameManager and LoadingDoorsUIManager. A new-game
 * load activates the object, and activation lights the upper-left glow when the StartGame tutorial
 * was shown. Each enemy kill during the tutorial moves the lit glow to the next button, while a
 * wave start or game over turns all glows off. Glows are toggled through the "isActive" bool on
 * each Animator, and DisableTutorial clears all four before any one is lit.
 */
using UnityEngine;

public class BattleControlsTutorialUIManager : MonoBehaviour {

	#region Inspector Properties
	public GameObject tutorialGlowUL;
	public GameObject tutorialGlowLL;
	public GameObject tutorialGlowUR;
	public GameObject tutorialGlowLR;
	public GameObject panelRight;
	public GameObject panelLeft;
	#endregion Inspector Properties
		
	#region Event Handlers
	public static TutorialUIEvent onTutorialComplete;
	#endregion Event Handlers

	#region Public Properties
	#endregion Public Properties

	#region Public Methods

	#endregion Public Methods

	#region Private Properties
	private float _panelPixelWidth;
	private float _panelPixelHeight;
	private static BattleControlsTutorialUIManager _instance;
	#endregion Private Properties

	#region Unity Methods
	/// <summary>
	/// Subscribes before hiding itself, so the handlers stay registered while the object is
	/// inactive and HandleLoad_NewGame can reactivate it.
	/// </summary>
	void Awake() {
		_instance = this;

		WaveManager.onTutorialProgressChange += HandleEvent_WaveManager_TutorialProgressChange;
		WaveManager.onWaveStart += HandleEvent_WaveManager_WaveStart;
		GameManager.onGameOver += HandleEvent_GameManager_GameOver;
		LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;

		Close();
	}

    /// <summary>
    /// Runs on every activation, so each Open restarts the glow sequence from the upper-left
    /// button.
    /// </summary>
    void OnEnable ()
    {
        InitTutorial ();
    }

	#endregion Unity Methods

	#region Private Methods
	#endregion Private Methods

	#region Event Handlers
	void HandleEvent_GameManager_GameOver(bool didPlayerWin) {
        DisableTutorial();
        Close();
	}

    void HandleLoad_NewGame() {
        Open();
    }

    /// <summary>
    /// Glow order follows kill count: 1 lights upper-right, 2 lower-left, 3 lower-right. At 4 every
    /// glow stays off because DisableTutorial has already run. When the active beast is dead the
    /// handler returns early and leaves the current glow as it was.
    /// </summary>
    void HandleEvent_WaveManager_TutorialProgressChange(int deadEnemies) {
        if(!GameManager.instance.isActiveBeastAlive) {
            return;
        }

        DisableTutorial();

        switch(deadEnemies) {
            case 1: {
                tutorialGlowUR.GetComponent<Animator>().SetBool("isActive", true);
                break;
            }
            case 2: {
                tutorialGlowLL.GetComponent<Animator>().SetBool("isActive", true);
                break;
            }
            case 3: {
                tutorialGlowLR.GetComponent<Animator>().SetBool("isActive", true);
                break;
            }
            case 4: {
                break;
            }
        }
	}

    void HandleEvent_WaveManager_WaveStart(int wave) {
        DisableTutorial();
	}

    #endregion Event Handlers
    
    #region Public Interface
	public void Open ()
	{
		gameObject.SetActive(true);
	}
	public void Close ()
	{
		gameObject.SetActive(false);
	}
#endregion Public Interface

#region Events
    public enum ThumbPositions {
        Upper,
        Lower,
        Off
    };
    public delegate void TutorialUIEvent ();
    #endregion Events

    #region Accessors
    public static BattleControlsTutorialUIManager instance {
        get {
            return _instance;
        }
    }
    #endregion Accessors

    void InitTutorial() {
        DisableTutorial();

        if (TutorialManager.instance.WasTutorialShown(TutorialManager.Tutorial.StartGame)) {
            tutorialGlowUL.GetComponent<Animator>().SetBool("isActive", true);
        }
    }

    void DisableTutorial() {
        tutorialGlowUL.GetComponent<Animator>().SetBool("isActive", false);
        tutorialGlowUR.GetComponent<Animator>().SetBool("isActive", false);
        tutorialGlowLL.GetComponent<Animator>().SetBool("isActive", false);
        tutorialGlowLR.GetComponent<Animator>().SetBool("isActive", false);
    }
}
