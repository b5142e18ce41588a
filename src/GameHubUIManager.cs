/*
 * Shows the main hub with its Beasts, Shop and Settings tabs, the BioBits balance and a
 * buy-currency button. Each button click becomes a static event for other panels to handle. The
 * hub opens when the loading doors report beast select and closes when they report a new game.
 * Escape on the hub opens the quit confirmation when no other screen is in the way.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameHubUIManager : MonoBehaviour
{
  #region variables
  // Exposed
  public EpicButton btnBeasts;
  public EpicButton btnShop;
  public EpicButton btnSettings;
  public EpicButton btnBuyCurrency;
  public Text textCurrency;

  // Events
  public delegate void GameHubUIEvent();
  public static GameHubUIEvent onClickBeasts;
  public static GameHubUIEvent onClickShop;
  public static GameHubUIEvent onClickSettings;
  public static GameHubUIEvent onClickBuyCurrency;

  // Private
  private static GameHubUIManager _instance;
  #endregion

  /* ------------------- PROPERTIES ------------------- */

  public static GameHubUIManager instance
  {
    get
    {
      return _instance;
    }
  }

  /* ------------------- GAMEOBJECT SETUP ------------------- */

  private void Awake()
  {
    _instance = this;

    btnBeasts.onClick += ClickBeasts;
    btnShop.onClick += ClickShop;
    btnSettings.onClick += ClickSettings;
    btnBuyCurrency.onClick += ClickBuyCurrency;

    LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;
    LoadingDoorsUIManager.onLoad_BeastSelect += HandleLoad_BeastSelect;

    PlayerManager.onBioBitsUpdate += HandleEvent_PlayerManager_BioBitsUpdate;

    // Only the three tabs join this group; the buy-currency button stays outside it.
    btnBeasts.SetGroup(EpicButton.BtnGroups.GameHubTabs);
    btnShop.SetGroup(EpicButton.BtnGroups.GameHubTabs);
    btnSettings.SetGroup(EpicButton.BtnGroups.GameHubTabs);

    Close();
  }

  private void Start()
  {
    UpdateBioBits(PlayerManager.instance.totalBioBits);
  }

  private void Update()
  {
    // Escape asks to quit only when the loading disabler is hidden, no beast is alive, and neither
    // the confirm dialog nor the shop is showing, which leaves Escape to those panels while they
    // are up. This check also runs only while the hub itself is active.
    if (Input.GetKeyDown(KeyCode.Escape) &&
      LoadingDoorsUIManager.instance.imageDisabler.activeSelf == false &&
      GameManager.instance.isActiveBeastAlive == false &&
      ConfirmUIManager.instance.isActiveAndEnabled == false &&
      CurrencyShopUIManager.instance.isActiveAndEnabled == false)
    {
      ConfirmUIManager.instance.OpenQuitConfirm();
    }
  }

  /* ------------------- PRIVATE FUNCTIONS ------------------- */

  private void Open()
  {
    gameObject.SetActive(true);
  }

  private void Close()
  {
    gameObject.SetActive(false);
  }

  /* ------------------- UI EVENTS ------------------- */

  private void ClickBeasts(EpicButton btn)
  {
    if (onClickBeasts != null)
    {
      onClickBeasts();
    }
  }

  private void ClickShop(EpicButton btn)
  {
    if (onClickShop != null)
    {
      onClickShop();
    }
  }

  private void ClickSettings(EpicButton btn)
  {
    if (onClickSettings != null)
    {
      onClickSettings();
    }
  }

  /// <summary>
  /// The null checks cover events with no subscribers; the currency shop subscribes to this one to
  /// open itself.
  /// </summary>
  private void ClickBuyCurrency(EpicButton btn)
  {
    if (onClickBuyCurrency != null)
    {
      onClickBuyCurrency();
    }
  }

  /* ------------------- EVENT LISTENERS ------------------- */

  private void HandleEvent_PlayerManager_BioBitsUpdate(int newBioBits)
  {
    UpdateBioBits(newBioBits);
  }

  private void HandleLoad_NewGame()
  {
    Close();
  }

  private void HandleLoad_BeastSelect()
  {
    Open();
  }

  /* ------------------- HELPERS ------------------- */

  private void UpdateBioBits(Int32 bioBits)
  {
    textCurrency.text = EpicUtils.formatNumberWithCommas(bioBits);
  }
}
