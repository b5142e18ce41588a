using static EpicUtils;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives the closing and opening doors and the ordered steps between them for a new game, the next
/// wave, victory, death and the return to the hub.
/// </summary>
public class LoadingDoorsUIManager : MonoBehaviour {

	/// <summary>
	/// Door moves use this minus 0.1, so they finish about 0.8 real seconds after starting;
	/// SkipBeastSelectRoutine waits the full value.
	/// </summary>
	private const float Door_Animation_Duration = 0.9f;

	public GameObject imageDisabler;
	public GameObject imageLeftDoor;
	public GameObject imageRightDoor;
	public Animator doorLightAnimator;

	public delegate void LoadingEvent();
	public static LoadingEvent onLoad_NewGame;
	public static LoadingEvent onLoad_BeastSelect;
	public static LoadingEvent onLoad_Victory;
	public static LoadingEvent onLoad_SkipBeastSelect;

	private RectTransform _leftDoorRectTransform;
	private RectTransform _rightDoorRectTransform;

	private static LoadingDoorsUIManager _instance;
	public static LoadingDoorsUIManager instance {
		get {
			return _instance;
		}
	}

	/// <summary>
	/// True only while the doors object is active and the input-blocking image is shown.
	/// </summary>
	public bool interfaceDisabled {
		get {
			return gameObject.activeSelf && imageDisabler.activeSelf;
		}
	}

	public float xDoorTransitionDistance {
		get {
			// Travel goes 10% past the half-width so a door is wholly off screen: on a 1000-pixel
			// screen, 600 pixels.
			return Screen.width / 2f + 0.1f * Screen.width;
		}
	}

	//////////////////////////////////////////////////
	//////////////////////////////////////////////////
	///	Monobehaviour Methods
	//////////////////////////////////////////////////
	//////////////////////////////////////////////////

	public void Awake() {
		_instance = this;

		// register event handlers
		TitleUIManager.onClickPlay += HandleClick_Title_Play;
		GameOverUIManager.onClickContinue += HandleClick_GameOver_Continue;
		WaveManager.onLastEnemyKilled += HandleEvent_WaveManager_LastEnemyKilled;
		// Static events keep a reference to this instance; nothing here unsubscribes them.
		Beast.onDeath += HandleEvent_Beast_Death;

		// set ui defaults
		imageDisabler.SetActive(false);

		_leftDoorRectTransform = imageLeftDoor.GetComponent<RectTransform>();
		_rightDoorRectTransform = imageRightDoor.GetComponent<RectTransform>();
	}

	private void Start() {
		// Starts with doors parked open but still enabled.
		SnapDoorsOpen(false);
	}


	//////////////////////////////////////////////////
	//////////////////////////////////////////////////
	///	Interface Methods
	//////////////////////////////////////////////////
	//////////////////////////////////////////////////

	/// <summary>
	/// Open this instance.
	/// </summary>
	public void Open() {
		gameObject.SetActive(true);
	}


	/// <summary>
	/// Close this instance.
	/// </summary>
	public void Close() {
		gameObject.SetActive(false);
	}



	//////////////////////////////////////////////////
	//////////////////////////////////////////////////
	///	New Game Doors
	//////////////////////////////////////////////////
	//////////////////////////////////////////////////

	/// <summary>
	/// Starts load new game coroutine.
	/// </summary>
	public void LoadNewGame() {
		StartCoroutine(LoadNewGameRoutine());
	}


	/// <summary>
	/// Handle the new game transitions.
	/// </summary>
	private IEnumerator LoadNewGameRoutine() {
		// close doors from center
		yield return StartCoroutine(CloseDoorsRoutine(true));

		// slide in load panel
		yield return StartCoroutine(LoadingOverlayUIManager.instance.SlideInRoutine(WaveManager.First_Wave));

		// Remove Beast Select Preview if there is one displayed.
		BeastSelectUIManager.instance.DestroyBeastPreview();

		// create active beast instance
		GameManager.instance.CreateBeastInstance();

		// fire load event
		if(onLoad_NewGame != null) {
			// Fired after the beast is created so listeners, such as the health bar opening, find
			// it in place.
			onLoad_NewGame();
		}
		
		// get ready for wave 1
		AsyncOperation unloader = Resources.UnloadUnusedAssets();
		// Unloading runs while the overlay covers the screen so any stall is hidden.
		while(!unloader.isDone) {
			yield return null;
		}

		// only want to start wave before open doors if this is the breakout tutorial.
		if(!EpicDebug.Skip_Breakout_Tutorial) {
			// The tutorial wave is prepared before the doors open only when the breakout tutorial
			// is not skipped.
			WaveManager.instance.PrepareTutorialWave();
		}

		// turn on the door lights
		ToggleDoorLights(true);

		// wait for tap to continue
		yield return StartCoroutine(LoadingOverlayUIManager.instance.WaitForTap());

		// float spring load panel off screen
		yield return StartCoroutine(LoadingOverlayUIManager.instance.SlideOutRoutine());

		// start wave
		WaveManager.instance.StartWave();

		// we have to enable the tutorial after the wave starts to get the enemies tutorial pointers.
		TutorialManager.instance.ShowStartGameTutorial();

		yield return StartCoroutine(OpenDoorsRoutine());
	}



	//////////////////////////////////////////////////
	//////////////////////////////////////////////////
	///	1. Wave over doors
	//////////////////////////////////////////////////
	//////////////////////////////////////////////////

	/// <summary>
	/// Handles the event from the waveManager when the last enemy is killed.
	/// </summary>
	private void HandleEvent_WaveManager_LastEnemyKilled() {
		StartCoroutine(LastEnemyKilledRoutine());
	}


	/// <summary>
	/// Handles when the last enemy is killed.
	/// Check if the final wave, or transition to next wave.
	/// </summary>
	private IEnumerator LastEnemyKilledRoutine() {
		// Blocks input for the whole end-of-wave sequence; on a normal wave it stays on until the
		// next door opening clears it.
		imageDisabler.SetActive(true);

		if(WaveManager.instance.isFinalWave) {
			// do victory actions
			if(GameManager.instance.activeBeastClass != null) {
				GameManager.instance.activeBeastClass.DoVictoryActions();
			}

			// wait three seconds for game to play out
			yield return new WaitForRealSeconds(3);
			
			// call game over transition
			GameManager.instance.GameOver(true);

			imageDisabler.SetActive(false);
		}
		else {
			// do the standard transition to the next wave

			if(GameManager.instance.activeBeastClass != null) {
				GameManager.instance.activeBeastClass.DoLastEnemyKilledActions();
			}

			WaveOverUIManager.instance.Open();
		}
	}


	/// <summary>
	/// Starts load next wave coroutine.
	/// </summary>
	public void LoadNextWave() {
		StartCoroutine(LoadNextWaveRoutine());
	}


	/// <summary>
	/// Handles the animations on both doors and the lights.
	/// </summary>
	private IEnumerator LoadNextWaveRoutine() {
		// close doors
		yield return StartCoroutine(CloseDoorsRoutine(false));

		// Update the wave manager to fit the new wave information.
		WaveManager.instance.UpdateNextWave(true);

		// slide in loading panel
		yield return StartCoroutine(LoadingOverlayUIManager.instance.SlideInRoutine(WaveManager.instance.currentWave));

		// get ready for the next wave
		WaveManager.instance.PrepareForNextWave(true, true);

		// Get next mutation options while still hidden.
		List<Mutation> newMutationOptions = MutationManager.instance.GetMutationChoices();

		// Do any asset cleanup, do this before open the doors to avoid frame rate choppiness.
		AsyncOperation unloader = Resources.UnloadUnusedAssets();
		while(!unloader.isDone) {
			yield return null;
		}

		// turn on the door lights
		ToggleDoorLights(true);

		// wait for tap to continue
		yield return StartCoroutine(LoadingOverlayUIManager.instance.WaitForTap());

		// float spring load panel off screen
		yield return StartCoroutine(LoadingOverlayUIManager.instance.SlideOutRoutine());

		yield return StartCoroutine(OpenDoorsRoutine());

		if(GameManager.instance.activeBeastClass != null) {
			GameManager.instance.activeBeastClass.DoWaveInitActions();

			// this delay is here so we have a slight pause before wavemanager fires onwave start.
			yield return new WaitForRealSeconds(0.25f);
		}

		WaveOverUIManager.instance.SlideInPanels(newMutationOptions);
	}




	//////////////////////////////////////////////////
	//////////////////////////////////////////////////
	///	Exit Game Doors
	//////////////////////////////////////////////////
	//////////////////////////////////////////////////


	/// <summary>
	/// Handle the event from the Beast class when the beast dies.
	/// </summary>
	private void HandleEvent_Beast_Death() {
		StartCoroutine(BeastDeathRoutine());
	}


	/// <summary>
	/// Handle beast death
	/// </summary>
	private IEnumerator BeastDeathRoutine() {
		imageDisabler.SetActive(true);

		// Cleanup happens right away, before the two-second pause and the game-over screen.
		GizmoManager.instance.CleanUp();

		// slight pause before game over
		yield return new WaitForRealSeconds(2);

		// trigger the game over as a loss
		GameManager.instance.GameOver(false);

		AsyncOperation unloader = Resources.UnloadUnusedAssets();
		while(!unloader.isDone) {
			yield return null;
		}

		imageDisabler.SetActive(false);
	}

	/// <summary>
	/// Triggered when a user clicks the continue button on the game over screen.
	/// </summary>
	private void HandleClick_GameOver_Continue(bool openShop) {
		LoadGameHub(true, openShop);
	}

	/// <summary>
	/// Triggered when user clicks the play button on the title screen.
	/// </summary>
	private void HandleClick_Title_Play() {
		// Until the end of the game has been seen, Play goes straight into a game without beast
		// select, unless the debug flag turns that off.
		if(!TutorialManager.instance.HasSeenEndOfGame() && !EpicDebug.Disable_Tutorial_Notifications) {
			SkipBeastSelect();
		}
		else {
			LoadGameHub(false);
		}
	}

	/// <summary>
	/// Sends the player directly to a new game, skipping the beast selection screen.
	/// </summary>
	private void SkipBeastSelect() {
		StartCoroutine(SkipBeastSelectRoutine());
	}

	/// <summary>
	/// Skipping the beast select has to wait for the beast select to fire prior to doing anything.  Since this is a
	/// title screen event, we have to allow the doors to finish opening before proceeding.
	/// </summary>
	/// <returns>The beast select routine.</returns>
	private IEnumerator SkipBeastSelectRoutine() {
		// Fire the load beast select event manually because we have to skip it for the first game.
		if(onLoad_SkipBeastSelect != null) {
			// Listeners run at once; the title only closes after the doors have had time to open.
			onLoad_SkipBeastSelect();
		}

		yield return new WaitForRealSeconds(Door_Animation_Duration);

		// Close the title screen.
		TitleUIManager.instance.Close();
	}


	/// <summary>
	/// Starts load end game coroutine.
	/// </summary>
	/// <param name="fromGameOver">Whether this is coming from the game over menu.</param>
	/// <param name="openShop">Whether to begin with the shop or beast select menu</param>
	private void LoadGameHub(bool fromGameOver, bool openShop = false) {
		StartCoroutine(LoadGameHubRoutine(fromGameOver, openShop));
	}


	/// <summary>
	/// Handles the transition back to the game hub, whether from start game, or game over.
	/// </summary>
	/// <param name="fromGameOver">If set to <c>true</c> game over triggered this method.</param>
	private IEnumerator LoadGameHubRoutine(bool fromGameOver, bool openShop = false) {
		// close doors from center
		yield return StartCoroutine(CloseDoorsRoutine(fromGameOver));

		// show loading screen
		LoadingOverlayUIManager.instance.ShowLoading();
		// one frame to draw the loading overlay
		yield return null;

		if(!fromGameOver) {
			// at beginning the title screen is active
			TitleUIManager.instance.Close();
		}
		else {
			// clean up and get hub ready to be loaded.
			GameManager.instance.EndCurrentGame();

			BattleControlsUIManager.instance.Close();
			HealthBarUIManager.instance.Close();
			OptionsUIManager.instance.Close();
			ScoreUIManager.instance.Close();
			BattleControlsTutorialUIManager.instance.Close();
			WaveProgressUIManager.instance.Close();
			GameOverUIManager.instance.Close();
		}

		// fire load event
		if(onLoad_BeastSelect != null) {
			onLoad_BeastSelect();
		}

		// Get Beast Select ready behind the scenes
		BeastManager.instance.PreloadBeastPreviews();

		// clean up unused assets
		// do this after everything is closed.
		AsyncOperation unloader = Resources.UnloadUnusedAssets();
		while(!unloader.isDone) {
			yield return null;
		}

		// intentionally leave this between the fire of the load event and the slide on complete 
		// so a frame can be passed to draw the new UI without appearing jittery
		if(openShop) {
			// Picks the hub's first page through its own button so the hub's normal click handling
			// runs.
			GameHubUIManager.instance.btnShop.SimulateClick();
		}
		else {
			GameHubUIManager.instance.btnBeasts.SimulateClick();
		}

		// switch the music to menu
		AudioManager.instance.PlayMainMenuMusic();

		// open up the doors
		yield return StartCoroutine(OpenDoorsRoutine());
	}








	//////////////////////////////////////////////////
	//////////////////////////////////////////////////
	///	Animation Methods
	//////////////////////////////////////////////////
	//////////////////////////////////////////////////

	/// <summary>
	/// Positions the doors where they are fully opened.
	/// Disable door objects if specified.
	/// </summary>
	/// <param name="disableDoors">If set to <c>true</c> disable door objects.</param>
	private void SnapDoorsOpen(bool disableDoors) {
		ToggleDoors(true);

		// Each door moves out by the full travel distance, left negative and right positive.
		_leftDoorRectTransform.MoveTo(new Vector2(-xDoorTransitionDistance, 0));
		_rightDoorRectTransform.MoveTo(new Vector2(xDoorTransitionDistance, 0));
		
		if(disableDoors) {
			ToggleDoors(false);
		}

		// turn off disabler
		imageDisabler.SetActive(false);
	}


	/// <summary>
	/// Positions the doors where they are fully closed.
	/// </summary>
	private void SnapDoorsClosed() {
		ToggleDoors(true);

		_leftDoorRectTransform.anchoredPosition = Vector2.zero;
		_rightDoorRectTransform.anchoredPosition = Vector2.zero;
	}


	/// <summary>
	/// Turns the specified door on or off.
	/// </summary>
	/// <param name="isEnabled">If set to <c>true</c> is enabled.</param>
	private void ToggleDoors(bool isEnabled) {
		imageLeftDoor.SetActive(isEnabled);
		imageRightDoor.SetActive(isEnabled);
	}


	/// <summary>
	/// Opens doors from closed to opened position.
	/// </summary>
	/// <returns>The doors routine.</returns>
	private IEnumerator OpenDoorsRoutine() {
		float startTime = Time.realtimeSinceStartup;
		float percentComplete = 0f;

		ToggleDoors(true);
		ToggleDoorLights(false);
		LoadingOverlayUIManager.instance.Close();

		while(percentComplete < 1) {
			// calculate percent complete.
			percentComplete = (Time.realtimeSinceStartup - startTime) / (Door_Animation_Duration - 0.1f);

			// translate percent into screen x coordinates, clamp to ensure never off screen.
			float xPosition = EpicUtils.Clamp(percentComplete * xDoorTransitionDistance, 0, xDoorTransitionDistance);

			// move doors
			_leftDoorRectTransform.MoveTo(new Vector2(-xPosition, 0));
			_rightDoorRectTransform.MoveTo(new Vector2(xPosition, 0));

			// call again next frame if not complete
			yield return null;
		}

		// turn off doors and disabler
		ToggleDoors(false);
		// Every routine that goes through here ends with input unblocked.
		imageDisabler.SetActive(false);
	}


	/// <summary>
	/// Closes the doors from open to closed.
	/// </summary>
	/// <param name="fadeMusic">Whether music should fade out.</param>
	private IEnumerator CloseDoorsRoutine(bool fadeMusic) {
		imageDisabler.SetActive(true);
		LoadingOverlayUIManager.instance.Close();

		// fade out music if needed
		if(fadeMusic) {
			AudioManager.instance.FadeOutMusic(0.5f);
		}

		// make sure doors are enabled
		ToggleDoors(true);

		// animate the doors
		float startTime = Time.realtimeSinceStartup;
		// Closing starts from the doors' current position, so a partly open door closes over less
		// time.
		float xTotalDistance = _rightDoorRectTransform.anchoredPosition.x;

		// If the doors are already closed the loop is skipped and nothing yields.
		while(_rightDoorRectTransform.anchoredPosition.x > 0) {
			// calculate percent complete.
			float percentComplete = (Time.realtimeSinceStartup - startTime) / (Door_Animation_Duration - 0.1f);

			// translate percent into screen x coordinates, clamp to ensure never off screen.
			float xPosition = EpicUtils.Clamp((1 - percentComplete) * xTotalDistance, 0, xTotalDistance);

			// move doors
			_leftDoorRectTransform.MoveTo(new Vector2(-xPosition, 0));
			_rightDoorRectTransform.MoveTo(new Vector2(xPosition, 0));

			yield return null;
		}
	}


	/// <summary>
	/// Toggles the door lights.
	/// </summary>
	/// <param name="on">If set to <c>true</c> on.</param>
	private void ToggleDoorLights(bool on) {
		doorLightAnimator.SetBool("On", on);
	}
}
