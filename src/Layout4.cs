using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Layout 4.
/// </summary>
public class Layout4 : Layout
{
    public Image image;
    public TextMeshProUGUI textDetails;
    public TextMeshProUGUI textTitle;

    public override void SetupLayoutParams(LayoutParams layoutParams)
    {
        base.SetupLayoutParams(layoutParams);
        Layout4Params layoutParamsRef = (Layout4Params)layoutParams;

        textTitle.text = layoutParamsRef.title;
        textDetails.text = layoutParamsRef.details;

        // A null sprite hides the image, and a non-null one shows it again, because the same
        // layout object serves every notification of this style and keeps the last state.
        if (layoutParamsRef.sprite == null)
        {
            image.gameObject.SetActive(false);
        }
        else
        {
            image.gameObject.SetActive(true);
            image.sprite = layoutParamsRef.sprite;
        }
    }
}

/// <summary>
/// Layout 4 params.
/// </summary>
public class Layout4Params : LayoutParams
{
    public string title;
    public string details;
    public Sprite sprite;

    public Layout4Params(string titleParam, string detailsParam, Sprite spriteParam)
    {
        title = titleParam;
        details = detailsParam;
        sprite = spriteParam;
    }
}
