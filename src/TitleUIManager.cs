/*
 * Runs the title screen. The Play button starts non-interactable and becomes usable one frame
 * after SaveManager reports that saving is OK; that report also sends a tutorial-complete
 * analytics event. A click or Space on Play raises onClickPlay, and Escape opens the quit
 * confirmation whenever this object is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class TitleUIManager : MonoBehaviour 
{
    public EpicButton btnPlay;
    public Text tapText;

    private static TitleUIManager _instance;

    public delegate void TitleUIEvent();
    public static TitleUIEvent onClickPlay;
    public static TitleUIEvent onQuitClick;

	public static TitleUIManager instance
	{
		get
		{
			return _instance;
		}
	}

    #region Mono

    private void Awake()
    {
        _instance = this;
        btnPlay.onClick += ClickPlay;
        btnPlay.interactable = false;
        SaveManager.onSavingNowOk += HandleEvent_SaveManager_SavingNowOk;
        Open();
    }

    private void OnDestroy()
    {
        SaveManager.onSavingNowOk -= HandleEvent_SaveManager_SavingNowOk;
    }

    void Update()
    {
        // ask to quit on escape key
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ConfirmUIManager.instance.OpenQuitConfirm();
        }

        // Space presses Play, once Play is interactable.
        if (Input.GetKeyDown(KeyCode.Space) && this.btnPlay.interactable)
        {
            this.ClickPlay(this.btnPlay);
        }
    }

    void HandleEvent_SaveManager_SavingNowOk()
    {
        string analyticsEventName = "CompleteTutorial";
        Dictionary<string, object> analyticsParams = new Dictionary<string, object>();
        analyticsParams.Add("tutorial", "TitleScreen");
        Analytics.CustomEvent(analyticsEventName, analyticsParams);

        // Enabling waits until the next frame, so an input in the same frame cannot trigger Play.
        StartCoroutine(DelayedInteractable());
    }

    IEnumerator DelayedInteractable()
    {
        // Yields one frame before Play becomes interactable.
        yield return null;
        btnPlay.interactable = true;
    }
    #endregion

    void ClickPlay(EpicButton btn)
    {
        if (onClickPlay != null)
        {
            onClickPlay();
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }
}
