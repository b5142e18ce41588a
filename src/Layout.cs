/*
 * Base for tutorial layouts; subclasses extend SetupLayoutParams to fill their own fields.
 */
using UnityEngine;

/// <summary>
/// Layout.
/// </summary>
public class Layout : MonoBehaviour
{
    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {

    }

    public virtual void SetupLayoutParams(LayoutParams layoutParams)
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        // The offset is a fraction of screen pixels: 0.1 and 0.2 on a 1920×1080 screen give (192,
        // 216).
        rectTransform.anchoredPosition = new Vector2(Screen.width * layoutParams.offsetPercentOfScreen.x, Screen.height * layoutParams.offsetPercentOfScreen.y);
    }
}
