/// <summary>
/// A consumable bought with BioBits before a run and used between waves, at most once a wave
/// each. Every change of a count raises onInventoryUpdate, which saves it.
/// </summary>
public abstract class Serum
{
    #region Enums

    /// <summary>
    /// One id per serum. Empty is no serum (SerumManager.PrintMissingSerums skips it).
    /// </summary>
    public enum SerumId
    {
        Empty = -1,
        Heal = 0,
        Strength = 1,
        Reroll = 2
    }

    #endregion

    #region Events

    public delegate void InventoryEvent();
    public static InventoryEvent onInventoryUpdate;

    #endregion

    #region Fields

    private int _inventoryCount;

    /// <summary>
    /// Set back to false by SerumManager when a wave ends.
    /// </summary>
    public bool wasUsedThisWave;

    #endregion

    #region Properties

    public SerumId serumId { get; private set; }
    public string name { get; private set; }
    public string description { get; private set; }
    public int price { get; private set; }

    public int inventoryCount
    {
        get { return _inventoryCount; }
        set
        {
            _inventoryCount = value;
            if (onInventoryUpdate != null)
            {
                onInventoryUpdate();
            }
        }
    }

    #endregion

    protected Serum(SerumId serumId, string name, string description, int price)
    {
        this.serumId = serumId;
        this.name = name;
        this.description = description;
        this.price = price;
    }

    #region Public Functions

    /// <summary>
    /// Adds one; the confirm dialog has already taken the price.
    /// </summary>
    public void Purchase()
    {
        inventoryCount++;
    }

    /// <summary>
    /// Spends one and applies its effect, unless the serum is disabled.
    /// </summary>
    public void Use()
    {
        if (IsDisabled())
        {
            ShowError();
            return;
        }

        inventoryCount--;
        wasUsedThisWave = true;
        ApplyEffect();
    }

    /// <summary>
    /// True when none is left, when it was used this wave, or when it would do nothing.
    /// </summary>
    public bool IsDisabled()
    {
        return inventoryCount <= 0 || wasUsedThisWave || !CanApplyEffect();
    }

    /// <summary>
    /// Tells the player why the serum can't be used now.
    /// </summary>
    public void ShowError()
    {
        string message = "The " + name + " would have no effect now.";
        if (inventoryCount <= 0)
        {
            message = "You have no " + name + " left.";
        }
        else if (wasUsedThisWave)
        {
            message = "The " + name + " was already used this wave.";
        }
        PopupUIManager.instance.CreateDisabledPopup(message);
    }

    #endregion

    #region Serum Effects

    protected abstract void ApplyEffect();

    protected virtual bool CanApplyEffect()
    {
        return true;
    }

    #endregion
}
