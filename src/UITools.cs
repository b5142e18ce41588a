using UnityEngine;

/// <summary>
/// RectTransform helpers, callable as static methods or as extensions.
/// </summary>
public static class UITools
{
    #region Public Functions

    /// <summary>
    /// The rect's screen area in pixels: its corners through the main camera, as the shop list
    /// measures its rows (MainShopUIManager.DrawListItems).
    /// </summary>
    public static Rect GetRectTransformPixelSize(this RectTransform rectTransform)
    {
        Vector3[] corners = new Vector3[4];
        rectTransform.GetWorldCorners(corners);
        Vector3 min = Camera.main.WorldToScreenPoint(corners[0]);
        Vector3 max = Camera.main.WorldToScreenPoint(corners[2]);
        return new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
    }

    public static void MoveTo(this GameObject obj, Vector2 anchoredPosition)
    {
        obj.GetComponent<RectTransform>().MoveTo(anchoredPosition);
    }

    public static void MoveTo(this RectTransform rectTransform, Vector2 anchoredPosition)
    {
        rectTransform.anchoredPosition = anchoredPosition;
    }

    /// <summary>
    /// Moves a UI object by x and y pixels.
    /// </summary>
    public static void Shift(this GameObject obj, float x, float y)
    {
        RectTransform rectTransform = obj.GetComponent<RectTransform>();
        rectTransform.anchoredPosition += new Vector2(x, y);
    }

    /// <summary>
    /// Turns the object's pixel placement into anchors, so it keeps its share of its parent when
    /// the parent is resized.
    /// </summary>
    public static void SetAnchorsToCurrentPosition(GameObject obj)
    {
        RectTransform rectTransform = obj.GetComponent<RectTransform>();
        Rect parentRect = rectTransform.parent.GetComponent<RectTransform>().rect;
        rectTransform.anchorMin += new Vector2(rectTransform.offsetMin.x / parentRect.width, rectTransform.offsetMin.y / parentRect.height);
        rectTransform.anchorMax += new Vector2(rectTransform.offsetMax.x / parentRect.width, rectTransform.offsetMax.y / parentRect.height);
        rectTransform.offsetMin = Vector2.zero;
        rectTransform.offsetMax = Vector2.zero;
    }

    #endregion
}
