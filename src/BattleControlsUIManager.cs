/*
 * Turns taps and keyboard keys into attack and beast-power requests, broadcast through the static
 * onAttackClick and onBeastPowerClick events. Four directional EpicButtons and one power button
 * call the Click handlers on pointer down, and Update sends Space, J, N, F and V down the same
 * path via SimulatePointerDown. Wave events decide which buttons accept input: a tutorial wave
 * unlocks one direction at a time as enemies die, a wave start unlocks all four, and game over
 * locks them. UpdateBeastPowerButtonMask keeps the power button's fill, interactability and
 * countdown text in step with its cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class BattleControlsUIManager : MonoBehaviour {

	#region Inspector Properties
    public TextMeshProUGUI textBeastPowerCooldown;
    public EpicButton btnBeastPower;

    public EpicButton btnUpperLeft;
    public EpicButton btnLowerLeft;
    public EpicButton btnUpperRight;
    public EpicButton btnLowerRight;

    public Image maskBeastPower;

    public GameObject panelRight;
    public GameObject panelLeft;

    #endregion Inspector Properties
		
	#region Event Handlers
	public static BattleControlAttackUIEvent onAttackClick;
    public static BattleControlPowerUIEvent onBeastPowerClick;
	#endregion Event Handlers

	#region Public Properties
	#endregion Public Properties

	#region Public Methods
	#endregion Public Methods

	#region Private Properties
	private static BattleControlsUIManager _instance;
    /// <summary>
    /// Set while AttackDelayRoutine runs; any attack click during that window is dropped.
    /// </summary>
    private bool _attackDisabled = false;
    private IEnumerator _attackDelayRoutine;
    #endregion Private Properties

    #region Unity Methods
    void Awake() {
		_instance = this;

        btnBeastPower.onPointerDown += ClickBeastPower;
        btnUpperLeft.onPointerDown += ClickUpperLeft;
        btnUpperRight.onPointerDown += ClickUpperRight;
        btnLowerLeft.onPointerDown += ClickLowerLeft;
        btnLowerRight.onPointerDown += ClickLowerRight;

        LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;
        WaveManager.onTutorialProgressChange += HandleEvent_WaveManager_TutorialProgressChange;
        WaveManager.onWaveStart += HandleEvent_WaveManager_WaveStart;
        WaveManager.onTutorialStart += HandleEvent_WaveManager_TutorialStart;
        GameManager.onGameOver += HandleEvent_GameManager_GameOver;

        Close();
	}

    void HandleLoad_NewGame() {
        Open();
    }
    
    /// <summary>
    /// The else-if chain handles at most one key per frame, checked in the order Space, J, N, F, V.
    /// All keys are ignored while the loading doors disable the interface.
    /// </summary>
    void Update() {        
        if (LoadingDoorsUIManager.instance.interfaceDisabled) {
            return;
        }

        if(Input.GetKeyDown(KeyCode.Space)) {
            btnBeastPower.SimulatePointerDown();
        }
        else if (Input.GetKeyDown(KeyCode.J)) {
            btnUpperRight.SimulatePointerDown();
        }
        else if (Input.GetKeyDown(KeyCode.N)) {
            btnLowerRight.SimulatePointerDown();
        }
        else if (Input.GetKeyDown(KeyCode.F)) {
            btnUpperLeft.SimulatePointerDown();   
        }
        else if (Input.GetKeyDown(KeyCode.V)) {
            btnLowerLeft.SimulatePointerDown();
        }
    }

    #endregion Unity Methods

    #region Private Methods
    /// <summary>
    /// Checks the button passed in rather than btnBeastPower. In a tutorial wave, using the power
    /// also opens all four attack buttons.
    /// </summary>
    public void ClickBeastPower(EpicButton btn) {
        if (!btn.interactable) {
            return;
        }

        if(onBeastPowerClick != null) {
            onBeastPowerClick();
        }

        if(WaveManager.instance.isTutorialWave) {
            EnableAttackButtons();
        }
	}
	/// <summary>
	/// Each direction handler rejects clicks on non-interactable buttons and clicks during the
	/// post-attack delay. StartCoroutine runs AttackDelayRoutine up to its first yield at once, so
	/// the gate is already closed when listeners of onAttackClick run.
	/// </summary>
	public void ClickUpperLeft(EpicButton btn) {
        if (!btnUpperLeft.interactable) {
            return;
        }
        if (_attackDisabled) {
            return;
        }

        _attackDelayRoutine = AttackDelayRoutine();
        StartCoroutine(_attackDelayRoutine);

        if (onAttackClick != null) {
            onAttackClick(Constants.BeastDirection.UpperLeft);
        }
	}
	public void ClickLowerLeft(EpicButton btn) {
        if (!btnLowerLeft.interactable) {
            return;
        }
        if (_attackDisabled) {
            return;
        }

        _attackDelayRoutine = AttackDelayRoutine();
        StartCoroutine(_attackDelayRoutine);

        if (onAttackClick != null) {
            onAttackClick(Constants.BeastDirection.LowerLeft);
        }
    }
	public void ClickUpperRight(EpicButton btn) {
        if (!btnUpperRight.interactable) {
            return;
        }
        if (_attackDisabled) {
            return;
        }

        _attackDelayRoutine = AttackDelayRoutine();
        StartCoroutine(_attackDelayRoutine);

        if (onAttackClick != null) {
            onAttackClick(Constants.BeastDirection.UpperRight);
        }
    }
    public void ClickLowerRight(EpicButton btn) {
        if (!btnLowerRight.interactable) {
            return;
        }
        if (_attackDisabled) {
            return;
        }

        _attackDelayRoutine = AttackDelayRoutine();
        StartCoroutine(_attackDelayRoutine);

        if (onAttackClick != null) {
            onAttackClick(Constants.BeastDirection.LowerRight);
        }
    }
	
	#endregion Private Methods

	#region Event Handlers
    void HandleEvent_GameManager_GameOver (bool didPlayerWin)
    {
        DisableAttackButtons();
    }

    /// <summary>
    /// The tutorial begins with only the upper-left attack usable and the power button off. This is
    /// the same button the tutorial glow manager lights first.
    /// </summary>
    void HandleEvent_WaveManager_TutorialStart(int wave) {
        DisableAttackButtons();
        btnBeastPower.interactable = false;
        btnUpperLeft.interactable = true;
    }

    /// <summary>
    /// Kill count picks the single button left usable: 1 upper-right, 2 lower-left, 3 lower-right,
    /// 4 none. Any other count leaves the buttons unchanged.
    /// </summary>
    void HandleEvent_WaveManager_TutorialProgressChange(int deadEnemies) {
        switch (deadEnemies) {
            case 1: {
                DisableAttackButtons();
                btnUpperRight.interactable = true;
                break;
            }
            case 2: {
                DisableAttackButtons();
                btnLowerLeft.interactable = true;
                break;
            }
            case 3: {
                DisableAttackButtons();
                btnLowerRight.interactable = true;
                break;
            }
            case 4: {
                DisableAttackButtons();
                break;
            }
        }
    }

    void HandleEvent_WaveManager_WaveStart(int wave) {
        EnableAttackButtons();
    }

    void DisableAttackButtons() {
        btnUpperLeft.interactable = false;
        btnLowerLeft.interactable = false;
        btnUpperRight.interactable = false;
        btnLowerRight.interactable = false;
    }

    void EnableAttackButtons() {
        btnUpperLeft.interactable = true;
        btnLowerLeft.interactable = true;
        btnUpperRight.interactable = true;
        btnLowerRight.interactable = true;
    }
    #endregion Event Handlers

    #region Public Interface
    public void Close()
	{
		gameObject.SetActive(false);
	}
	public void Open()
	{
		gameObject.SetActive(true);
	}
	/// <summary>
	/// The mask fill takes cooldownPercentLeft directly, and the button is usable only at 0 or
	/// below. In tutorial waves the text is cleared. Otherwise a cooldown above one second rounds
	/// up to whole seconds (2.3 gives "3") and is written only when it changes. From just above 0
	/// up to 1 it shows one optional decimal (0.46 gives "0.5", 1.0 gives "1"). At 0 or below the
	/// text is cleared.
	/// </summary>
	public void UpdateBeastPowerButtonMask(float cooldownPercentLeft, float cooldown)
    {
        maskBeastPower.fillAmount = cooldownPercentLeft;
		btnBeastPower.interactable = (cooldownPercentLeft <= 0f);

        if (WaveManager.instance.isTutorialWave) {
            textBeastPowerCooldown.text = string.Empty;
            return;
        }
		
		if (cooldown > 1f) {
			string cooldownText = Mathf.CeilToInt (cooldown).ToString ();
			if (textBeastPowerCooldown.text != cooldownText) {
				textBeastPowerCooldown.text = cooldownText;
			}
		}
		else if (cooldown > 0f) {
			textBeastPowerCooldown.text = cooldown.ToString ("0.#");
		}
		else if (textBeastPowerCooldown.text != string.Empty) {
			textBeastPowerCooldown.text = string.Empty;
		}
    }
	#endregion Public Interface

	#region Events
	public delegate void BattleControlAttackUIEvent(Constants.BeastDirection direction);
    public delegate void BattleControlPowerUIEvent();
	#endregion Events

	#region Accessors
	public static BattleControlsUIManager instance {
		get {
			return _instance;
		}
	}
	#endregion Accessors

    /// <summary>
    /// Closes the attack gate, holds it for 0.06 seconds only when an active beast class exists,
    /// then reopens it. With no active beast the routine finishes inside StartCoroutine, so the
    /// gate reopens before the click handler continues and no delay applies.
    /// </summary>
    private IEnumerator AttackDelayRoutine() {
        _attackDisabled = true;
        if(GameManager.instance.activeBeastClass != null) {
            yield return new EpicUtils.WaitForRealSeconds(0.06f);
        }
        _attackDisabled = false;
    }
}
