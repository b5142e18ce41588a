/*
 * Drives a single modal yes/no dialog used for buying mutations, unlocking beasts, buying serums
 * and quitting the game. Each request goes through ShowConfirm, which fills the icon, inlay colour
 * and texts. It then decides from the price and the player's BioBits what a Yes will do: deduct
 * the saved price and run the caller's callback, run the callback for free, or divert to a second
 * dialog that offers the BioBits shop. ClickYes applies that saved decision, while No, the
 * backdrop button and Escape just close the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmUIManager : MonoBehaviour
{
  #region variables
  // Exposed
  public GameObject imageBlueInlay;
  public GameObject imageRedInlay;
  public Text textConfirmTitle;
  public Text textConfirmSubtitle;
  public Text textConfirmDesc;
  public Text textConfirmPrice;
  public GameObject imageBioBits;
  public EpicButton btnConfirmYes;
  public EpicButton btnConfirmNo;
  public Image imageIconLarge;
  public Image imageIconSmall;
  public EpicButton btnDisabler;
  public Sprite spriteBioBits;
  public Sprite spriteQuit;

  // Private
  private ConfirmFunction _confirmFunction;
  /// <summary>
  /// BioBits deducted on Yes; zero whenever nothing should be charged.
  /// </summary>
  private Int32 _savedPrice;
  /// <summary>
  /// Price that could not be afforded, kept only to write the follow-up message.
  /// </summary>
  private Int32 _savedNotEnough;
  private static ConfirmUIManager _instance;
  #endregion

  public delegate void ConfirmFunction();
  private enum IconSize { None, Small, Large };
  private enum BackgroundColor { Blue, Red };

  /* ------------------- PROPERTIES ------------------- */

  public static ConfirmUIManager instance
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

    btnConfirmNo.onClick += ClickNo;
    btnConfirmYes.onClick += ClickYes;
    btnDisabler.onClick += ClickDisabler;

    ListItemMutation.onClickBuyMutation += HandleClick_ListItem_BuyMutation;
    BeastSelectUIManager.onClickUnlockBeast += HandleClick_BeastSelect_UnlockBeast;
    BeastSelectUIManager.onClickBuySerum += HandleClick_BeastSelect_BuySerum;

    imageRedInlay.SetActive(false);
    imageBioBits.SetActive(false);

    Close();
  }

  private void Update()
  {
    // Update only runs while the dialog is active, so Escape acts as No just when the dialog is
    // showing.
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      btnConfirmNo.SimulateClick();
    }
  }

  /* ------------------- PUBLIC FUNCTIONS ------------------- */

  public void Open()
  {
    gameObject.SetActive(true);
  }

  public void Close()
  {
    gameObject.SetActive(false);
  }

  /* ------------------- PRIVATE FUNCTIONS ------------------- */

  private void OpenShop()
  {
    GameHubUIManager.instance.btnBuyCurrency.SimulateClick();
  }

  /* ------------------- UI EVENTS ------------------- */

  private void ClickDisabler(EpicButton btn)
  {
    Close();
  }

  private void ClickNo(EpicButton btn)
  {
    Close();
  }

  private void ClickYes(EpicButton btn)
  {
    // ShowConfirm saves a positive price only after checking that the player can afford it. The
    // deduction comes before the callback, so the purchase code runs against the new total.
    if (_savedPrice > 0)
    {
      PlayerManager.instance.totalBioBits -= _savedPrice;
    }

    // Closing before the callback matters: NotEnoughBioBits reopens this same dialog through
    // ShowConfirm, and a Close afterwards would hide it again.
    Close();

    if (_confirmFunction != null)
    {
      _confirmFunction();
    }
  }

  /* ------------------- EVENT LISTENERS ------------------- */

  private void HandleClick_ListItem_BuyMutation(Mutation mutation, ConfirmFunction function)
  {
    // A mutation already above level 0 is offered as an upgrade; otherwise it is offered as an
    // unlock.
    String buyType = mutation.currentLevel > 0 ? "Upgrade" : "Unlock";

    ShowConfirm(IconSize.Small, MutationManager.instance.GetIconById(mutation.mutId, MutationManager.IconStyle.Max), BackgroundColor.Blue, buyType + " " + mutation.name, String.Empty, mutation.GetDescription(true), mutation.priceForNextLevel, function);
  }

  private void HandleClick_BeastSelect_UnlockBeast(EpicButtonAvatar beastAvatar, ConfirmFunction function)
  {
    ShowConfirm(IconSize.Large, beastAvatar.colorHead, BackgroundColor.Blue, "Unlock " + beastAvatar.beastData.beastName, String.Empty, "Are you sure you want to unlock " + beastAvatar.beastData.beastName + "?", beastAvatar.beastData.price, function);
  }

  private void HandleClick_BeastSelect_BuySerum(EpicButtonSerum btnSerum, ConfirmFunction function)
  {
    ShowConfirm(IconSize.Large, btnSerum.spriteSerum, BackgroundColor.Blue, "Buy 1 " + btnSerum.serum.name, String.Empty, btnSerum.serum.description, btnSerum.serum.price, function);
  }

  public void OpenQuitConfirm()
  {
    // Price 0 means nothing is charged, and Yes calls QuitGame directly.
    ShowConfirm(IconSize.Small, spriteQuit, BackgroundColor.Red, "Exit BioBeasts?", String.Empty, String.Empty, 0, GameManager.instance.QuitGame);
  }

  /* ------------------- HELPERS ------------------- */

  private void ShowConfirm(IconSize iconSize, Sprite iconSprite, BackgroundColor backgroundColor, String title, String subtitle, String description, Int32 price, ConfirmFunction confirmFunction)
  {
    // IconSize.None matches neither branch and leaves both icon images as the previous dialog set
    // them.
    if (iconSize == IconSize.Small)
    {
      imageIconSmall.enabled = true;
      imageIconLarge.enabled = false;
      imageIconSmall.sprite = iconSprite;
    }
    else if (iconSize == IconSize.Large)
    {
      imageIconSmall.enabled = false;
      imageIconLarge.enabled = true;
      imageIconLarge.sprite = iconSprite;
    }

    if (backgroundColor == BackgroundColor.Blue)
    {
      imageBlueInlay.SetActive(true);
      imageRedInlay.SetActive(false);
    }
    else if (backgroundColor == BackgroundColor.Red)
    {
      imageBlueInlay.SetActive(false);
      imageRedInlay.SetActive(true);
    }

    textConfirmTitle.text = title;
    textConfirmSubtitle.text = subtitle;
    textConfirmDesc.text = description;

    if (price > 0)
    {
      textConfirmPrice.text = EpicUtils.formatNumberWithCommas(price);
      imageBioBits.SetActive(true);

      // Example: a price of 1500 with 1000 BioBits fails this check. Yes then charges nothing, the
      // price shows in red, and the not-enough dialog quotes 1500.
      Boolean hasEnoughBiobits = PlayerManager.instance.totalBioBits >= price;

      if (hasEnoughBiobits)
      {
        _savedPrice = price;
        _confirmFunction = confirmFunction;
      }
      else
      {
        _savedPrice = 0;
        _savedNotEnough = price;
        _confirmFunction = NotEnoughBioBits;
        textConfirmPrice.text = "<color=red>" + textConfirmPrice.text + "</color>";
      }
    }
    else
    {
      textConfirmPrice.text = String.Empty;
      imageBioBits.SetActive(false);
      _savedPrice = 0;
      _confirmFunction = confirmFunction;
    }

    Open();
  }

  private void NotEnoughBioBits()
  {
    AudioManager.instance.PlayUISound(AudioManager.UISoundTypes.Standard);

    // The follow-up dialog has price 0, so its Yes charges nothing and opens the shop by
    // simulating a click on the hub's BioBits button.
    ShowConfirm(IconSize.Small, spriteBioBits, BackgroundColor.Red, "Not Enough BioBits!", String.Empty, "You need " + EpicUtils.formatNumberWithCommas(_savedNotEnough) + " BioBits.\nOpen the BioBits Shop?", 0, OpenShop);
  }
}
