/*
 * Layout that shows a single details text from Layout2Params after the base screen offset is
 * applied.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Layout 2.
/// </summary>
public class Layout2 : Layout
{
    public Text textDetails;

    public override void SetupLayoutParams(LayoutParams layoutParams)
    {
        base.SetupLayoutParams(layoutParams);
        // The cast throws InvalidCastException for any other params type.
        Layout2Params layoutParamsRef = (Layout2Params)layoutParams;

        textDetails.text = layoutParamsRef.details;
    }
}

/// <summary>
/// Layout 2 params.
/// </summary>
public class Layout2Params : LayoutParams
{
    public string details;

    public Layout2Params(string detailsParam)
    {
        details = detailsParam;
    }
}
