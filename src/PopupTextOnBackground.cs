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
    /// Subscribes on enable and unsubscribes on disable, so a reused popup holds one handler.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        btnClose.onClick += ClickClose;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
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
