/*
 * Runs the beast selection screen: a vertical list of avatar buttons, a details panel for the
 * chosen beast, difficulty and serum buttons, and a scaled preview object. Awake sizes the layout
 * so seven square avatars fill 88.5% of the screen height, and the avatar list itself is built on
 * the first Open. Clicking an avatar resets and refills the details, enables difficulty buttons by
 * progress, preselects one, updates Play and lock state and spawns a preview from BeastManager.
 * Unlock, serum and play clicks only raise static events carrying the selection. The purchase
 * events pass a CompletePurchase callback that acts on the stored selection.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class BeastSelectUIManager : MonoBehaviour {
    /// <summary>
    /// Seven square avatars share 88.5% of the screen height; the width left over goes to both
    /// content panels.
    /// </summary>
    private const int Avatars_Per_Screen = 7;
    private const float Avatar_Panel_Percent_Of_Screen_Height = 0.885f;

    #region Inspector Properties
    public Sprite spriteTest;

    public EpicButton btnPlay;

    public GameObject backgroundPlatform;

    [Header("Difficulty Buttons")]
    public EpicButtonDifficulty btnEasy;
    public EpicButtonDifficulty btnHard;
    public EpicButtonDifficulty btnInsane;

    [Header("Beast Details")]
    public Text textBeastName;
    public Text textBeastPower;
    public Text textHighscore;
    public Text textBestCombo;
    public Text textEnemiesKilled;
    public Text textWins;
    public Text textUnlockBeastName;
    public Text textUnlockPrice;

    [Header("Layout")]
    public GameObject beastSelect_LOW;
    public GameObject beastSelect_HIGH;
    public GameObject panelContent_LOW;
    public GameObject panelContent_HIGH;
    public GameObject panelAvatarList_HIGH;

    [Header("Loaders")]
    public GameObject loaderPlatform;
    public GameObject loaderParticles;
    public GameObject loaderBeastPreview;
    public GameObject loaderLockEffects;

    [Header("Beast Lock")]
    public GameObject panelLocked;
    public EpicButton btnUnlock;

    [Header("Serums")]
    public GameObject panelSerumHealth;
    public GameObject panelSerumStrength;
    public GameObject panelSerumReroll;
    public EpicButtonSerum btnSerumHealth;
    public EpicButtonSerum btnSerumStrength;
    public EpicButtonSerum btnSerumReroll;
    public Text textSerumHealth;
    public Text textSerumStrength;
    public Text textSerumReroll;

    #endregion Inspector Properties

    #region Event Handlers
    public static BeastSelectEvent onBeastSelect;
    public static BeastSelectUnlockEvent onClickUnlockBeast;
    public static BeastSelectUIEvent onClickBack;
    public static BeastSelectUISerumEvent onClickBuySerum;
    #endregion Event Handlers

    #region Public Properties
    public List<GameObject> avatarList { get { return _avatarList; } }
    public EpicButtonAvatar selectedAvatar { get { return _selectedAvatar; } }
    public BeastData selectedBeastData { get { return _selectedAvatar.beastData; } }
    #endregion Public Properties
    
    #region Public Methods
	#endregion Public Methods

	#region Private Properties
    private bool _initialized = false;
	private static BeastSelectUIManager _instance;
	private List<GameObject> _avatarList;
	private EpicButtonAvatar _selectedAvatar;
	private EpicButtonSerum _selectedSerum;
	private float _panelAvatarListPixelHeight;
	private float _panelContentPixelWidth;
	private float _avatarPixelHeight;
	private float _avatarPixelWidth;
	private GameObject _activeBeastPreview;
    #endregion Private Properties

    #region Unity Methods
    void Awake ()
	{
		// Singleton Pattern
		_instance = this;

        // register events
        btnUnlock.onClick += ClickUnlock;
        btnPlay.onClick += ClickSelectBeast;
        btnPlay.onDisabledClick += DisabledClickPlay;

        btnEasy.onDisabledClick += DisabledClickEasy;
        btnHard.onDisabledClick += DisabledClickHard;
        btnInsane.onDisabledClick += DisabledClickInsane;

        btnSerumHealth.onClick += ClickSerum;
        btnSerumStrength.onClick += ClickSerum;
        btnSerumReroll.onClick += ClickSerum;

        GameHubUIManager.onClickBeasts += HandleClick_GameHub_Beasts;
        GameHubUIManager.onClickShop += HandleClick_GameHub_Shop;
        GameHubUIManager.onClickSettings += HandleClick_GameHub_Settings;

        LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;

        Serum.onInventoryUpdate += HandleEvent_Serum_InventoryUpdate;
        
        // reset text fields
        ResetDetails();

		// Calculate target avatar size percentages
		_avatarList = new List<GameObject>();

		// With Screen.height 1080 the list panel is 955.8 px and each avatar is 136.5 px tall and
		// equally wide. On a 1920 px wide screen the content panels get 1920 − 136.5 = 1783.5 px.
		// A sizeDelta of 0 on the other axis keeps the size given by the anchors.
		_panelAvatarListPixelHeight = Avatar_Panel_Percent_Of_Screen_Height * Screen.height;
		_avatarPixelHeight = _panelAvatarListPixelHeight / Avatars_Per_Screen;
		_avatarPixelWidth = _avatarPixelHeight;

		panelAvatarList_HIGH.GetComponent<RectTransform> ().sizeDelta = new Vector2 (_avatarPixelWidth, 0f);

		_panelContentPixelWidth = Screen.width - _avatarPixelWidth;

		panelContent_LOW.GetComponent<RectTransform> ().sizeDelta = new Vector2 (_panelContentPixelWidth, 0f);
		panelContent_HIGH.GetComponent<RectTransform> ().sizeDelta = new Vector2 (_panelContentPixelWidth, 0f);

        Close();
	}

	/// <summary>
	/// Removes the static event subscriptions added in Awake, so events raised after destruction no
	/// longer call into this object.
	/// </summary>
	void OnDestroy() {
        GameHubUIManager.onClickBeasts -= HandleClick_GameHub_Beasts;
        GameHubUIManager.onClickShop -= HandleClick_GameHub_Shop;
        GameHubUIManager.onClickSettings -= HandleClick_GameHub_Settings;

        LoadingDoorsUIManager.onLoad_NewGame -= HandleLoad_NewGame;

        Serum.onInventoryUpdate -= HandleEvent_Serum_InventoryUpdate;
	}

	/// <summary>
	/// Scales the background platform from the content width and screen height, dividing by
	/// canvas4's x scale to cancel the parent scaling. The preview and lock-effect loaders then get
	/// 2.85 times that scale. It relies on _panelContentPixelWidth, which Awake has already set.
	/// </summary>
	void Start() {

        SetSortingDetails(backgroundPlatform, "Canvas4", 2);

        float parentScale = CanvasManager.instance.canvas4.transform.localScale.x;
        float ourScale = 1 / parentScale;

        const float image_width = 0.3958819f;
        float image_target_screen_percent = 0.1989122f;

        float screen_height = Screen.height;

        float targetHeight = image_width * screen_height;
        // factor is how many targetHeight lengths fit across the content panel, so a wider content
        // panel yields a larger platform.
        float factor = _panelContentPixelWidth / targetHeight;

        float scale = ourScale * image_target_screen_percent * factor;

        backgroundPlatform.transform.localScale = new Vector3(scale, scale, 1);
        scale *= 2.85f;

        Vector3 previewScale = new Vector3(scale, scale, 1);
        
        loaderBeastPreview.transform.localScale = previewScale;
        loaderLockEffects.transform.localScale = previewScale;
    }
	#endregion Unity Methods
	
	#region Private Methods
	/// <summary>
	/// Rejects buttons that are not avatars or lack beast data, clearing the panel and destroying
	/// previews. Otherwise ResetDetails(true) nulls _selectedAvatar and recycles the old preview,
	/// so the new selection must be stored after that call.
	/// </summary>
	private void ClickAvatar(EpicButton btn) {
        EpicButtonAvatar beastBtn = btn as EpicButtonAvatar;

        if (beastBtn == null) {
            Debug.LogWarning("Clicked Avatar Button is null");
            ResetDetails();
            return;
        }

        if(beastBtn.beastData == null) {
            Debug.LogWarning("Avatar " + beastBtn.name + " is missing a Beast Prefab!");
            ResetDetails();
            return;
        }

        ResetDetails(true);

        _selectedAvatar = beastBtn;

        BeastData data = _selectedAvatar.beastData;

	    if(data != null) { 
	        textBeastName.text = data.beastName;
	        textBeastPower.text = data.description;
	        textHighscore.text = EpicUtils.formatNumberWithCommas(data.highScore);
	        textBestCombo.text = EpicUtils.formatNumberWithCommas(data.bestCombo);
	        textEnemiesKilled.text = EpicUtils.formatNumberWithCommas(data.enemiesKilled);
	        textWins.text = EpicUtils.formatNumberWithCommas(data.wins);
	        textUnlockBeastName.text = data.beastName;
	        textUnlockPrice.text = EpicUtils.formatNumberWithCommas(data.price);

            // Hard needs Normal completed and Insane needs Hard completed, unless the debug flag
            // unlocks all. A locked beast disables all three buttons.
            btnEasy.interactable = data.isUnlocked;
            btnHard.interactable = data.isUnlocked && (data.difficultyComplete >= Constants.Difficulty.Normal || EpicDebug.Unlock_All_Difficulties);
            btnInsane.interactable = data.isUnlocked && (data.difficultyComplete >= Constants.Difficulty.Hard || EpicDebug.Unlock_All_Difficulties);
            
            // update preselected difficulty
	        PreselectDifficulty ();
	        // Runs after PreselectDifficulty because it enables Play only when the difficulty
	        // group has a selected button.
	        UpdateButtons ();
	    }
	    CreateBeastPreview(_selectedAvatar.beastType);
    }	

    private void DisabledClickEasy(EpicButton btn) {
        PopupUIManager.instance.CreateDisabledPopup("Choose an unlocked Beast to play.");
	}

	private void DisabledClickHard(EpicButton btn) {
        PopupUIManager.instance.CreateDisabledPopup("Complete Normal to unlock. Grants 1.5x Scrap and BioBits.");
    }

	private void DisabledClickInsane(EpicButton btn) {
        PopupUIManager.instance.CreateDisabledPopup("Complete Hard to unlock. Grants 2x Scrap and BioBits.");
    }

    /// <summary>
    /// The serum is stored here because CompletePurchase_BuySerum, passed along with the event,
    /// reads _selectedSerum when invoked. A later serum click replaces it.
    /// </summary>
    private void ClickSerum(EpicButton btn) {
        _selectedSerum = btn as EpicButtonSerum;
        if (onClickBuySerum != null) {
            onClickBuySerum(_selectedSerum, CompletePurchase_BuySerum);
        }
    }

	private void ClickUnlock(EpicButton btn)
	{
		if (_selectedAvatar == null) {
			return;
		}
        if (onClickUnlockBeast != null) {
            onClickUnlockBeast(_selectedAvatar, CompletePurchase_UnlockSelectedBeast);
        }
	}

	/// <summary>
	/// Reads the current selections from the EpicButton groups rather than from _selectedAvatar,
	/// then hands beast type and difficulty to listeners.
	/// </summary>
	private void ClickSelectBeast (EpicButton btn) {
        if (onBeastSelect != null) {
            EpicButtonAvatar selectedBeastAvatar = (EpicButtonAvatar)EpicButton.GetSelectedBtnInGroup (EpicButton.BtnGroups.BeastAvatars);
            EpicButtonDifficulty selectedDifficulty = (EpicButtonDifficulty)EpicButton.GetSelectedBtnInGroup (EpicButton.BtnGroups.Difficulty);
            onBeastSelect(selectedBeastAvatar.beastType, selectedDifficulty.difficulty);
        }
	}

    private void DisabledClickPlay (EpicButton btn)
	{
        PopupUIManager.instance.CreateDisabledPopup("Choose an unlocked Beast to play.");
    }

	/// <summary>
	/// Clicks the button matching the beast's difficultyUnlocked; Normal and any value without its
	/// own case select Easy.
	/// </summary>
	private void PreselectDifficulty() {
		Constants.Difficulty difficultyUnlocked = _selectedAvatar.beastData.difficultyUnlocked;
		EpicButtonDifficulty difficultyButton = GetButtonByDifficulty(difficultyUnlocked);
		difficultyButton.SimulateClick ();
	}

	private EpicButtonDifficulty GetButtonByDifficulty(Constants.Difficulty difficulty) {
		switch (difficulty) {
			case Constants.Difficulty.Insane:
                return btnInsane;
            case Constants.Difficulty.Hard:
                return btnHard;
            case Constants.Difficulty.Normal:
            default:
                return btnEasy;
        }
	}

	#endregion Private Methods

	#region Event Handlers
    void HandleLoad_NewGame() {
        Close();
    }

    void HandleEvent_Serum_InventoryUpdate() {
        UpdateSerumCounts();
    }

	void HandleClick_GameHub_Settings () {
		Close ();
	}
    void HandleClick_GameHub_Beasts() {
		Open ();
	}
	void HandleClick_GameHub_Shop () {
		Close ();
	}	
	#endregion Event Handlers
	
	#region Public Interface
    /// <summary>
    /// Avatars are built only on the first call. Each later open clicks the stored avatar again,
    /// which refreshes its details and preview; with none stored, the first built avatar is
    /// clicked.
    /// </summary>
    public void Open ()
	{
	    beastSelect_LOW.SetActive(true);
	    beastSelect_HIGH.SetActive(true);

        if(!_initialized) { 
            BuildBeastAvatars();
            _initialized = true;
        }

		// auto select first beast if none is selected
		if (_selectedAvatar == null) {
			_avatarList [0].GetComponent<EpicButtonAvatar> ().SimulateClick ();
		}
		else {
			_selectedAvatar.SimulateClick ();
		}
        UpdateSerumCounts();
	    UpdateAvatarLocks();

		// Occurs only in specific game states
		TutorialManager.instance.ShowBeastSelectTutorial ();
	}
	void Close ()
	{
	    beastSelect_LOW.SetActive(false);
	    beastSelect_HIGH.SetActive(false);
	}
	private void HideSerums () {
		btnSerumHealth.gameObject.SetActive (false);
		btnSerumStrength.gameObject.SetActive (false);
		btnSerumReroll.gameObject.SetActive (false);
		textSerumHealth.gameObject.SetActive (false);
		textSerumStrength.gameObject.SetActive (false);
		textSerumReroll.gameObject.SetActive (false);
	}
	private void ShowSerums () {
		btnSerumHealth.gameObject.SetActive (true);
		btnSerumStrength.gameObject.SetActive (true);
		btnSerumReroll.gameObject.SetActive (true);
		textSerumHealth.gameObject.SetActive (true);
		textSerumStrength.gameObject.SetActive (true);
		textSerumReroll.gameObject.SetActive (true);
	}
	/// <summary>
	/// BeastManager may return null, in which case no preview is shown. Otherwise the preview is
	/// parented without keeping its world position, so it inherits the loader's scale. Its sprites
	/// go on Canvas4 at order 4, above the platform at order 2.
	/// </summary>
	private void CreateBeastPreview(BeastManager.BeastType beastType) {
		_activeBeastPreview = BeastManager.instance.CreateBeastPreview (beastType);
		if (_activeBeastPreview == null) {
			return;
		}
		_activeBeastPreview.transform.SetParent (loaderBeastPreview.transform, false);
		SetSortingDetails (_activeBeastPreview, "Canvas4", 4);
	}
	/// <summary>
	/// Clears all previews through BeastManager and then unloads unused assets. It does nothing
	/// when BeastManager has no instance.
	/// </summary>
	public void DestroyBeastPreview() {
		if(BeastManager.instance != null) {
			BeastManager.instance.DestroyBeastPreviews();
			Resources.UnloadUnusedAssets();
		}
	}	
	#endregion Public Interface

	#region Helper Methods
	/// <summary>
	/// Instantiates one avatar per prefab in BeastDataManager order and stacks them down from the
	/// top edge, each inset by its index times the avatar height. With 136.5 px avatars the third
	/// sits 273 px from the top. Each button joins the BeastAvatars group and calls ClickAvatar,
	/// and tempLock avatars are made non-interactable.
	/// </summary>
	private void BuildBeastAvatars() {
        int i = 0;
        foreach (GameObject avatarPrefab in BeastDataManager.instance.avatarPrefabList) {
            GameObject avatarInstance = Instantiate(avatarPrefab);
            EpicButtonAvatar avatarButton = avatarInstance.GetComponent<EpicButton>() as EpicButtonAvatar;
            if (avatarButton != null) {
                avatarButton.SetGroup(EpicButton.BtnGroups.BeastAvatars);
                avatarButton.onClick += ClickAvatar;

                if (avatarButton.tempLock) {
                    avatarButton.interactable = false;
                }
            }

            avatarInstance.transform.SetParent(panelAvatarList_HIGH.transform, false);
            avatarInstance.transform.localScale = Vector3.one;

			float position_y = _avatarPixelHeight * i;

			avatarInstance.GetComponent<RectTransform> ().SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, position_y, _avatarPixelHeight);
            UITools.SetAnchorsToCurrentPosition(avatarInstance);

            _avatarList.Add(avatarInstance);

            i++;
        }
	}

	/// <summary>
	/// Clears the selection, disables Play and empties every detail text. With recycleBeastPreview
	/// the current preview returns to ObjectPool. Without it, BeastManager removes all previews and
	/// unused assets are unloaded.
	/// </summary>
	private void ResetDetails (bool recycleBeastPreview = false) {
		_selectedAvatar = null;
		btnPlay.interactable = false;
		textBeastName.text = string.Empty;
		textUnlockBeastName.text = string.Empty;
		textBeastPower.text = string.Empty;
		textHighscore.text = string.Empty;
		textBestCombo.text = string.Empty;
		textEnemiesKilled.text = string.Empty;
		textWins.text = string.Empty;
		textUnlockPrice.text = string.Empty;

		if(recycleBeastPreview) {
			if(_activeBeastPreview != null) {
				ObjectPool.Recycle(_activeBeastPreview);
			}
		} else {
			DestroyBeastPreview();
		}
    }

    /// <summary>
    /// GetComponentsInChildren without arguments skips inactive children, so sprites under inactive
    /// objects keep their old sorting.
    /// </summary>
    private void SetSortingDetails(GameObject sortObject, string sortingLayerName, int sortingOrder) {
        SpriteRenderer[] sprites = sortObject.GetComponentsInChildren<SpriteRenderer>();
        foreach(SpriteRenderer sprite in sprites) {
            sprite.sortingLayerName = sortingLayerName;
            sprite.sortingOrder = sortingOrder;
        }
    }

	public void UpdateSerumCounts () {
		textSerumHealth.text = EpicUtils.formatNumberWithCommas (btnSerumHealth.serum.inventoryCount);
		textSerumStrength.text = EpicUtils.formatNumberWithCommas (btnSerumStrength.serum.inventoryCount);
		textSerumReroll.text = EpicUtils.formatNumberWithCommas(btnSerumReroll.serum.inventoryCount);
    }

	/// <summary>
	/// Refreshes the lock visuals and maxed star for every built avatar; entries without an
	/// EpicButtonAvatar are logged and skipped.
	/// </summary>
	private void UpdateAvatarLocks () {
		for(int i=0;i<_avatarList.Count;i++) {
			EpicButtonAvatar avatar = _avatarList [i].GetComponent<EpicButtonAvatar>();

			if (avatar == null) {
				Debug.LogError ("Avatar is Null when attempting to update locks");
				continue;
			}

			if (avatar.isUnlocked) {
				avatar.ShowAsUnlocked ();
			}
			else {
				avatar.ShowAsLocked ();
			}

			avatar.imageStar.SetActive (avatar.isMaxed);
		}
    }

    /// <summary>
    /// For an unlocked beast, Play is enabled only when a difficulty button is selected. With none
    /// selected, the method returns before ShowSerums and leaves the serums as they were. A locked
    /// beast shows the lock panel and effects, disables Play and hides the serums.
    /// </summary>
    private void UpdateButtons()
    {
        if (_selectedAvatar == null) {
            return;
        }

        if (_selectedAvatar.isUnlocked) {
			panelLocked.SetActive (false);
			loaderLockEffects.SetActive (false);

            EpicButtonDifficulty difficultyButton = (EpicButtonDifficulty) EpicButton.GetSelectedBtnInGroup(EpicButton.BtnGroups.Difficulty);
            if (difficultyButton == null) {
                btnPlay.interactable = false;
                return;
            }
            else {
                btnPlay.interactable = true;
            }
			ShowSerums ();
        }
        else {
			panelLocked.SetActive (true);
			loaderLockEffects.SetActive (true);
			btnPlay.interactable = false;
			HideSerums ();
		}
    }

    #endregion Helper Methods
    /// <summary>
    /// Passed as the callback with onClickBuySerum; it buys whichever serum was clicked last.
    /// </summary>
    public void CompletePurchase_BuySerum() {
        if (_selectedSerum == null) {
            Debug.LogError("Attempting to unlock a null Serum!");
            return;
        }

        _selectedSerum.serum.Purchase();
    }

    /// <summary>
    /// After unlocking, the avatar is clicked again so ClickAvatar refills the details, difficulty
    /// buttons and lock state. Two explosion particles then play at the particle loader on Canvas4
    /// (orders 6 and 5), along with a sound.
    /// </summary>
    public void CompletePurchase_UnlockSelectedBeast() {
        if (_selectedAvatar == null) {
            Debug.LogError("Attempting to unlock a null beast!");
            return;
        }
        _selectedAvatar.Unlock();
		_selectedAvatar.SimulateClick ();
        ParticleManager.instance.CreateParticle(ParticleManager.ParticleType.DebrisExplodeFull, Vector2.zero, 0, loaderParticles, loaderParticles, true, "Canvas4", 6);
        ParticleManager.instance.CreateParticle(ParticleManager.ParticleType.BombExplodeLarge, Vector2.zero, 0, loaderParticles, loaderParticles, true, "Canvas4", 5);
        AudioManager.instance.PlaySound(AudioManager.instance.explodeClip);
    }

	#region Events
	public delegate void BeastSelectEvent (BeastManager.BeastType beastType, Constants.Difficulty difficulty);
    public delegate void BeastSelectUIEvent();
    /// <summary>
    /// The ConfirmFunction argument carries the CompletePurchase method of this manager that
    /// finishes the purchase.
    /// </summary>
    public delegate void BeastSelectUISerumEvent(EpicButtonSerum serum, ConfirmUIManager.ConfirmFunction function);
    public delegate void BeastSelectUnlockEvent(EpicButtonAvatar beastAvatar, ConfirmUIManager.ConfirmFunction function);

    #endregion Events

    #region Accessors
    public static BeastSelectUIManager instance {
		get {
			return _instance;
		}
	}
	#endregion Accessors
}
