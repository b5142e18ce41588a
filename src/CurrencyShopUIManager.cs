/*
 * Runs the BioBits shop panel: real-money packs, the permanent 2x multiplier, purchase restore,
 * and a rewarded video that grants BioBits up to Max_Daily_Ads times per calendar day. The panel
 * opens when the game hub raises its buy-currency event. It keeps its balance text in step through
 * the player's BioBits update event; both events are subscribed in Awake and removed in OnDestroy.
 * Pack buttons hand a product id to the purchase manager, and Open refreshes the button states
 * each time it shows the panel. Ad limits live on the player manager as a count and a reset date,
 * and the reward is added in the ad result callback.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.UI;
using System.Collections.Generic;

public class CurrencyShopUIManager : MonoBehaviour
{
  #region variables
  // Exposed
  public const String Payload_From_User = "fromUser";
  public const Int32 Max_Daily_Ads = 3;
  public EpicButton btnWatchAd;
  public EpicButton btnPack3k;
  public EpicButton btnPack8k;
  public EpicButton btnPack25k;
  public EpicButton btnPack75k;
  public EpicButton btnPack200k;
  public EpicButton btnPack2X;
  public EpicButton btnRestore;
  public EpicButton btnDisabler;
  public EpicButton btnClose;
  public GameObject imageDisabler;
  public Text textBioBits;
  public Text text2xDesc;
  public GameObject imageCheckmark;

  // Enums
  public enum PurchaseCompleteAction { Normal, Close };

  // Private
  private static CurrencyShopUIManager _instance;
  #endregion

  /* ------------------- PROPERTIES ------------------- */

  public static CurrencyShopUIManager instance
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

    btnWatchAd.onClick += ClickWatchAd;
    btnPack3k.onClick += ClickBuyPack3k;
    btnPack8k.onClick += ClickBuyPack8k;
    btnPack25k.onClick += ClickBuyPack25k;
    btnPack75k.onClick += ClickBuyPack75k;
    btnPack200k.onClick += ClickBuyPack200k;
    btnPack2X.onClick += ClickBuyPack2X;
    btnPack2X.onDisabledClick += DisabledBuyPack2x;
    btnRestore.onClick += ClickRestore;
    btnRestore.onDisabledClick += DisabledClickRestore;
    btnDisabler.onClick += ClickDisabler;
    btnClose.onClick += ClickClose;

    GameHubUIManager.onClickBuyCurrency += HandleClick_GameHub_BuyCurrency;

    PlayerManager.onBioBitsUpdate += HandleEvent_PlayerManager_BioBitsUpdate;

    HideDisabler();

    // The panel starts hidden right after subscribing, yet still receives the static events.
    Close();
  }

  private void OnDestroy()
  {
    GameHubUIManager.onClickBuyCurrency -= HandleClick_GameHub_BuyCurrency;

    PlayerManager.onBioBitsUpdate -= HandleEvent_PlayerManager_BioBitsUpdate;
  }

  private void Start()
  {
    // The balance is seeded once here; later changes arrive through the update event.
    UpdateBioBits(PlayerManager.instance.totalBioBits);
  }

  private void Update()
  {
    // Escape does nothing while the close button is hidden.
    if (Input.GetKeyDown(KeyCode.Escape) && gameObject.activeSelf && btnClose.gameObject.activeSelf)
    {
      btnClose.SimulateClick();
    }
  }

  /* ------------------- PUBLIC FUNCTIONS ------------------- */

  public void Open()
  {
    AudioManager.instance.PlayUISound(AudioManager.UISoundTypes.Standard);

    gameObject.SetActive(true);

    // Must follow activation, because UpdateState returns early on an inactive panel.
    UpdateState();

    Analytics.CustomEvent("OpenShop", new Dictionary<String, object> { { "open", true } });
  }

  public void UpdateState()
  {
    if (gameObject.activeSelf == false)
    {
      return;
    }

    Boolean owns2xPack = PlayerManager.instance.has2xBioBitsMultiplier;

    // Once the multiplier is owned the button is non-interactable, so clicks reach
    // DisabledBuyPack2x and show the already-owned popup.
    btnPack2X.interactable = !owns2xPack;
    imageCheckmark.SetActive(owns2xPack);
    text2xDesc.text = owns2xPack ? "All earned BioBits are now doubled!" : "Permanently double all BioBits earned!";

    // Restore is made non-interactable on every refresh, so its clicks always go to
    // DisabledClickRestore.
    btnRestore.interactable = false;
  }

  private void UpdateBioBits(Int32 bioBits)
  {
    textBioBits.text = EpicUtils.formatNumberWithCommas(bioBits);
  }

  public void Close()
  {
    gameObject.SetActive(false);
  }

  public void ShowDisabler()
  {
    imageDisabler.SetActive(true);
  }

  public void HideDisabler()
  {
    imageDisabler.SetActive(false);
  }

  /* ------------------- UI EVENTS ------------------- */

  private void ClickBuyPack2X(EpicButton btn)
  {
    PurchaseManager.instance.BuyProductID("biobits2x");
  }

  private void DisabledBuyPack2x(EpicButton btn)
  {
    PopupUIManager.instance.CreateDisabledPopup("You already own the 2x BioBit Multiplier!", null);
  }

  private void ClickBuyPack3k(EpicButton btn)
  {
    PurchaseManager.instance.BuyProductID("biobits3k");
  }

  private void ClickBuyPack8k(EpicButton btn)
  {
    PurchaseManager.instance.BuyProductID("biobits8k");
  }

  private void ClickBuyPack25k(EpicButton btn)
  {
    PurchaseManager.instance.BuyProductID("biobits25k");
  }

  private void ClickBuyPack75k(EpicButton btn)
  {
    PurchaseManager.instance.BuyProductID("biobits75k");
  }

  private void ClickBuyPack200k(EpicButton btn)
  {
    PurchaseManager.instance.BuyProductID("biobits200k");
  }

  private void ClickRestore(EpicButton btn)
  {
    PurchaseManager.instance.RestorePurchases();
  }
  
  private void DisabledClickRestore(EpicButton btn)
  {
    PopupUIManager.instance.CreateDisabledPopup("Android purchases are automatically restored at game start.", null);
  }

  private void ClickWatchAd(EpicButton btn)
  {
    // Compares whole dates. With a reset date of yesterday, the difference is exactly one day, so
    // the count resets and the reset date moves to today. A reset date later than today gives a
    // negative span and no reset.
    Boolean isNewDay = (DateTime.Today - PlayerManager.instance.adWatchResetTime) >= TimeSpan.FromDays(1);

    if (isNewDay == true)
    {
      PlayerManager.instance.dailyAdCount = 0;
      PlayerManager.instance.adWatchResetTime = DateTime.Today;
    }

    // The "|| isNewDay" term is redundant after the reset above, since the count is then 0.
    Boolean canWatch = PlayerManager.instance.dailyAdCount < Max_Daily_Ads || isNewDay;

    if (canWatch == false)
    {
      TutorialUIManager.instance.ShowSimpleNotification(TutorialUIManager.LayoutStyle.Style4, new Layout4Params("No More Ads!", "Please come back tomorrow!", GlobalSpriteManager.instance.spritePlinkSad), null);
      return;
    }

    // A video is shown only when both the general and the rewarded-video readiness checks pass.
    // When only the first passes, the click does nothing and shows no notification.
    if (Advertisement.IsReady() == true)
    {
      if (Advertisement.IsReady("rewardedVideo"))
      {
        ShowOptions options = new ShowOptions { resultCallback = HandleAdCallback };
        Advertisement.Show("rewardedVideo", options);

        // The count rises when the video is shown, before its result is known, so skipped and
        // failed videos also use up a daily view.
        PlayerManager.instance.dailyAdCount++;
      }
    }
    else
    {
      TutorialUIManager.instance.ShowSimpleNotification(TutorialUIManager.LayoutStyle.Style4, new Layout4Params("Ad Load Failed!", "Please check your internet connection or try again later.", GlobalSpriteManager.instance.spritePlinkSad), null);
    }
  }

  private void ClickClose(EpicButton btn)
  {
    Close();
  }

  private void ClickDisabler(EpicButton btn)
  {
    Close();
  }

  /* ------------------- EVENT LISTENERS ------------------- */

  private void HandleEvent_PlayerManager_BioBitsUpdate(Int32 newBioBits)
  {
    UpdateBioBits(newBioBits);
  }

  private void HandleAdCallback(ShowResult result)
  {
    switch (result)
    {
      case ShowResult.Finished:

        // Only a finished video pays out; the same Ad_Watch_BioBits_Value is added and shown in
        // the notification.
        PlayerManager.instance.totalBioBits += PurchaseManager.Ad_Watch_BioBits_Value;

        AudioManager.instance.PlayUISound(AudioManager.UISoundTypes.Upgrade);
        TutorialUIManager.instance.ShowSimpleNotification(TutorialUIManager.LayoutStyle.Style7, new Layout7Params(EpicUtils.formatNumberWithCommas(PurchaseManager.Ad_Watch_BioBits_Value) + " BioBits Added!", GlobalSpriteManager.instance.spriteBioBits), null);

        break;

      case ShowResult.Skipped:

        TutorialUIManager.instance.ShowSimpleNotification(TutorialUIManager.LayoutStyle.Style4, new Layout4Params("Ad Skipped!", "Complete entire video to receive BioBits.", GlobalSpriteManager.instance.spritePlinkSad), null);

        break;

      case ShowResult.Failed:

        TutorialUIManager.instance.ShowSimpleNotification(TutorialUIManager.LayoutStyle.Style4, new Layout4Params("Ad Failed!", "Check internet connection or try again later.", GlobalSpriteManager.instance.spritePlinkSad), null);

        break;
    }
  }

  /// <summary>
  /// Also reached when the confirm dialog's not-enough-BioBits prompt simulates a click on the
  /// hub's buy-currency button.
  /// </summary>
  private void HandleClick_GameHub_BuyCurrency()
  {
    Open();
  }
}
