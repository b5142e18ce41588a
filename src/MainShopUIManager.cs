using static EpicUtils;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Mutation shop that lists one tier at a time and covers tiers the player can't buy yet with a
/// locked panel.
/// </summary>
public class MainShopUIManager : MonoBehaviour {

	/// <summary>
	/// The underlying int of each tier is compared directly with mutation shop tiers and the
	/// highest buyable tier.
	/// </summary>
	public enum ShopCategories {
		Tier0,
		Tier1,
		Tier2,
		Tier3,
		Tier4
	}

	private const int Vertical_Mutations_Per_Screen = 9;
	private const int Vertical_Shop_Categories_Per_Screen = 7;
	private const float Scroll_Column_Percent_Of_Screen_Width_Buffer = 0.010f;
	private const float Scroll_Column_Percent_Of_Screen_Height = 0.885f;
	private const float Category_Column_Percent_Of_Screen_Height = 0.885f;

	public GameObject listItemMutationPrefab;

	public GameObject panelListItemMutations;
	public GameObject panelShopCategories;
	public GameObject panelMutations;
	public GameObject panelLocked;

	public TextMeshProUGUI textLockedDetails;

	public EpicButtonShopCategory btnTier0;
	public EpicButtonShopCategory btnTier1;
	public EpicButtonShopCategory btnTier2;
	public EpicButtonShopCategory btnTier3;
	public EpicButtonShopCategory btnTier4;

	private List<ListItemMutation> _listAllItemMutations;
	private List<ListItemMutation> _listCurrentItemMutations;

	private float _optionPixelHeight;
	private float _totalScrollPanelHeight;
	private float _scrollAreaPixelHeight;

	private ShopCategories _currentCategory; // index 0 = top category


	private static MainShopUIManager _instance;
	public static MainShopUIManager instance {
		get {
			return _instance;
		}
	}

	public ListItemMutation firstListItemMutation {
		get {
			// Throws when the current tier has no items; callers check the count first.
			return _listCurrentItemMutations[0];
		}
	}

	private bool isCurrentCategoryLocked {
		get {
			int maxBuyableTier = MutationManager.instance.GetHighestBuyableMutationTier();
			int currentCategoryInt = (int)_currentCategory;
			// A tier is locked when it is above the highest buyable tier.
			return maxBuyableTier < currentCategoryInt;
		}
	}



	//////////////////////////////////////////////////
	//////////////////////////////////////////////////
	///	Monobehaviour Methods
	//////////////////////////////////////////////////
	//////////////////////////////////////////////////

	// Use this for initialization
	void Awake() {
		_instance = this;

		// register event handlers
		GameHubUIManager.onClickBeasts += HandleClick_GameHub_Beasts;
		GameHubUIManager.onClickShop += HandleClick_GameHub_Shop;
		GameHubUIManager.onClickSettings += HandleClick_GameHub_Settings;

		btnTier0.onClick += ClickTier0;
		btnTier1.onClick += ClickTier1;
		btnTier2.onClick += ClickTier2;
		btnTier3.onClick += ClickTier3;
		btnTier4.onClick += ClickTier4;

		MutationManager.onMutationLoadComplete += HandleEvent_MutationManager_MutationLoadComplete;

		// set ui defaults
		_currentCategory = ShopCategories.Tier0;
		// Sizes come from Screen size once, in Awake, so they don't follow a later change in
		// resolution.
		SetShopCategoryButtonsSizeAndPosition();

		_listAllItemMutations = new List<ListItemMutation>();
		_listCurrentItemMutations = new List<ListItemMutation>();

		// destroy all current list elements
		panelListItemMutations.DestroyAllChildren();
		panelLocked.SetActive(false);

		Close();
	}

	void OnDestroy() {
		GameHubUIManager.onClickBeasts -= HandleClick_GameHub_Beasts;
		GameHubUIManager.onClickShop -= HandleClick_GameHub_Shop;
		GameHubUIManager.onClickSettings -= HandleClick_GameHub_Settings;

		MutationManager.onMutationLoadComplete -= HandleEvent_MutationManager_MutationLoadComplete;
	}


	//////////////////////////////////////////////////
	//////////////////////////////////////////////////
	///	Interface
	//////////////////////////////////////////////////
	//////////////////////////////////////////////////

	/// <summary>
	/// Close the shop.
	/// </summary>
	public void Close() {
		gameObject.SetActive(false);
	}


	/// <summary>
	/// Open the shop.
	/// </summary>
	public void Open() {
		gameObject.SetActive(true);

		// open up the current category
		OpenCurrentCategory();

		// update tier lock states
		UpdateTierButtons();

		TutorialManager.instance.ShowMutationShopTutorial();
	}


	/// <summary>
	/// If the player has enough mutations, unlocks the next tier.
	/// Also, locks any new tiers that need to be locked after a reset.
	/// </summary>
	public void UpdateTierButtons() {
		int maxBuyableTier = MutationManager.instance.GetHighestBuyableMutationTier();

		btnTier0.ToggleLocked(false); // always unlocked
		btnTier1.ToggleLocked(false); // always unlocked
		btnTier2.ToggleLocked(maxBuyableTier < 2);
		btnTier3.ToggleLocked(maxBuyableTier < 3);
		btnTier4.ToggleLocked(maxBuyableTier < 4);
	}



	//////////////////////////////////////////////////
	//////////////////////////////////////////////////
	///	Locking Tiers Methods
	//////////////////////////////////////////////////
	//////////////////////////////////////////////////

	/// <summary>
	/// Hides the list and shows a locked message.
	/// </summary>
	private void UpdateLockedPanel() {
		int currentCategoryInt = (int)_currentCategory;

		// show the locked panel if this section is locked
		panelLocked.SetActive(isCurrentCategoryLocked);

		// update how many mutations are still needed
		int numberOfMutationsNeeded = MutationManager.instance.GetMutationsNeededToAccessTier(currentCategoryInt);
		// Singular for exactly one: "Unlock 1 more Mutation!", otherwise "Mutations!".
		textLockedDetails.text = "Unlock " + numberOfMutationsNeeded + " more " + ((numberOfMutationsNeeded == 1) ? "Mutation!" : "Mutations!");
	}




	//////////////////////////////////////////////////
	//////////////////////////////////////////////////
	///	Mutation Methods
	//////////////////////////////////////////////////
	//////////////////////////////////////////////////

	/// <summary>
	/// Handles a user clicking any Mutation category button.
	/// </summary>
	private void ClickTier0(EpicButton btn) {
		ChangeTier(ShopCategories.Tier0);
	}

	private void ClickTier1(EpicButton btn) {
		ChangeTier(ShopCategories.Tier1);
	}

	private void ClickTier2(EpicButton btn) {
		ChangeTier(ShopCategories.Tier2);
	}
	private void ClickTier3(EpicButton btn) {
		ChangeTier(ShopCategories.Tier3);
	}
	private void ClickTier4(EpicButton btn) {
		ChangeTier(ShopCategories.Tier4);
	}



	/// <summary>
	/// Changes the current tier to a new tier and redraws the list items.
	/// </summary>
	/// <param name="newTier">New tier to load.</param>
	private void ChangeTier(ShopCategories newTier) {
		// set current category
		_currentCategory = newTier;

		UpdateLockedPanel();

		DrawListItems(false, true);

		// The first item only opens when the tier can be bought and has items.
		if(!isCurrentCategoryLocked && _listCurrentItemMutations.Count > 0) {
			firstListItemMutation.SnapOpen(true);
		}
	}


	//////////////////////////////////////////////////
	//////////////////////////////////////////////////
	///	Event Handlers
	//////////////////////////////////////////////////
	//////////////////////////////////////////////////

	/// <summary>
	/// Triggered when a user clicks the shop button.
	/// </summary>
	private void HandleClick_GameHub_Shop() {
		Open();
	}

	/// <summary>
	/// Triggered when a user clicks the beast button.
	/// </summary>
	private void HandleClick_GameHub_Beasts() {
		Close();
	}

	/// <summary>
	/// Handles a user clicking the settings button.
	/// </summary>
	private void HandleClick_GameHub_Settings() {
		Close();
	}


	/// <summary>
	/// Handles the event from the mutation manager when mutations have loaded.
	/// </summary>
	private void HandleEvent_MutationManager_MutationLoadComplete() {
		Dictionary<int, Mutation> allMutations = MutationManager.instance.GetAllMutations();

		_scrollAreaPixelHeight = Screen.height * Scroll_Column_Percent_Of_Screen_Height;
		// Nine rows fit the scroll area: a 1000-pixel screen gives 885 pixels and rows of 98.
		_optionPixelHeight = Mathf.Floor(_scrollAreaPixelHeight / Vertical_Mutations_Per_Screen);

		int index = 0;
		foreach(KeyValuePair<int, Mutation> kvp in allMutations) {
			Mutation masterMutation = kvp.Value;
			GameObject newOption = Instantiate(listItemMutationPrefab);
			newOption.transform.SetParent(panelListItemMutations.transform);
			newOption.transform.localScale = Vector3.one;
			ListItemMutation itemMutation = newOption.GetComponent<ListItemMutation>();
			// Index is the order of the mutation dictionary, not the mutation key.
			itemMutation.SetupItem(masterMutation, _optionPixelHeight, index);
			_listAllItemMutations.Add(itemMutation);
			index++;
		}

		DrawListItems(false, true);
	}



	/// <summary>
	/// Opens the current category.
	/// </summary>
	private void OpenCurrentCategory() {
		switch(_currentCategory) {
		case ShopCategories.Tier0:
			btnTier0.SimulateClick();
			break;

		case ShopCategories.Tier1:
			btnTier1.SimulateClick();
			break;

		case ShopCategories.Tier2:
			btnTier2.SimulateClick();
			break;

		case ShopCategories.Tier3:
			btnTier3.SimulateClick();
			break;

		case ShopCategories.Tier4:
			btnTier4.SimulateClick();
			break;

		default:
			break;
		}
	}


	/// <summary>
	/// Updates the scroll height so that items don't get clipped.
	/// This is needed because it's possible for the user to have open items(which are larger in height than closed ones).
	/// </summary>
	/// <param name="elementCount">Element count.</param>
	private void UpdateScrollHeight(int elementCount) {
		// Uses the closed row height for every item, so open items can spill past it.
		_totalScrollPanelHeight = _optionPixelHeight * elementCount;

		panelListItemMutations.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		panelListItemMutations.GetComponent<RectTransform>().offsetMin = new Vector2(0, -_totalScrollPanelHeight);
	}


	/// <summary>
	/// Updates the scroll list.
	/// </summary>
	public void UpdateScrollList() {
	}



	/// <summary>
	/// Sets the height of each class row based on how many classes are in that row.
	/// </summary>
	private void SetShopCategoryButtonsSizeAndPosition() {
		float scrollHeightPixels = Screen.height * Category_Column_Percent_Of_Screen_Height;

		float buttonSpanHeight = scrollHeightPixels / Vertical_Shop_Categories_Per_Screen;
		// Category buttons are square; the mutation column takes the rest of the width less a 1%
		// buffer.
		float buttonSpanWidth = buttonSpanHeight;
		panelShopCategories.GetComponent<RectTransform>().sizeDelta = new Vector2(buttonSpanWidth, 0);

		float scrollWidth = Screen.width - buttonSpanWidth;
		float scrollWidthScaled = scrollWidth * (1 - Scroll_Column_Percent_Of_Screen_Width_Buffer);
		panelMutations.GetComponent<RectTransform>().sizeDelta = new Vector2(scrollWidthScaled, 0);

		// position Mutation buttons
		btnTier0.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, buttonSpanHeight * 0, buttonSpanHeight);
		btnTier1.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, buttonSpanHeight * 1, buttonSpanHeight);
		btnTier2.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, buttonSpanHeight * 2, buttonSpanHeight);
		btnTier3.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, buttonSpanHeight * 3, buttonSpanHeight);
		btnTier4.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, buttonSpanHeight * 4, buttonSpanHeight);
	}




	/// <summary>
	/// Loops through all known MutationListItems and lays them out in order, shifting open items.
	/// </summary>
	public void DrawListItems(bool snapOpenListItems, bool redraw) {
		float yPosition = 0;
		Vector3[] worldCorners = new Vector3[4];

		if(redraw) {
			// clear current items
			_listCurrentItemMutations.Clear();

			// populate items
			foreach(ListItemMutation listItem in _listAllItemMutations) {

				// close all items
				listItem.SnapClose(false);

				// add items in this category to the list
				if(listItem.mutation.shopTier == (int)_currentCategory) {
					_listCurrentItemMutations.Add(listItem);
					listItem.gameObject.SetActive(true);
				}
				else {
					listItem.gameObject.SetActive(false);
				}
			}

			// reset active object
			ListItemMutation._activeListItemMutation = null;

			// One extra row of height leaves space below the last item.
			UpdateScrollHeight(_listCurrentItemMutations.Count + 1);
		}

		foreach(ListItemMutation listItem in _listCurrentItemMutations) {
			// move item into position
			listItem.gameObject.MoveTo(new Vector2(0, yPosition));

			// Items stack downward, each offset by the heights of all items above it.
			yPosition -= listItem.currentHeight;

			// move if needed
			listItem.rectTransform.GetWorldCorners(worldCorners);
			Vector3 bottomCorner = worldCorners[0];
			Vector3 bottomCornerScreen = Camera.main.WorldToScreenPoint(bottomCorner);
			Vector3 topCorner = worldCorners[1];
			Vector3 topCornerScreen = Camera.main.WorldToScreenPoint(topCorner);

			if(listItem.open && snapOpenListItems) {
				// Shifts an open item back into the scroll area when it sits above the area's top
				// or below the screen's bottom.
				if(topCornerScreen.y > _scrollAreaPixelHeight) {
					float difference = topCornerScreen.y - _scrollAreaPixelHeight;
					panelListItemMutations.Shift(0, -difference);
				}
				if(bottomCornerScreen.y < 0) {
					panelListItemMutations.Shift(0, -bottomCornerScreen.y);
				}
			}
		}
	}
}
