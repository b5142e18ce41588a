using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Popup text on background.
/// </summary>
public class PopupTextOnBackground : Popup
{
    public EpicButton btnClose;

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Subscribes on enable; unsubscribing is in OnDisble, which Unity doesn't call, so handlers
    /// can pile up each time the popup is reused.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        btnClose.onClick += ClickClose;
    }

    protected override void OnDisble()
    {
        base.OnDisble();
        btnClose.onClick -= ClickClose;
    }

    void ClickClose(EpicButton btn)
    {
        DestroyPopup();
    }

    public override void CustomActivate()
    {
        base.CustomActivate();
    }
}
