/*
 * Tutorial layout with a title, details and two buttons: one opens the currency shop and one just
 * closes the tutorial. The handlers are attached once in Awake, and both paths end in
 * TutorialUIManager.instance.Close().
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Layout 6.
/// </summary>
public class Layout6 : Layout
{
    public TextMeshProUGUI textTitle;
    public TextMeshProUGUI textDetails;
    public EpicButton btnOpenShop;
    public EpicButton btnClose;

    protected override void Awake()
    {
        base.Awake();
        // Subscribed once in Awake, so each click calls its handler once even if the layout is set
        // up many times.
        btnOpenShop.onClick += ClickOpenShop;
        btnClose.onClick += ClickClose;
    }

    public override void SetupLayoutParams(LayoutParams layoutParams)
    {
        base.SetupLayoutParams(layoutParams);
        Layout6Params layoutParamsRef = (Layout6Params)layoutParams;

        textTitle.text = layoutParamsRef.title;
        textDetails.text = layoutParamsRef.details;
    }

    void ClickClose(EpicButton btn)
    {
        Close();
    }

    void ClickOpenShop(EpicButton btn)
    {
        // The shop is opened before the tutorial closes.
        CurrencyShopUIManager.instance.Open();
        Close();
    }

    void Close()
    {
        TutorialUIManager.instance.Close();
    }
}

/// <summary>
/// Layout 6 params.
/// </summary>
public class Layout6Params : LayoutParams
{
    public string title;
    public string details;

    public Layout6Params(string title, string details)
    {
        this.title = title;
        this.details = details;
    }
}
