/*
 * Layout that shows a single details text from Layout3Params after the base screen offset is
 * applied.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Layout 3.
/// </summary>
public class Layout3 : Layout
{
    public Text textDetails;

    public override void SetupLayoutParams(LayoutParams layoutParams)
    {
        base.SetupLayoutParams(layoutParams);
        // The cast throws InvalidCastException for any other params type.
        Layout3Params layoutParamsRef = (Layout3Params)layoutParams;

        textDetails.text = layoutParamsRef.details;
    }
}

/// <summary>
/// Layout 3 params.
/// </summary>
public class Layout3Params : LayoutParams
{
    public string details;

    public Layout3Params(string detailsParam)
    {
        details = detailsParam;
    }
}
