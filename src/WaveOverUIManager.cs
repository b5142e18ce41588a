/*
 * Drives the screen shown between waves. It has a picker of three mutation option buttons that
 * slides up from below the screen, a serum bar and an active-mutations bar that fade, and a
 * dimming gradient. Open parks the picker off screen, hides both bars, activates the object and
 * fades the gradient to 0.8. SlideInPanels then fills the buttons and runs the slide-in and
 * fade-in coroutines; the slide-in shows the tutorial and unlocks the options when done. Tapping
 * an option previews it, and Mutate confirms the selection.
 * SlideOutMutationAndSerumPanelsAndFadeOut slides and fades everything away, closes the screen and
 * starts the next wave. Waits and slides run on real time, while the fades advance by
 * Time.deltaTime.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI; // UI support

public class WaveOverUIManager : MonoBehaviour
{

    /// <summary>
    /// Slide timings in real seconds. The 1.5 s wait precedes every slide-out and fade-out, and it
    /// also delays slide-in and fade-ins when the map area changed.
    /// </summary>
    const float Duration_MutationMenuSlideIn_Seconds = 0.75f;
    const float Duration_MutationMenuSlideOut_Seconds = 0.5f;
    const float Duration_WaitBeforeMenuSlideOut_Seconds = 1.5f;

    public delegate void AnimationEvent();
    public static AnimationEvent onMutationAddComplete;

    // Mutations UI
    [Header("Mutations UI")]
    public GameObject menuMutate;
    public GameObject panelMutateOptions;
    public GameObject panelLeftBracket;
    public GameObject panelRightBracket;
    /// <summary>
    /// The three option buttons pair by position with entries of _currentMutationOptions through
    /// _mutateBtns.
    /// </summary>
    public EpicButtonMutation btnMutateOption1;
    public EpicButtonMutation btnMutateOption2;
    public EpicButtonMutation btnMutateOption3;
    public Text textMutationName;
    public Text textMutationDesc;
    public EpicButton btnMutate;
    public GameObject loaderParticles;
    public CanvasGroup canvasGroupGradient;

    // Serums UI
    [Header("Serums UI")]
    public GameObject menuSerums;
    public GameObject panelSerums;
    public CanvasGroup canvasGroupSerums;
    public EpicButtonSerum btnSerumHealth;
    public EpicButtonSerum btnSerumStrength;
    public EpicButtonSerum btnSerumReroll;
    public Text textSerumHealth;
    public Text textSerumStrength;
    public Text textSerumReroll;

    // Active Mutations UI
    [Header("Active Mutations UI")]
    public GameObject menuActiveMutations;
    public GameObject panelActiveMutations;
    public CanvasGroup canvasGroupActiveMutations;

    /// <summary>
    /// Buttons in order 1, 2, 3, so option i always uses button i.
    /// </summary>
    private List<GameObject> _mutateBtns;
    private float _slideDistanceY; // How much the screen-aspect adjusts the panel Anchored position
    /// <summary>
    /// Replaced by SlideInPanels and by rerolls, and emptied once the slide-out finishes.
    /// </summary>
    private List<Mutation> _currentMutationOptions;

    private static WaveOverUIManager _instance;
    public static WaveOverUIManager instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;

        // ---- Mutation Button click handlers

        btnMutateOption1.onClick += ClickMutationPreview;
        btnMutateOption2.onClick += ClickMutationPreview;
        btnMutateOption3.onClick += ClickMutationPreview;
        btnMutate.onClick += ClickMutate;

        // ---- Serum Button click handlers

        btnSerumHealth.onClick += ClickSerum;
        btnSerumStrength.onClick += ClickSerum;
        btnSerumReroll.onClick += ClickSerum;
        // Taps on non-interactable serum buttons still arrive here and show that serum's error.
        btnSerumHealth.onDisabledClick += DisabledClickSerum;
        btnSerumStrength.onDisabledClick += DisabledClickSerum;
        btnSerumReroll.onDisabledClick += DisabledClickSerum;

        GameManager.onEndGameCleanup += HandleEvent_GameManager_EndGameCleanup;

        // Cleanup
        Close();

        //
        // Mutation Button Setup
        //

        // Add buttons to list
        _mutateBtns = new List<GameObject>();
        _mutateBtns.Add(btnMutateOption1.gameObject);
        _mutateBtns.Add(btnMutateOption2.gameObject);
        _mutateBtns.Add(btnMutateOption3.gameObject);

        // Setup slide amount (animate offscreen 50% of the height)
        _slideDistanceY = (Screen.height / 2f);

        _currentMutationOptions = new List<Mutation>();
    }

    void Start()
    {
        // Force resize mutation icons
        float panelHeight = UITools.GetRectTransformPixelSize(panelMutateOptions.GetComponent<RectTransform>()).height;
        btnMutateOption1.GetComponent<RectTransform>().sizeDelta = new Vector2(panelHeight, 0);
        btnMutateOption2.GetComponent<RectTransform>().sizeDelta = new Vector2(panelHeight, 0);
        btnMutateOption3.GetComponent<RectTransform>().sizeDelta = new Vector2(panelHeight, 0);

        // Move left and right btns offscreen (amount sepecified by a multiplier)
        float multiplier = 0.99f;
        float anchorPosXDistance = panelHeight * multiplier;
        UITools.MoveTo(btnMutateOption1.gameObject, new Vector2(-anchorPosXDistance, 0));
        UITools.MoveTo(btnMutateOption3.gameObject, new Vector2(anchorPosXDistance, 0));

        // Setup bracket panel dimensions

        // Deduce Screen Position From Pixels
        float panelToScreenDistance = (Screen.width - (panelHeight * multiplier * 3)) / 2; // (Screen Width - Total Pixel Width of three boxes) / left and right remailning panel
        float anchorableAmount = panelToScreenDistance / Screen.width; // Convert pixel value to screens

        // Setup left bracket dimensions
        Vector2 anchorMax = panelLeftBracket.GetComponent<RectTransform>().anchorMax;
        anchorMax.x = anchorableAmount;
        panelLeftBracket.GetComponent<RectTransform>().anchorMax = anchorMax;

        // Setup right bracket dimensions
        Vector2 anchorMin = panelRightBracket.GetComponent<RectTransform>().anchorMin;
        anchorMin.x = 1 - anchorableAmount;
        panelRightBracket.GetComponent<RectTransform>().anchorMin = anchorMin;

        // Close Serum Panel (unlock serums at the player level)
        DisableSerumPanel();
    }

    // ---- EpicBtn Event handlers

    private void ClickMutate(EpicButton btn)
    {
        // The choice comes from the button group's selection, not from the Mutate button passed
        // in. With nothing selected, the click does nothing.
        EpicButtonMutation mutationBtn = (EpicButtonMutation)EpicButton.GetSelectedBtnInGroup(EpicButton.BtnGroups.WaveOverMutationOption);
        if (mutationBtn == null)
        {
            return;
        }

        // Disabled at once so the same confirmation cannot be run twice.
        btnMutate.interactable = false;

        Mutation mutation = mutationBtn.GetMutationParam();
        mutation.DoConfirmActions();

        // Close Serum Panel
        DisableSerumPanel();
    }

    public void ClickMutationPreview(EpicButton btn)
    {
        EpicButtonMutation mutationBtn = (EpicButtonMutation)btn;
        Mutation mutation = mutationBtn.GetMutationParam();
        // A button without a mutation clears the texts and leaves Mutate as it was.
        if (mutation == null)
        {
            ClearMutationDetails();
            Debug.LogError("This mutation Button does not have a Mutation param defined!");
            return;
        }

        textMutationName.text = mutation.name;
        textMutationDesc.text = mutation.GetDescription(false);
        // Mutate becomes usable only after a valid preview. BuildMutationButtons disables it
        // again.
        btnMutate.interactable = true;
        mutation.DoPreviewActions();
    }

    void ClickSerum(EpicButton btn)
    {
        EpicButtonSerum serumBtn = (EpicButtonSerum)btn;
        serumBtn.serum.Use();
        // The refresh makes the counts and the interactable state reflect the use right away.
        UpdateSerumPanel();
    }

    void DisabledClickSerum(EpicButton btn)
    {
        EpicButtonSerum serumBtn = (EpicButtonSerum)btn;
        serumBtn.serum.ShowError();
    }

    // ---- Class interface methods

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Open()
    {
        // Dont Open on last wave
        if (!GameManager.instance.isActiveBeastAlive)
        {
            return;
        }

        // Move menu panel offscreen (to ready for slide in later)
        MoveMutationPanelOffScreenBottom();

        // Hide serums bar (until animation later fades it in)
        HideSerumsBar();

        // Hide mutation active bar (until animation later fades it in)
        HideMutationBar();


        gameObject.SetActive(true);

        // Started after SetActive(true), because Unity cannot start a coroutine on an inactive
        // object.
        StartCoroutine(FadeInGradient());
    }

    private void ClearMutationDetails()
    {
        textMutationName.text = String.Empty;
        textMutationDesc.text = String.Empty;
    }

    public void SlideOutMutationAndSerumPanelsAndFadeOut()
    {
        // Options lock first, so no choice can be made during the wait and the slide.
        ToggleMutationBtns(false);
        // The four coroutines run side by side, and each begins with the same 1.5 s wait.
        StartCoroutine(SlideOutMutationPanelRoutine());
        StartCoroutine(FadeOutSerumsBar());
        StartCoroutine(FadeOutGradient());
        StartCoroutine(FadeOutMutationBar());
    }

    public void SlideInPanels(List<Mutation> mutationOptions)
    {
        // Update serum panel first
        UpdateSerumPanel();

        _currentMutationOptions = mutationOptions;
        BuildMutationButtons();
        // Buttons stay locked until SlideInMutationPanelRoutine finishes and unlocks them.
        ToggleMutationBtns(false);
        StartCoroutine(SlideInMutationPanelRoutine());
        StartCoroutine(FadeInSerumsBar());
        StartCoroutine(FadeInMutationBar());
    }

    private void BuildMutationButtons()
    {
        // A null mutation, or a button without EpicButtonMutation, is skipped and keeps whatever
        // it showed before.
        for (int i = 0; i < _currentMutationOptions.Count; i++)
        {
            Mutation mutation = _currentMutationOptions[i];

            if (mutation == null)
            {
                Debug.LogWarning("Unable to setup null mutation in select panel");
                continue;
            }

            EpicButtonMutation mutationBtn = _mutateBtns[i].GetComponent<EpicButtonMutation>();

            if (mutationBtn == null)
            {
                Debug.LogWarning("Unable to setup null btn mutation in select panel!");
                continue;
            }

            mutationBtn.GetComponent<Image>().sprite = MutationManager.instance.GetIconById(mutation.mutId, MutationManager.IconStyle.Max);
            mutationBtn.SetMutationParam(mutation);
        }

        // The group is cleared so ClickMutate finds no selection until the player taps a new
        // option. The prompt texts and the locked Mutate button restore the initial state.
        EpicButton.DeselectAllInGroup(EpicButton.BtnGroups.WaveOverMutationOption);
        textMutationName.text = "Select Mutation";
        textMutationDesc.text = "Tap icon to preview, then press Mutate to apply.";
        btnMutate.interactable = false;
    }

    public void RerollMutations()
    {
        StartCoroutine(RerollMutationsRoutine());
    }

    private IEnumerator RerollMutationsRoutine()
    {
        // The current options are passed in when the new choices are requested.
        _currentMutationOptions = MutationManager.instance.GetMutationChoices(_currentMutationOptions);
        MapManager.instance.RecyclePreviewLoaders();
        BuildMutationButtons();
        // Waits one frame, so the burst and the sound come after the rebuilt buttons.
        yield return null;
        ParticleManager.instance.CreateParticle(ParticleManager.ParticleType.BombExplode, Vector2.zero, 0f, loaderParticles, loaderParticles, true, "Canvas2", 5);
        AudioManager.instance.PlaySound(AudioManager.instance.explodeClip);
    }

    private void MoveMutationPanelOffScreenBottom()
    {
        menuMutate.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -_slideDistanceY);
    }

    private void ToggleMutationBtns(bool interactable)
    {
        // Uses the same null skips as BuildMutationButtons, so only buttons that hold an option
        // change state.
        for (int i = 0; i < _currentMutationOptions.Count; i++)
        {
            Mutation mutation = _currentMutationOptions[i];

            if (mutation == null)
            {
                continue;
            }

            EpicButtonMutation mutationBtn = _mutateBtns[i].GetComponent<EpicButtonMutation>();

            if (mutationBtn == null)
            {
                continue;
            }

            mutationBtn.interactable = interactable;
        }
    }

    public void HideSerumsBar()
    {
        canvasGroupSerums.alpha = 0;
    }

    public void HideMutationBar()
    {
        canvasGroupActiveMutations.alpha = 0;
    }

    public void UpdateSerumPanel()
    {
        // A serum that can't be used is not interactable, so a tap shows its error.
        btnSerumHealth.interactable = !btnSerumHealth.serum.IsDisabled();
        btnSerumStrength.interactable = !btnSerumStrength.serum.IsDisabled();
        btnSerumReroll.interactable = !btnSerumReroll.serum.IsDisabled();

        // Counts are shown with thousands separators.
        textSerumHealth.text = EpicUtils.formatNumberWithCommas(btnSerumHealth.serum.inventoryCount);
        textSerumStrength.text = EpicUtils.formatNumberWithCommas(btnSerumStrength.serum.inventoryCount);
        textSerumReroll.text = EpicUtils.formatNumberWithCommas(btnSerumReroll.serum.inventoryCount);
    }

    public void DisableSerumPanel()
    {
        btnSerumHealth.interactable = false;
        btnSerumStrength.interactable = false;
        btnSerumReroll.interactable = false;
    }

    private IEnumerator FadeInSerumsBar()
    {
        // Fade-ins start 1 s after slide-in, or 2.5 s if the area changed. In both cases this is
        // after the 0.75 s slide has finished.
        yield return new EpicUtils.WaitForRealSeconds(1f);

        if (WaveManager.instance.previousArea.mapId != WaveManager.instance.currentArea.mapId)
        {
            yield return new EpicUtils.WaitForRealSeconds(Duration_WaitBeforeMenuSlideOut_Seconds);
        }

        canvasGroupSerums.alpha = 0;

        float speed = 1.4f;

        // At 1.4 per second the fade lasts about 0.71 s of scaled time, so it slows with
        // Time.timeScale.
        while (canvasGroupSerums.alpha < 1)
        {
            canvasGroupSerums.alpha += (speed * Time.deltaTime);
            yield return null;
        }

        // Snaps any overshoot to exactly 1.
        canvasGroupSerums.alpha = 1;
    }

    private IEnumerator FadeOutSerumsBar()
    {
        yield return new EpicUtils.WaitForRealSeconds(Duration_WaitBeforeMenuSlideOut_Seconds);

        canvasGroupSerums.alpha = 1;

        // At 2 per second the fade-out takes about 0.5 s after the 1.5 s wait.
        float speed = 2f;

        while (canvasGroupSerums.alpha > 0)
        {
            canvasGroupSerums.alpha -= (speed * Time.deltaTime);
            yield return null;
        }

        canvasGroupSerums.alpha = 0;
    }

    private IEnumerator FadeInMutationBar()
    {
        yield return new EpicUtils.WaitForRealSeconds(1f);

        if (WaveManager.instance.previousArea.mapId != WaveManager.instance.currentArea.mapId)
        {
            yield return new EpicUtils.WaitForRealSeconds(Duration_WaitBeforeMenuSlideOut_Seconds);
        }

        canvasGroupActiveMutations.alpha = 0;

        float speed = 1.4f;

        while (canvasGroupActiveMutations.alpha < 1)
        {
            canvasGroupActiveMutations.alpha += (speed * Time.deltaTime);
            yield return null;
        }

        canvasGroupActiveMutations.alpha = 1;
    }

    private IEnumerator FadeOutMutationBar()
    {
        yield return new EpicUtils.WaitForRealSeconds(Duration_WaitBeforeMenuSlideOut_Seconds);

        canvasGroupActiveMutations.alpha = 1;

        float speed = 2f;

        while (canvasGroupActiveMutations.alpha > 0)
        {
            canvasGroupActiveMutations.alpha -= (speed * Time.deltaTime);
            yield return null;
        }

        canvasGroupActiveMutations.alpha = 0;
    }

    // Fade in menu gradient
    private IEnumerator FadeInGradient()
    {
        canvasGroupGradient.alpha = 0;

        // Rising at 1 per second, the gradient reaches 0.8 in about 0.8 s, then snaps to 0.8.
        while (canvasGroupGradient.alpha < 0.8f)
        {
            canvasGroupGradient.alpha += Time.deltaTime;
            yield return null;
        }

        canvasGroupGradient.alpha = 0.8f;
    }

    // Fade out menu gradient
    private IEnumerator FadeOutGradient()
    {
        yield return new EpicUtils.WaitForRealSeconds(Duration_WaitBeforeMenuSlideOut_Seconds);

        canvasGroupGradient.alpha = 0.8f;

        // At 0.6 per second, fading from 0.8 takes about 1.33 s, so it ends near 2.83 s after
        // slide-out begins.
        float speed = 0.6f;
        while (canvasGroupGradient.alpha > 0)
        {
            canvasGroupGradient.alpha -= (speed * Time.deltaTime);
            yield return null;
        }

        canvasGroupGradient.alpha = 0;
    }

    private IEnumerator SlideInMutationPanelRoutine()
    {
        // An extra 1.5 s wait applies only when the map area changed.
        if (WaveManager.instance.previousArea.mapId != WaveManager.instance.currentArea.mapId)
        {
            yield return new EpicUtils.WaitForRealSeconds(Duration_WaitBeforeMenuSlideOut_Seconds);
        }

        float startTime = Time.realtimeSinceStartup;

        MoveMutationPanelOffScreenBottom();

        RectTransform rect = menuMutate.GetComponent<RectTransform>();

        // Starts negative, at -_slideDistanceY.
        float distance = rect.anchoredPosition.y;

        while (rect.anchoredPosition.y < 0)
        {
            float elapsedTime = Time.realtimeSinceStartup - startTime;
            float percentComplete = elapsedTime / Duration_MutationMenuSlideIn_Seconds;
            // y = (1 - p) * distance. With distance -540, at 0.375 s p is 0.5 and y is -270. Once
            // p reaches 1, y is clamped to 0 and the loop ends.
            Vector2 newPosition = new Vector2(0, (1 - percentComplete) * distance);

            // Ensure we dont animate past the target position
            if (newPosition.y > 0)
            {
                newPosition.y = 0;
            }

            rect.anchoredPosition = newPosition;
            yield return null;
        }

        // Final sanity check so that animation always reaches its end critera
        rect.anchoredPosition = new Vector2(0, 0);


        // Show mutation select tutorial notification
        TutorialManager.instance.ShowMutationSelectTutorial();

        ToggleMutationBtns(true);
    }

    private IEnumerator SlideOutMutationPanelRoutine()
    {        
        yield return new EpicUtils.WaitForRealSeconds(Duration_WaitBeforeMenuSlideOut_Seconds);

        float startTime = Time.realtimeSinceStartup;

        RectTransform rect = menuMutate.GetComponent<RectTransform>();

        rect.anchoredPosition = new Vector2(0, 0);

        while (rect.anchoredPosition.y > -_slideDistanceY)
        {
            float elapsedTime = Time.realtimeSinceStartup - startTime;
            float percentComplete = elapsedTime / Duration_MutationMenuSlideOut_Seconds;
            // y = p * -_slideDistanceY. With 540, at 0.25 s y is -270, and the loop stops once y
            // reaches -540 or lower.
            Vector2 newPosition = new Vector2(0, percentComplete * -_slideDistanceY);
            rect.anchoredPosition = newPosition;
            yield return null;
        }

        MoveMutationPanelOffScreenBottom();

        // Emptied so ToggleMutationBtns touches nothing until the next SlideInPanels.
        _currentMutationOptions.Clear();

        yield return new EpicUtils.WaitForRealSeconds(1f);

        // Closing comes before StartWave, 1 s after the picker has left the screen.
        Close();

        WaveManager.instance.StartWave();
    }



    void HandleEvent_GameManager_EndGameCleanup()
    {
        // End-of-game cleanup hides this screen whatever its state.
        Close();
    }
}
