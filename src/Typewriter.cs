using System.Collections;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

/// <summary>
/// Types out the text of the TextMeshProUGUI on the same object, a few characters at a time.
/// </summary>
public class Typewriter : MonoBehaviour
{
    #region Constants

    private const float Characters_Per_Second = 40f;

    #endregion

    #region Public Functions

    /// <summary>
    /// Reveals the text from its start until every visible character shows. Rich-text tags such as
    /// &lt;color=orange&gt; are not visible characters. It runs on real time, since tutorials often
    /// pause the game while they type.
    /// </summary>
    public IEnumerator TextTypewriterRoutine()
    {
        TextMeshProUGUI text = GetComponent<TextMeshProUGUI>();
        int visibleLength = Regex.Replace(text.text, "<[^>]*>", string.Empty).Length;
        float startTime = Time.realtimeSinceStartup;

        text.maxVisibleCharacters = 0;
        while (text.maxVisibleCharacters < visibleLength)
        {
            yield return null;
            float typedCharacters = (Time.realtimeSinceStartup - startTime) * Characters_Per_Second;
            text.maxVisibleCharacters = Mathf.FloorToInt(Mathf.Min(typedCharacters, visibleLength));
        }
    }

    #endregion
}
