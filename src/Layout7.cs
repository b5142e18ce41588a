/*
 * Layout with a title and an optional sprite from Layout7Params; the image shows only when a
 * sprite is given.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Layout 7.
/// </summary>
public class Layout7 : Layout
{
    public Image image;
    public TextMeshProUGUI textTitle;

    public override void SetupLayoutParams(LayoutParams layoutParams)
    {
        base.SetupLayoutParams(layoutParams);
        Layout7Params layoutParamsRef = (Layout7Params)layoutParams;

        textTitle.text = layoutParamsRef.title;

        if (layoutParamsRef.sprite == null)
        {
            // A null sprite hides the image object instead of showing an empty image.
            image.gameObject.SetActive(false);
        }
        else
        {
            // Re-enabled here because an earlier call may have hidden it.
            image.gameObject.SetActive(true);
            image.sprite = layoutParamsRef.sprite;
        }
    }
}

/// <summary>
/// Layout 7 params.
/// </summary>
public class Layout7Params : LayoutParams
{
    public string title;
    public Sprite sprite;

    public Layout7Params(string titleParam, Sprite spriteParam)
    {
        title = titleParam;
        sprite = spriteParam;
    }
}
