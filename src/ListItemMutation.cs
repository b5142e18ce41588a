using TMPro;
using UnityEngine;

/// <summary>
/// One row of the main-shop mutation list: the mutation's name and level, and the price of its
/// next level on its buy button. An open row is taller, and at most one row is open.
/// Its buy button asks ConfirmUIManager, through onClickBuyMutation, to buy the next level.
/// </summary>
public class ListItemMutation : MonoBehaviour
{
    #region Constants

    private const float Open_Height_Multiplier = 2f;

    #endregion

    #region Events

    public delegate void BuyMutationEvent(Mutation mutation, ConfirmUIManager.ConfirmFunction function);
    public static BuyMutationEvent onClickBuyMutation;

    #endregion

    #region Inspector Fields

    public EpicButton btnBuyMutation;
    public TextMeshProUGUI textMutationName;
    public TextMeshProUGUI textMutationLevel;
    public TextMeshProUGUI textPrice;

    #endregion

    #region Fields

    /// <summary>
    /// The open row, if any. MainShopUIManager clears it when it redraws the list.
    /// </summary>
    public static ListItemMutation _activeListItemMutation;

    private float _closedHeight;

    #endregion

    #region Properties

    public Mutation mutation { get; private set; }
    public bool open { get; private set; }
    public float currentHeight { get { return open ? _closedHeight * Open_Height_Multiplier : _closedHeight; } }
    public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }

    #endregion

    #region MonoBehaviour Functions

    void Awake()
    {
        btnBuyMutation.onClick += ClickBuyMutation;
    }

    #endregion

    #region Public Functions

    /// <summary>
    /// Shows the mutation in a closed row of pixelHeight; index is its place in the full list.
    /// </summary>
    public void SetupItem(Mutation mutation, float pixelHeight, int index)
    {
        this.mutation = mutation;
        _closedHeight = pixelHeight;
        name = "ListItemMutation" + index;
        textMutationName.text = mutation.name;
        UpdateBuyButton();
        SnapClose(false);
    }

    /// <summary>
    /// Opens this row and closes the one open before; redrawList lays the list out again.
    /// </summary>
    public void SnapOpen(bool redrawList)
    {
        if (_activeListItemMutation != null && _activeListItemMutation != this)
        {
            _activeListItemMutation.SnapClose(false);
        }
        _activeListItemMutation = this;
        SetOpen(true, redrawList);
    }

    public void SnapClose(bool redrawList)
    {
        if (_activeListItemMutation == this)
        {
            _activeListItemMutation = null;
        }
        SetOpen(false, redrawList);
    }

    #endregion

    #region Helpers

    private void SetOpen(bool isOpen, bool redrawList)
    {
        open = isOpen;
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, currentHeight);
        if (redrawList)
        {
            MainShopUIManager.instance.DrawListItems(isOpen, false);
        }
    }

    private void ClickBuyMutation(EpicButton btn)
    {
        if (onClickBuyMutation != null)
        {
            onClickBuyMutation(mutation, BuyNextLevel);
        }
    }

    /// <summary>
    /// Runs once the price is paid. The level-up event saves the new level.
    /// </summary>
    private void BuyNextLevel()
    {
        mutation.currentLevel++;
        UpdateBuyButton();
    }

    /// <summary>
    /// A maxed mutation has nothing left to buy, so its button shows no price.
    /// </summary>
    private void UpdateBuyButton()
    {
        textMutationLevel.text = mutation.currentLevel.ToString();
        textPrice.text = mutation.isMaxed ? string.Empty : EpicUtils.formatNumberWithCommas(mutation.priceForNextLevel);
        btnBuyMutation.interactable = !mutation.isMaxed;
    }

    #endregion
}
