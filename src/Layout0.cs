/*
 * Layout with a title, details and continue text taken from Layout0Params.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Layout 0.
/// </summary>
public class Layout0 : Layout
{
    public Text textTitle;
    public Text textDetails;
    public Text textContinue;

    public override void SetupLayoutParams(LayoutParams layoutParams)
    {
        base.SetupLayoutParams(layoutParams);
        // The cast throws InvalidCastException if a different params type is passed.
        Layout0Params layoutParamsRef = (Layout0Params)layoutParams;

        textTitle.text = layoutParamsRef.title;
        textDetails.text = layoutParamsRef.details;
        textContinue.text = layoutParamsRef.continueText;
    }
}

/// <summary>
/// Layout 0 params.
/// </summary>
public class Layout0Params : LayoutParams
{
    public string title;
    public string details;
    public string continueText;

    /// <summary>
    /// Without a third argument the continue text is "Tap To Continue".
    /// </summary>
    public Layout0Params(string titleParam, string detailsParam, string continueTextParam = "Tap To Continue")
    {
        title = titleParam;
        details = detailsParam;
        continueText = continueTextParam;
    }
}
