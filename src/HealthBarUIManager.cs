using static EpicUtils;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the creature's health as a fixed pool of hearts built once, toggled and centred on each
/// health change.
/// </summary>
public class HealthBarUIManager : MonoBehaviour {

	/// <summary>
	/// Upper bound on hearts; a maxHealth above this shows only this many, and GetHealthHeart would
	/// throw for any index at or past it.
	/// </summary>
	const int Max_Potential_Health = 15;

	public Canvas canvas;
	public GameObject heartLoader;
	public RectTransform heartLoaderRectTransform;
	public GameObject healthHeartPrefab;
	public CanvasGroup canvasGroup;

	private List<GameObject> _healthHearts;
	private Rect _healthLoaderRect;
	private float _heartHeight;
	private float _heartWidth;

	private static HealthBarUIManager _instance;
	public static HealthBarUIManager instance {
		get {
			return _instance;
		}
	}


	//////////////////////////////////////////////////
	//////////////////////////////////////////////////
	///	Monobehaviour Methods
	//////////////////////////////////////////////////
	//////////////////////////////////////////////////

	private void Awake() {
		// Static access point; a second instance in the scene replaces the first.
		_instance = this;

		// Subscribed in Awake but the hearts are built in Start, so a health event fired before
		// Start would index an empty list.
		Beast.onHealthChange += HandleEvent_Beast_HealthChange;
		LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;

	}

	private void Start() {
		CreateHealthHearts();
		// Hidden until a new game loads; Awake has already subscribed, so the handlers still run
		// while inactive.
		Close();
	}


	//////////////////////////////////////////////////
	//////////////////////////////////////////////////
	///	Interface
	//////////////////////////////////////////////////
	//////////////////////////////////////////////////

	/// <summary>
	/// Close this instance.
	/// </summary>
	public void Close() {
		gameObject.SetActive(false);
	}


	/// <summary>
	/// Open this instance.
	/// </summary>
	public void Open() {
		gameObject.SetActive(true);
		Show();
	}


	/// <summary>
	/// Show this instance.
	/// </summary>
	public void Show() {
		canvasGroup.alpha = 1;
	}


	/// <summary>
	/// Hide this instance.
	/// </summary>
	public void Hide() {
		canvasGroup.alpha = 0;
	}



	//////////////////////////////////////////////////
	//////////////////////////////////////////////////
	///	Setup Methods
	//////////////////////////////////////////////////
	//////////////////////////////////////////////////

	/// <summary>
	/// Creates Max_Potential_Health hearts.
	/// </summary>
	private void CreateHealthHearts() {
		_healthHearts = new List<GameObject>(Max_Potential_Health);

		// Calculate how wide each heart should be.
		HealthHeart heart = healthHeartPrefab.GetComponent<HealthHeart>();
		Sprite sprite = heart.healthHeartFullImage.sprite;
		float height = sprite.rect.height;
		float width = sprite.rect.width;
		// Keeps the sprite's proportions: a 40x32 sprite in a 64-pixel-tall loader gives hearts 80
		// pixels wide.
		float whRatio = width / height;
		_healthLoaderRect = heartLoaderRectTransform.GetRectTransformPixelSize();
		_heartHeight = _healthLoaderRect.height;
		_heartWidth = whRatio * _heartHeight;

		for(int i = 0; i < Max_Potential_Health; i++) {
			GameObject newHeart = Object.Instantiate(healthHeartPrefab);
			newHeart.transform.SetParent(heartLoader.transform, false);
			// Offset each heart along the x axis.
			Vector2 originalPosition = newHeart.GetComponent<RectTransform>().anchoredPosition;
			// Hearts sit side by side with no gap; heart i starts at i heart widths from the
			// prefab's own position.
			float offsetX = _heartWidth * i;
			newHeart.GetComponent<RectTransform>().anchoredPosition = new Vector2(originalPosition.x + offsetX, originalPosition.y);
			_healthHearts.Add(newHeart);
		}
	}


	/// <summary>
	/// Gets the heart at the specified index.
	/// Only loads the GameObject component, and will 
	/// not load any other components(multiple calls to this
	/// within the same loop could be expensive).
	/// </summary>
	/// <returns>GameOject with a health heart component.</returns>
	/// <param name="index">The health index to load.</param>
	private GameObject GetHealthHeart(int index) {
		return _healthHearts[index];
	}



	//////////////////////////////////////////////////
	//////////////////////////////////////////////////
	///	Event Handlers
	//////////////////////////////////////////////////
	//////////////////////////////////////////////////

	private void HandleLoad_NewGame() {
		Open();
	}

	/// <summary>
	/// Transition hearts(if necessary) when the beasts health changes.
	/// Also, shift the loader to center the visible hearts.
	/// </summary>
	private void HandleEvent_Beast_HealthChange(int health, int maxHealth) {
		for(int i = 0; i < Max_Potential_Health; i++) {
			GameObject heart = GetHealthHeart(i);
			HealthHeart heartComp = heart.GetComponent<HealthHeart>();

			// Turn off heart if beyond the max health allowed.
			if(maxHealth > i) {

				// Turn on heart if it is currently off.
				if(!heart.activeSelf) {
					heart.SetActive(true);
				}

				// Update the animator.
				if(heartComp.healthHeartAnimator != null) {
					// Every visible heart gets the same overall health value, not its own index.
					heartComp.healthHeartAnimator.SetInteger("CurrentHealth", health);
				}

				// Transition heart based on health.
				if(health > i) {
					// Only transitions on a state change, so repeated events with the same health
					// don't restart the animation.
					if(!heartComp.isFull) {
						heartComp.TransitionToFull();
					}
				}
				else {
					if(heartComp.isFull) {
						heartComp.TransitionToEmpty();
					}
				}
			}
			else {
				heart.SetActive(false);
			}
		}

		// Shift the health heart loader to center the hearts.
		float shiftAmount = (maxHealth * _heartWidth) / 2 - (_heartWidth / 2);
		heartLoader.MoveTo(new Vector2(-shiftAmount, 0));
	}

}
