/*
 * Pooled popup that shows a message at a world position for a set time. Callers use SetParams and
 * then StartPopup. DurationRoutine keeps the popup hidden for the start delay, shows it fully for
 * the duration, can fade it out, and then calls DestroyPopup. DestroyPopup stops the routine,
 * resets text, scale and alpha, and returns the object to ObjectPool. Timing uses scaled or
 * unscaled delta time, depending on useRealTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Popup.
/// </summary>
public class Popup : MonoBehaviour
{
    public TextMeshProUGUI textPopup;

    CanvasGroup _canvasGroup;

    RectTransform _rect;
    float _startDelay;
    float _durationSeconds;
    float _elapsedTime;
    PopupParams _popupParams;
    /// <summary>
    /// Kept so that DestroyPopup can stop this exact routine when the popup is closed early.
    /// </summary>
    IEnumerator _durationRoutine;

    protected CanvasGroup canvasGroup
    {
        get
        {
            return _canvasGroup;
        }
    }

    protected virtual void Awake()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
        _rect = GetComponent<RectTransform>();
    }

    protected virtual void Start()
    {

    }

    protected virtual void OnEnable()
    {

    }

    protected virtual void OnDisable()
    {

    }

    protected virtual void Update()
    {

    }

    void SetText(string msg)
    {
        textPopup.text = msg;
    }

    /// <summary>
    /// Fractions of the screen: 0.1 of a 1920-pixel width gives 192. SetParams does not call this.
    /// </summary>
    public void SetSize(float widthPercent, float heightPercent)
    {
        float width = Screen.width * widthPercent;
        float height = Screen.height * heightPercent;
        _rect.sizeDelta = new Vector2(width, height);
    }

    void SetDurationSeconds(float durationSeconds)
    {
        _durationSeconds = durationSeconds;
    }

    void SetStartDelay(float startDelay)
    {
        _startDelay = startDelay;
    }

    void SetPosition(Vector3 worldPosition)
    {
        // The screen pixel coordinates are written straight into anchoredPosition.
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(worldPosition);
        _rect.anchoredPosition = new Vector2(screenPoint.x, screenPoint.y);
    }

    /// <summary>
    /// Stores the params for DurationRoutine, which reads useRealTime and the fade settings while
    /// running.
    /// </summary>
    public void SetParams(PopupParams popupParams)
    {
        _popupParams = popupParams;
        SetText(popupParams.msg);
        SetStartDelay(popupParams.startDelay);
        SetDurationSeconds(popupParams.durationSeconds);
        SetPosition(popupParams.worldPosition);
    }

    public void StartPopup()
    {
        _durationRoutine = DurationRoutine();
        StartCoroutine(_durationRoutine);
    }

    public IEnumerator DurationRoutine()
    {
        // Hide
        _canvasGroup.alpha = 0f;

        // Start Delay Routine
        _elapsedTime = 0f;
        // With a start delay of 0 the loop is skipped and the popup shows in the same frame.
        while (_elapsedTime < _startDelay)
        {
            if (_popupParams.useRealTime)
            {
                _elapsedTime += Time.unscaledDeltaTime;
            }
            else
            {
                _elapsedTime += Time.deltaTime;
            }
            yield return null;
        }

        // Show
        _canvasGroup.alpha = 1f;

        // Duration Routine
        _elapsedTime = 0f;
        while (_elapsedTime < _durationSeconds)
        {
            if (_popupParams.useRealTime)
            {
                _elapsedTime += Time.unscaledDeltaTime;
            }
            else
            {
                _elapsedTime += Time.deltaTime;
            }
            yield return null;
        }

        // fadeOut with fadeOutDuration 0 skips the loop, so no division by zero happens and the
        // popup vanishes at once.
        if (_popupParams.fadeOut)
        {
            // Fade Out Routine
            _elapsedTime = 0f;
            while (_elapsedTime < _popupParams.fadeOutDuration)
            {
                if (_popupParams.useRealTime)
                {
                    _elapsedTime += Time.unscaledDeltaTime;
                }
                else
                {
                    _elapsedTime += Time.deltaTime;
                }
                // Linear fade: with a duration of 0.5 and 0.2 s elapsed, alpha is 1 − 0.4 = 0.6.
                _canvasGroup.alpha = 1f - (_elapsedTime / _popupParams.fadeOutDuration);
                yield return null;
            }
        }

        DestroyPopup();
    }

    /// <summary>
    /// Shared end path for a completed routine and for an early close by a subclass.
    /// </summary>
    protected void DestroyPopup()
    {
        if (_durationRoutine != null)
        {
            StopCoroutine(_durationRoutine);
            _durationRoutine = null;
        }

        // Clear text, scale, and hide
        textPopup.text = string.Empty;
        // Scale is reset so that a pooled popup starts clean the next time it is used.
        _rect.localScale = Vector3.one;
        _canvasGroup.alpha = 0f;

        ObjectPool.RecyclePopup(gameObject);
    }

    /// <summary>
    /// Hook for subclasses to start their own motion; the base does nothing.
    /// </summary>
    public virtual void CustomActivate()
    {
        // do nothing
    }
}
