/*
 * Shows the settings button only while a wave beyond the tutorial is in play, and passes its
 * clicks on through a static event. Awake stores the instance, subscribes to the button and to the
 * game's events, then starts hidden. A wave start opens it, and loading a new game, giving up,
 * killing a wave's last enemy or the beast dying closes it.
 */
using UnityEngine;


public class OptionsUIManager : MonoBehaviour
{

	public EpicButton btnSettings;

	public delegate void OptionsUIEvent();
	/// <summary>
	/// Raised on each button click; with no subscribers the click is ignored.
	/// </summary>
	public static OptionsUIEvent onClickSettings;

	private static OptionsUIManager _instance = null;
	public static OptionsUIManager instance { get { return _instance; } }

	// Use this for initialization
	void Awake ()
	{
		// If more than one instance wakes, the last one to run Awake is stored.
		_instance = this;

		btnSettings.onClick += ClickSettings;

		// Handlers are static events, removed in OnDestroy.
		SettingsUIManager.onClickGiveUp += HandleClick_Settings_Quit;

		LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;

		WaveManager.onWaveStart += HandleEvent_WaveStart;
		WaveManager.onLastEnemyKilled += HandleEvent_Wave_LastEnemyKilled;

		Beast.onDeath += HandleEvent_Beast_Death;

		// Stays hidden until a non-tutorial wave starts, for example wave 2 when the tutorial wave
		// is 1.
		Close ();
	}

	void OnDestroy ()
	{
		SettingsUIManager.onClickGiveUp -= HandleClick_Settings_Quit;

		LoadingDoorsUIManager.onLoad_NewGame -= HandleLoad_NewGame;

		WaveManager.onWaveStart -= HandleEvent_WaveStart;
		WaveManager.onLastEnemyKilled -= HandleEvent_Wave_LastEnemyKilled;

		Beast.onDeath -= HandleEvent_Beast_Death;
	}

	// open
	public void Open()
	{
		gameObject.SetActive (true);
	}

	// close
	public void Close()
	{
		gameObject.SetActive (false);
	}

	void ClickSettings(EpicButton btn)
	{
		if (onClickSettings != null)
			onClickSettings ();
	}

	void HandleLoad_NewGame()
	{
		Close ();
	}

	void HandleClick_Settings_Quit()
	{
		Close ();
	}

	void HandleEvent_WaveStart(int currentWave)
	{
		// The tutorial wave never shows the button.
		if (currentWave > WaveManager.Tutorial_Wave)
			Open ();
	}

	void HandleEvent_Wave_LastEnemyKilled()
	{
		Close ();
	}

	void HandleEvent_Beast_Death()
	{
		Close ();
	}

}
