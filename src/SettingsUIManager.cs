/*
 * Runs the settings panel, which starts closed, opens on settings clicks from the options and game
 * hub screens, and closes on the hub's beasts and shop clicks. Each open shows one of two button
 * sets, chosen by whether the active beast is alive: continue and give up during play, or info,
 * help, support, links, exit and delete-save otherwise. Buttons either raise static events for
 * other screens or open links. Audio toggles write to AudioManager, and AudioManager's change
 * events write back to the toggles.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsUIManager : MonoBehaviour 
{
    public delegate void SettingsUIEvent();

    public Toggle toggleMusic;
    public Toggle toggleSound;
    public Text textVersion;
    public Text textWarning;

    public EpicButton btnSystemInfo;
    public EpicButton btnHelpFAQ;
    public EpicButton btnContactSupport;
    public EpicButton btnOtherGames;
    public EpicButton btnContinueEscape;
    public EpicButton btnGiveUp;
    public EpicButton btnExitBioBeasts;
    public EpicButton btnDeleteSave;

    public static SettingsUIEvent onOpen;
    public static SettingsUIEvent onClickGiveUp;
    public static SettingsUIEvent onClickClose;
    public static SettingsUIEvent onClickDeleteSave;
    private static SettingsUIManager _instance;

	public static SettingsUIManager instance
	{
		get
		{
			return _instance;
		}
	}

    #region Mono

	private void Awake()
	{        
		_instance = this;
        
        btnSystemInfo.onClick += ClickSystemInfo;
        btnHelpFAQ.onClick += ClickHelpFAQ;
        btnContactSupport.onClick += ClickContactSupport;
        btnOtherGames.onClick += ClickOtherGames;
        btnContinueEscape.onClick += ClickContinueEscape;
        btnGiveUp.onClick += ClickGiveUp;
        btnExitBioBeasts.onClick += ClickExitBioBeasts;
        btnDeleteSave.onClick += ClickDeleteSave;


        OptionsUIManager.onClickSettings += HandleClick_Options_Settings;
        GameHubUIManager.onClickSettings += HandleClick_GameHub_Settings;
        GameHubUIManager.onClickBeasts += HandleClick_GameHub_Beasts;
        GameHubUIManager.onClickShop += HandleClick_GameHub_Shop;
        AudioManager.onMusicEnabledChange += HandleEvent_AudioManager_MusicEnabledChange;
        AudioManager.onSoundEnabledChange += HandleEvent_AudioManager_SoundEnabledChange;

        toggleSound.onValueChanged.AddListener(ClickToggleSound);
        toggleMusic.onValueChanged.AddListener(ClickToggleMusic);
        // Closing in Awake means Start and Update first run on the first Open.
        Close();
	}

    private void Start()
    {
        // Set in Start, which runs after the scene's Awake calls, so GameManager.instance has been
        // given the chance to be set; because Awake closes the panel, this happens on first open.
        this.textVersion.text = "Version " + GameManager.instance.Version_String;
    }

    /// <summary>
    /// Update runs only while the panel is active, so Escape has an effect only while it is open.
    /// </summary>
    private void Update()
    {
        // escape key - same as hitting the continue button
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GameManager.instance.isActiveBeastAlive)
            {
                // Escape goes through the continue button, so it closes the panel and raises
                // onClickClose exactly as a click would.
                this.btnContinueEscape.SimulateClick();
            }
        }
    }

    #endregion

	public void Close()
	{
		gameObject.SetActive(false);
	}   

	public void Open()
	{
		gameObject.SetActive(true);

        if (GameManager.instance.isActiveBeastAlive)
        {
            this.btnSystemInfo.gameObject.SetActive(false);
            this.btnHelpFAQ.gameObject.SetActive(false);
            this.btnContactSupport.gameObject.SetActive(false);
            this.btnOtherGames.gameObject.SetActive(false);
            this.btnContinueEscape.gameObject.SetActive(true);
            this.btnGiveUp.gameObject.SetActive(true);
            this.textWarning.gameObject.SetActive(false);
            this.btnExitBioBeasts.gameObject.SetActive(false);
            this.btnDeleteSave.gameObject.SetActive(false);
        }
        else
        {
            this.btnSystemInfo.gameObject.SetActive(true);
            this.btnHelpFAQ.gameObject.SetActive(true);
            this.btnContactSupport.gameObject.SetActive(true);
            this.btnOtherGames.gameObject.SetActive(true);
            this.btnContinueEscape.gameObject.SetActive(false);
            this.btnGiveUp.gameObject.SetActive(false);
            this.textWarning.gameObject.SetActive(true);
            this.btnExitBioBeasts.gameObject.SetActive(true);
            this.btnDeleteSave.gameObject.SetActive(true);
        }

        if (onOpen != null)
        {
            // Raised after the button set is chosen, so listeners see the panel in its final
            // layout.
            onOpen();
        }
	}

    void ClickGiveUp(EpicButton btn)
    {
        // Closes before raising onClickGiveUp, so listeners run with the panel already hidden.
        this.Close();
        if (onClickGiveUp != null)
        {
            onClickGiveUp();
        }
    }

    void ClickExitBioBeasts(EpicButton btn)
    {
        ConfirmUIManager.instance.OpenQuitConfirm();
    }

    /// <summary>
    /// Raises the event without closing the panel; confirmation and deletion are left to listeners.
    /// </summary>
    void ClickDeleteSave(EpicButton btn)
    {
        if (onClickDeleteSave != null)
        {
            onClickDeleteSave();
        }
    }

    void ClickContinueEscape(EpicButton btn)
    {
        this.Close();
        if (onClickClose != null)
        {
            onClickClose();
        }
    }

    void ClickHelpFAQ(EpicButton btn)
    {
        Application.OpenURL("http://help.game-studio.example/help/");
    }

    /// <summary>
    /// Opens a mail link with an escaped subject and a body that ends with the same system report
    /// the info button shows.
    /// </summary>
    void ClickContactSupport(EpicButton btn)
    {
        string email      = "support@game-studio.example";
        string subject    = this.EscapeString("BioBeasts Support");
        string systemInfo = this.GetSystemInfo();
        string body       = "Please explain the issue you're having in detail below\n" +
                            "----------------------------------------\n" +
                            "\n" +
                            "Your message...\n" +
                            "\n" +
                            "----------------------------------------\n" + systemInfo;

        string escapedBody = this.EscapeString(body);
        
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + escapedBody);
    }

    void ClickOtherGames(EpicButton btn)
    {
        Application.OpenURL("http://www.game-studio.example");
    }

    string EscapeString(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    string GetSystemInfo()
    {
        string systemInfo = string.Empty;
        systemInfo += "Game Version: " + GameManager.instance.Version_String + "\n\n";
        systemInfo += "Device Model: " + SystemInfo.deviceModel + "\n";
        systemInfo += "OS: " + SystemInfo.operatingSystem + "\n\n";
        systemInfo += "Processor: " + SystemInfo.processorType + "\n";
        systemInfo += "System Memory: " + SystemInfo.systemMemorySize + "\n\n";
        systemInfo += "Gfx Name: " + SystemInfo.graphicsDeviceName + "\n";
        systemInfo += "Gfx Version: " + SystemInfo.graphicsDeviceVersion + "\n";
        systemInfo += "Gfx Vendor: " + SystemInfo.graphicsDeviceVendor + "\n";
        systemInfo += "Gfx Memory: " + SystemInfo.graphicsMemorySize + "\n";
        systemInfo += "Max Texture: " + SystemInfo.maxTextureSize + "\n";
        systemInfo += "NPOT Support: " + SystemInfo.npotSupport + "\n\n\n";
        return systemInfo;
    }

    void ClickSystemInfo(EpicButton btn)
    {   
        string systemInfo = this.GetSystemInfo();        
        systemInfo        += "Tap To Continue";
        // Appends a dismiss line and shows the report as a style-3 tutorial notification with no
        // callback.
        TutorialUIManager.instance.ShowSimpleNotification(TutorialUIManager.LayoutStyle.Style3, new Layout3Params(systemInfo), null);
    }

    #region Toggles

    public void ClickToggleSound(bool isEnabled)
    {
        // The confirm sound plays only when turning sound on, after the flag is set.
        AudioManager.instance.isSoundEnabled = isEnabled;

        if (isEnabled)
        {
            AudioManager.instance.PlayUISound(AudioManager.UISoundTypes.Standard);
        }
    }

    public void ClickToggleMusic(bool isEnabled)
    {
        AudioManager.instance.isMusicEnabled = isEnabled;

        if (isEnabled)
        {
            AudioManager.instance.PlayUISound(AudioManager.UISoundTypes.Standard);
        }
    }

    #endregion

    #region Event Handlers

    private void HandleClick_Options_Settings()
    {
        Open();
    }

    private void HandleClick_GameHub_Settings()
    {
        Open();
    }

    private void HandleClick_GameHub_Beasts()
    {
        Close();
    }

    private void HandleClick_GameHub_Shop()
    {
        Close();
    }

    void HandleEvent_AudioManager_SoundEnabledChange(bool isEnabled)
    {
        // Setting isOn fires the toggle's onValueChanged when the value differs, which runs
        // ClickToggleSound and writes the same value back to AudioManager.
        toggleSound.isOn = isEnabled;
    }

    void HandleEvent_AudioManager_MusicEnabledChange(bool isEnabled)
    {
        toggleMusic.isOn = isEnabled;
    }

    #endregion
}
