using static EpicUtils;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Overlay that slides down a wave panel, shows wave progress lights and waits for a tap or Space.
/// </summary>
public class LoadingOverlayUIManager : MonoBehaviour {

	[Header("Top Panel")]
	public RectTransform panelTop;
	public Text textWaveName;
	public RectTransform panelWaveProgress;
	public Animator animatorWaveLightBulb1;
	public Animator animatorWaveLightBulb2;
	public Animator animatorWaveLightBulb3;
	public Animator animatorWaveLightBulb4;
	public Animator animatorWaveLightBulb5;
	public Animator animatorWaveLightBulb6;
	public Animator animatorWaveLightBulb7;
	public Animator animatorWaveLightBulb8;
	public Animator animatorWaveLightSkull9;


	[Header("Touch Panel")]
	public GameObject panelTapToContinue;
	public EpicButton btnTapToContinue;


	[Header("Tap To Continue / Loading")]
	public GameObject panelLoading;
	public Animator animatorTapToContiue;
	public Text textLoading;

	private bool _ready;

	private static LoadingOverlayUIManager _instance;
	public static LoadingOverlayUIManager instance {
		get {
			return _instance;
		}
	}


	//////////////////////////////////////////////////
	//////////////////////////////////////////////////
	///	Monobehaviour Methods
	//////////////////////////////////////////////////
	//////////////////////////////////////////////////

	void Awake() {
		_instance = this;

		btnTapToContinue.onClick += ClickTapToContinue;

		// Starts closed; Open and ShowLoading bring it back.
		Close();
	}


	private void Update() {
		if(Input.GetKeyDown(KeyCode.Space)) {
			// Space works as a tap, also while the button is not interactable; it only sets the
			// flag read by WaitForTap.
			ClickTapToContinue(btnTapToContinue);
		}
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

		// reset values to loading
		textLoading.text = "Loading...";
	}


	/// <summary>
	/// Close this instance.
	/// </summary>
	public void Close() {
		gameObject.SetActive(false);
	}


	/// <summary>
	/// Shows the panel in full loading state.
	/// </summary>
	public void ShowLoading() {
		// reset the label
		textLoading.text = "Loading...";

		// disable top panel and toggle on loading panel
		panelTop.gameObject.SetActive(false);
		panelLoading.gameObject.SetActive(true);

		ToggleTapToContinue(false);
		gameObject.SetActive(true);
	}


	/// <summary>
	/// Slides the loading panel in from the top of the screen.
	/// </summary>
	/// <returns>Coroutine</returns>
	/// <param name="wave">Wave, used to highlight wave progress lights.</param>
	public IEnumerator SlideInRoutine(int wave) {
		Open();

		// toggle on loading panel
		panelLoading.SetActive(true);

		// toggle on top panel
		panelTop.gameObject.SetActive(true);

		// update wave name
		textWaveName.text = (wave == WaveManager.First_Wave) ? "Containment" : (WaveManager.instance.currentArea.name);

		// start the top panel off screen
		MoveTopPanelOffScreen();

		// Slide panel onto screen
		float startTime = Time.realtimeSinceStartup;
		// Slides from Screen.height to 0 over half a real second; a panel already at or below 0
		// skips the slide.
		while(panelTop.anchoredPosition.y > 0) {
			float percentComplete = (Time.realtimeSinceStartup - startTime) / 0.5f;
			float yPosition = Mathf.Clamp((1 - percentComplete) * Screen.height, 0, Screen.height);

			panelTop.anchoredPosition = new Vector2(0, yPosition);


			yield return null;
		}

		// The lights update only once the panel is in place, so their triggers play in view.
		UpdateWaveLights(wave);

		// pause on panel for 2 seconds
		yield return new WaitForRealSeconds(2);
	}


	/// <summary>
	/// Slides the loading panel off the top of the screen.
	/// </summary>
	public IEnumerator SlideOutRoutine() {
		// disable loading panel
		panelLoading.SetActive(false);

		float startTime = Time.realtimeSinceStartup;
		float duration = 0.75f;

		// Panel rises at Screen.height per 0.75 seconds and is then snapped to exactly the top
		// edge.
		while(panelTop.anchoredPosition.y < Screen.height) {
			// calculate percent complete.
			float percentComplete = (Time.realtimeSinceStartup - startTime) / duration;

			Vector2 newPosition = new Vector2(0, percentComplete * Screen.height);

			// move panel
			panelTop.anchoredPosition = newPosition;

			yield return null;
		}

		MoveTopPanelOffScreen();

		// hide top panel
		panelTop.gameObject.SetActive(false);
	}



	//////////////////////////////////////////////////
	//////////////////////////////////////////////////
	///	Top Panel Methods
	//////////////////////////////////////////////////
	//////////////////////////////////////////////////


	/// <summary>
	/// Handles a user tapping on the continue button.
	/// Disables the additional buttons(if shown).
	/// </summary>
	/// <param name="btn">EpicButton that was clicked.</param>
	private void ClickTapToContinue(EpicButton btn) {
		// hide the tap panel
		ToggleTapToContinue(false);

		// set ready to true.
		_ready = true;
	}


	/// <summary>
	/// Moves the top panel off screen.
	/// </summary>
	private void MoveTopPanelOffScreen() {
		panelTop.anchoredPosition = new Vector2(0, Screen.height);
	}


	/// <summary>
	/// Toggles the tap to continue.
	/// </summary>
	/// <param name="show">Whether to show the tap to continue button.</param>
	private void ToggleTapToContinue(bool show) {
		if(show) {
			textLoading.text = "Tap To Continue";
			animatorTapToContiue.SetBool("TapToContinue", true);
		}
		
		btnTapToContinue.interactable = show;
		panelTapToContinue.SetActive(show);
	}


	/// <summary>
	/// Shows the tap to continue button and waits for the user to tap it.
	/// </summary>
	/// <returns>Nothing</returns>
	public IEnumerator WaitForTap() {
		// Cleared first so a tap made before this wait doesn't count.
		_ready = false;
		ToggleTapToContinue(true);

		// wait until user taps tap button
		while(!_ready) {
			yield return null;
		}
	}


	/// <summary>
	/// Updates the wave progress lights.
	/// </summary>
	/// <param name="wave">Current wave.</param>
	public void UpdateWaveLights(int wave) {
		// Lights are numbered 1 to 9. For wave 5: lights 1 to 3 complete, 4 explodes, 5 activates,
		// 6 to 9 incomplete.
		for(int i = 1; i <= WaveManager.Max_Waves_Per_Run; i++) {
			Animator anim = GetLightAnimatorByWave(i);
			int previousWave = wave - 1;

			if(i < previousWave) {
				anim.SetTrigger("Complete");
			}
			else if(i == previousWave) {
				anim.SetTrigger("Explode");
			}
			else if(i == wave) {
				anim.SetTrigger("Activate");
			}
			else if(i > wave) {
				anim.SetTrigger("Incomplete");
			}
		}
	}


	/// <summary>
	/// Gets the light animator by wave.
	/// </summary>
	/// <returns>The light animator by wave.</returns>
	/// <param name="wave">Wave.</param>
	private Animator GetLightAnimatorByWave(int wave) {
		switch(wave) {
		case 1:
			return animatorWaveLightBulb1;
		case 2:
			return animatorWaveLightBulb2;
		case 3:
			return animatorWaveLightBulb3;
		case 4:
			return animatorWaveLightBulb4;
		case 5:
			return animatorWaveLightBulb5;
		case 6:
			return animatorWaveLightBulb6;
		case 7:
			return animatorWaveLightBulb7;
		case 8:
			return animatorWaveLightBulb8;
		case 9:
			return animatorWaveLightSkull9;
		default:
			// Only 1 to 9 have lights; any other number returns null.
			return null;
		}
	}
}
