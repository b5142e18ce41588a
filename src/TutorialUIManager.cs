/*
 * A single overlay that shows one tutorial notification at a time. The notification can have a
 * dimming gradient, a UI element lifted under a loader transform, an arrow pointing at that
 * element, and one of several layout panels. ShowNotification does several things: it opens the
 * overlay, returns any element lifted earlier to its parent, lifts the new element while
 * remembering its parent, flags the given button to close the tutorial, places and turns the
 * arrow, shows the chosen layout and stores a close callback. Close undoes all of this, hides the
 * overlay and then runs the callback once. Awake registers the instance, sizes the arrow, wires
 * the layout button to Close and starts hidden.
 */
using UnityEngine;
using System.Collections.Generic; // List support

public class TutorialUIManager : MonoBehaviour
{

    /// <summary>
    /// Orientation applied to the arrow panel. Above keeps the neutral pose, Below mirrors it with
    /// a Y scale of -1, and Left and Right rotate it 90 and -90 degrees about Z.
    /// </summary>
    public enum ArrowStyle
    {
        None = 0,
        Above = 1,
        Below = 2,
        Left = 3,
        Right = 4,
    }

    /// <summary>
    /// Each value from Style0 up is used as an index into layoutList, so Style3 picks the fourth
    /// entry. None (-1) is never used as an index, because ShowNotification only hides all layouts
    /// for it.
    /// </summary>
    public enum LayoutStyle
    {
        None = -1,
        Style0 = 0,
        Style1 = 1,
        Style2 = 2,
        Style3 = 3,
        Style4 = 4,
        Style5 = 5,
        Style6 = 6,
        Style7 = 7,
    }

    public enum TutorialCloseMode
    {
        None = 0,       // Tutorial never writes onClick handlers to the tutorial close btn
        Click = 1,      // Use this if the goal of the tutorial is to click a button
        PointerDown = 2 // Use this if the goal of the tutorial is to trigger pointerDown to perform a drag/shooting action
    }

    /// <summary>
    /// Callback that ShowNotification stores and the next Close invokes at most once.
    /// </summary>
    public delegate void CloseFunction();

    public GameObject panelLayouts;


    [Header("Layouts")]
    public List<GameObject> layoutList;


    [Header("Normal System")]
    public GameObject normalSystem;
    public GameObject imageGradient;
    /// <summary>
    /// Parent that the focus element is moved under while a notification shows; the move keeps its
    /// world position.
    /// </summary>
    public GameObject loaderFocusObject;
    public GameObject panelArrow;
    public EpicButton btnLayout;


    /// <summary>
    /// Set per notification and run once, at the end of the Close that follows.
    /// </summary>
    private CloseFunction _tutorialCloseFunction = null;
    /// <summary>
    /// Element currently highlighted. It stays set until Close clears it, even when a later
    /// notification passes no focus object.
    /// </summary>
    private RectTransform _rectTransformFocusObject;
    /// <summary>
    /// Parent to restore the focus element to. It stays null when the element was not reparented,
    /// so Close and ShowNotification leave such an element where it is.
    /// </summary>
    private RectTransform _rectTransformOriginalParent;
    private RectTransform _rectTransformLoaderFocusObject;

    private RectTransform _rectTransformPanelArrow;

    private CanvasGroup _canvasGroupImageGradient;

    private static TutorialUIManager _instance;
    public static TutorialUIManager instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        // The most recently woken instance becomes the one reached through instance.
        _instance = this;

        normalSystem.SetActive(false);
        panelArrow.SetActive(false);

        _canvasGroupImageGradient = imageGradient.GetComponent<CanvasGroup>();
        _rectTransformLoaderFocusObject = loaderFocusObject.GetComponent<RectTransform>();

        _rectTransformPanelArrow = panelArrow.GetComponent<RectTransform>();
        // Sized from screen pixels when the object wakes; for example, 1920x1080 gives a sizeDelta
        // of (384, 108).
        _rectTransformPanelArrow.sizeDelta = new Vector2(Screen.width * 0.2f, Screen.height * 0.1f);


        btnLayout.onClick += ClickLayout;

        // No callback is stored yet, so this first Close only hides everything.
        Close();
    }

    private void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        // Restoring with worldPositionStays true keeps the element where it appears on screen
        // while it changes parent.
        if (_rectTransformFocusObject != null && _rectTransformOriginalParent != null)
        {
            _rectTransformFocusObject.SetParent(_rectTransformOriginalParent, true);
        }
        ResetArrow();

        _rectTransformFocusObject = null;
        _rectTransformOriginalParent = null;

        HideAllLayouts();
        normalSystem.SetActive(false);
        gameObject.SetActive(false);

        // Callback runs after the overlay is already hidden, so it may open another notification
        // without being undone by this Close. It runs once: a later Close does not repeat it.
        if (_tutorialCloseFunction != null)
        {
            CloseFunction tutorialCloseFunction = _tutorialCloseFunction;
            _tutorialCloseFunction = null;
            tutorialCloseFunction();
        }

    }



    // Simplified ShowNotification func
    public void ShowSimpleNotification(LayoutStyle layoutStyle, LayoutParams layoutParams, CloseFunction tutorialCloseFunction = null)
    {
        // Preset: gradient at 0.8 alpha that blocks raycasts, layout tap closes, and no focus
        // object, close button or arrow.
        ShowNotification(0.8f, true, true, null, null, ArrowStyle.None, layoutStyle, layoutParams, tutorialCloseFunction, TutorialCloseMode.Click, true);
    }

    /// <summary>
    /// gradientBlocksRaycasts decides whether the gradient stops input reaching elements behind it.
    /// A call made without a Close in between replaces the stored callback without running the
    /// earlier one.
    /// </summary>
    public void ShowNotification(float gradientAlpha, bool tapWindowToClose, bool gradientBlocksRaycasts, GameObject focusObject, EpicButton tutorialCloseBtn, ArrowStyle arrowOrientation, LayoutStyle notificationLayoutStyle, LayoutParams notificationLayoutParams = null, CloseFunction tutorialCloseFunction = null, TutorialCloseMode tutorialCloseMode = TutorialCloseMode.Click, bool reparentFocusObject = true)
    {
        Open();

        normalSystem.SetActive(true);
        _canvasGroupImageGradient.alpha = gradientAlpha;
        _canvasGroupImageGradient.blocksRaycasts = gradientBlocksRaycasts;

        // An element still lifted by an earlier notification goes back under its parent first
        if (_rectTransformFocusObject != null && _rectTransformOriginalParent != null)
        {
            _rectTransformFocusObject.SetParent(_rectTransformOriginalParent, true);
            // Cleared so that a new focus element shown without reparenting is never sent back to
            // the old parent.
            _rectTransformOriginalParent = null;
        }

        // Setup focus object
        if (focusObject != null)
        {
            _rectTransformFocusObject = focusObject.GetComponent<RectTransform>();
            if (reparentFocusObject)
            {
                // The parent is captured before the move, so Close can put the element back
                // exactly there.
                _rectTransformOriginalParent = _rectTransformFocusObject.parent.gameObject.GetComponent<RectTransform>();
                _rectTransformFocusObject.SetParent(_rectTransformLoaderFocusObject, true);
            }
        }


        // Setup tutorial close btn
        if (tutorialCloseBtn != null)
        {
            // TutorialCloseMode.None leaves both button flags untouched.
            if (tutorialCloseMode == TutorialCloseMode.Click)
            {
                tutorialCloseBtn.closeTutorialOnClick = true;
            }
            else if (tutorialCloseMode == TutorialCloseMode.PointerDown)
            {
                tutorialCloseBtn.closeTutorialOnPointerDown = true;
            }
        }

        // Show arrow panel
        if (arrowOrientation != ArrowStyle.None)
        {
            panelArrow.SetActive(true);
            // Reset first so a flip or rotation from an earlier notification does not carry over.
            ResetArrow();

            // The arrow is anchored at the world position of _rectTransformFocusObject, converted
            // into the arrow's own rect space.
            _rectTransformPanelArrow.anchoredPosition = EpicUtils.ConvertWorldPositionToLocal_Rect(_rectTransformFocusObject.position, _rectTransformPanelArrow);

            if (arrowOrientation == ArrowStyle.Above)
            {
                _rectTransformPanelArrow.localScale = Vector3.one;
                _rectTransformPanelArrow.localEulerAngles = Vector3.zero;
            }
            else if (arrowOrientation == ArrowStyle.Below)
            {
                _rectTransformPanelArrow.localScale = new Vector3(1, -1, 1);
                _rectTransformPanelArrow.localEulerAngles = Vector3.zero;
            }
            else if (arrowOrientation == ArrowStyle.Left)
            {
                _rectTransformPanelArrow.localScale = Vector3.one;
                _rectTransformPanelArrow.localEulerAngles = new Vector3(0, 0, 90);
            }
            else if (arrowOrientation == ArrowStyle.Right)
            {
                _rectTransformPanelArrow.localScale = Vector3.one;
                _rectTransformPanelArrow.localEulerAngles = new Vector3(0, 0, -90);
            }
        }
        else
        {
            panelArrow.SetActive(false);
        }


        // Setup notification layout and callback
        if (notificationLayoutStyle == LayoutStyle.None)
        {
            HideAllLayouts();
        }
        else
        {
            // Setup notification layout button
            btnLayout.interactable = tapWindowToClose;

            // Default Open Condition
            HideAllLayouts();
            GameObject notificationLayout = GetLayoutObject(notificationLayoutStyle);
            notificationLayout.SetActive(true);
            // The layout object must carry a Layout component. The params may be null when the
            // caller passes none.
            notificationLayout.GetComponent<Layout>().SetupLayoutParams(notificationLayoutParams);
        }

        // Stored last, so nothing earlier in this call can trigger it.
        _tutorialCloseFunction = tutorialCloseFunction;

    }

    private void HideAllLayouts()
    {
        foreach (GameObject layout in layoutList)
        {
            layout.SetActive(false);
        }
    }

    private GameObject GetLayoutObject(LayoutStyle layoutStyle)
    {
        // The enum value is the list index; for example, Style2 returns layoutList[2].
        return layoutList[(int)layoutStyle];
    }

    private void ResetArrow()
    {
        // Neutral pose, identical to the one Above uses.
        _rectTransformPanelArrow.anchoredPosition = Vector2.zero;
        _rectTransformPanelArrow.localEulerAngles = Vector3.zero;
        _rectTransformPanelArrow.localScale = Vector3.one;
    }

    public void ShowSpotlightSystem(GameObject targetObject)
    {
    }

    // ---- EpicBtn Event handlers

    private void ClickLayout(EpicButton btn)
    {
        // Tapping the layout goes through the same Close, so the stored callback still runs once.
        Close();
    }

}
