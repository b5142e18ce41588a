/*
 * Tutorial dialog that reveals its details text with a typewriter and shows one robot face picked
 * from PlinkEmotion. SetupLayoutParams fills the texts, hides the continue prompt and starts
 * OneFrameTypewriterDelay. That coroutine blocks the tutorial's layout button while typing, then
 * restores its earlier interactable state and shows the continue prompt. Layout1Params holds
 * details, the continue text, the emotion and an optional screen offset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Layout 1.
/// </summary>
public class Layout1 : Layout
{
    public enum PlinkEmotion
    {
        Neutral,
        Excited,
        Sad,
        Bored,
        Angry,
        Happy
    }

    public TextMeshProUGUI textDetails;
    public TextMeshProUGUI textContinue;
    public Typewriter typewriter;
    public Animator textAnimator;
    public GameObject imageRobot_Neutral;
    public GameObject imageRobot_Excited;
    public GameObject imageRobot_Sad;
    public GameObject imageRobot_Bored;
    public GameObject imageRobot_Angry;
    public GameObject imageRobot_Happy;

    bool _savedInteractableState;

    public override void SetupLayoutParams(LayoutParams layoutParams)
    {
        base.SetupLayoutParams(layoutParams);
        Layout1Params layoutParamsRef = (Layout1Params)layoutParams;

        textDetails.text = layoutParamsRef.details;
        textContinue.text = layoutParamsRef.continueText;
        // Hidden until typing finishes; the coroutine turns it back on.
        textContinue.gameObject.SetActive(false);

        // Zero visible characters keeps the text blank until the typewriter reveals it.
        textDetails.maxVisibleCharacters = 0;
        StartCoroutine(OneFrameTypewriterDelay());

        ShowPlinkEmotion(layoutParamsRef.plinkEmotion);
    }

    IEnumerator OneFrameTypewriterDelay()
    {
        // The button's current state is saved before disabling it, so a button that was already
        // disabled stays disabled afterwards.
        _savedInteractableState = TutorialUIManager.instance.btnLayout.interactable;
        TutorialUIManager.instance.btnLayout.interactable = false;

        // The typewriter routine starts only on the next frame.
        yield return null;

        yield return StartCoroutine(typewriter.TextTypewriterRoutine());

        TutorialUIManager.instance.btnLayout.interactable = _savedInteractableState;

        textContinue.gameObject.SetActive(true);
        // Shows the continue prompt and plays its animation once typing is done.
        textAnimator.SetBool("Play", true);
    }

    void ShowPlinkEmotion(PlinkEmotion emotion)
    {
        // All faces are hidden first, so exactly one is shown for a listed emotion.
        imageRobot_Neutral.SetActive(false);
        imageRobot_Excited.SetActive(false);
        imageRobot_Sad.SetActive(false);
        imageRobot_Bored.SetActive(false);
        imageRobot_Angry.SetActive(false);
        imageRobot_Happy.SetActive(false);

        switch (emotion)
        {
            default:
                break;
            case PlinkEmotion.Neutral:
                imageRobot_Neutral.SetActive(true);
                break;
            case PlinkEmotion.Excited:
                imageRobot_Excited.SetActive(true);
                break;
            case PlinkEmotion.Sad:
                imageRobot_Sad.SetActive(true);
                break;
            case PlinkEmotion.Bored:
                imageRobot_Bored.SetActive(true);
                break;
            case PlinkEmotion.Angry:
                imageRobot_Angry.SetActive(true);
                break;
            case PlinkEmotion.Happy:
                imageRobot_Happy.SetActive(true);
                break;
        }
    }
}

/// <summary>
/// Layout 1 params.
/// </summary>
public class Layout1Params : LayoutParams
{
    const string Default_Continue_Text = "Tap To Continue";

    public string details;
    public string continueText;
    public Layout1.PlinkEmotion plinkEmotion;

    public Layout1Params(string details, Layout1.PlinkEmotion plinkEmotion = Layout1.PlinkEmotion.Neutral, Vector2? anchor = null, string message = Default_Continue_Text)
    {
        this.details = details;
        this.continueText = message;

        // A null anchor keeps the base offset of zero.
        if (anchor != null)
        {
            this.offsetPercentOfScreen = anchor.Value;
        }
        this.plinkEmotion = plinkEmotion;
    }

    /// <summary>
    /// Shortcut for a neutral face and the default continue text, with only an offset.
    /// </summary>
    public Layout1Params(string details, Vector2? offsetPercentOfScreen)
        : this(details, Layout1.PlinkEmotion.Neutral, offsetPercentOfScreen, Default_Continue_Text)
    {
    }
}
