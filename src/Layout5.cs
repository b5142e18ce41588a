/*
 * Layout with a title, details and an icon sprite from Layout5Params, placed by the base screen
 * offset.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Layout 5.
/// </summary>
public class Layout5 : Layout
{
    public Image imageIcon;
    public TextMeshProUGUI textDetails;
    public TextMeshProUGUI textTitle;

    public override void SetupLayoutParams(LayoutParams layoutParams)
    {
        base.SetupLayoutParams(layoutParams);
        Layout5Params layoutParamsRef = (Layout5Params)layoutParams;

        textTitle.text = layoutParamsRef.title;
        textDetails.text = layoutParamsRef.details;
        // The sprite is assigned as given; a null value clears the icon, but the image object
        // stays active.
        imageIcon.sprite = layoutParamsRef.spriteIcon;
    }
}

/// <summary>
/// Layout 5 params.
/// </summary>
public class Layout5Params : LayoutParams
{
    public Sprite spriteIcon;
    public string title;
    public string details;

    /// <summary>
    /// Arguments come in the order icon, title, details, unlike Layout4Params, which puts the
    /// sprite last.
    /// </summary>
    public Layout5Params(Sprite spriteIconParam, string titleParam, string detailsParam)
    {
        spriteIcon = spriteIconParam;
        title = titleParam;
        details = detailsParam;
    }
}
