/*
 * Shows the current combo count with a "COMBO" label and plays a short scale pulse on the number
 * each time the count changes to one or more. Combo, end-game and new-game notifications arrive
 * through static events subscribed in Awake and removed in OnDestroy, so they keep arriving while
 * the panel is hidden. Awake opens the panel, and Start records the number's resting scale before
 * closing it. Every pulse frame and every reset works from that saved scale, and a flag held for
 * the life of a pulse keeps a second pulse from starting over the first.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;

public class ComboUIManager : MonoBehaviour
{
  #region variables
  // Exposed
  public TextMeshProUGUI labelCombo;
  public TextMeshProUGUI textCombo;
  public RectTransform rectTransformTextCombo;

  // Consts
  private const float Pulse_Duration = 0.25f;
  private const float Pulse_Scale_Increase = 0.1f;

  // Private
  private Vector3 _savedLocalScale;
  private IEnumerator _pulseRoutine;
  /// <summary>
  /// True from the first frame of Pulse until Pulse ends or Close clears it; while true, combo
  /// changes update the text only.
  /// </summary>
  private Boolean _isPulsing;
  #endregion

  /* ------------------- GAMEOBJECT SETUP ------------------- */

  void Awake()
  {
    Beast.onComboChange += HandleEvent_Beast_ComboChange;
    GameManager.onEndGameCleanup += HandleEvent_GameManager_EndGameCleanup;
    LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;

    _pulseRoutine = Pulse();

    Open();
  }

  private void OnDestroy()
  {
    Beast.onComboChange -= HandleEvent_Beast_ComboChange;
    GameManager.onEndGameCleanup -= HandleEvent_GameManager_EndGameCleanup;
    LoadingDoorsUIManager.onLoad_NewGame -= HandleLoad_NewGame;
  }

  public void Start()
  {
    // Read before any pulse runs and before Close, so ResetScale and Pulse have a resting scale to
    // restore and add to.
    _savedLocalScale = rectTransformTextCombo.localScale;

    Close();
  }

  /* ------------------- PUBLIC FUNCTIONS ------------------- */

  public void Open()
  {
    gameObject.SetActive(true);
  }

  public void Close()
  {
    ResetText();
    // Deactivation stops a running pulse, so its end is done here
    ResetScale();
    _isPulsing = false;
    gameObject.SetActive(false);
  }

  /* ------------------- EVENT LISTENERS ------------------- */

  private void HandleLoad_NewGame()
  {
    Open();
  }

  private void HandleEvent_Beast_ComboChange(Int32 comboCount)
  {
    // Zero or negative counts blank both texts instead of showing a number; the scale is left as
    // it is.
    if (comboCount < 1)
    {
      ResetText();
    }
    else
    {
      textCombo.text = comboCount.ToString();
      labelCombo.text = "COMBO";

      // A change during a running pulse only replaces the text, and the running pulse finishes on
      // its own timing.
      if (_isPulsing == false)
      {
        _pulseRoutine = Pulse();
        StartCoroutine(_pulseRoutine);
      }
    }
  }

  private void HandleEvent_GameManager_EndGameCleanup()
  {
    Close();
  }

  /* ------------------- PRIVATE FUNCTIONS ------------------- */

  private void ResetText()
  {
    textCombo.text = String.Empty;
    labelCombo.text = String.Empty;
  }

  private void ResetScale()
  {
    rectTransformTextCombo.localScale = _savedLocalScale;
  }

  /// <summary>
  /// Grows x and y by up to Pulse_Scale_Increase and back over Pulse_Duration in total, each half
  /// in Pulse_Duration / 2.
  /// </summary>
  private IEnumerator Pulse()
  {
    _isPulsing = true;
    Single elapsedTime = 0f;
    Vector3 scaleVector = new Vector3(0f, 0f, 0f);

    while (elapsedTime < Pulse_Duration / 2)
    {
      elapsedTime += Time.deltaTime;

      // Example: with the 0.25 s duration each half lasts 0.125 s, and at 0.0625 s elapsed the
      // increase is 0.0625 / 0.125 * 0.1 = 0.05, so a saved scale of (1,1,1) becomes
      // (1.05,1.05,1). Z never grows because only x and y are set, and the clamp stops a long last
      // frame from overshooting 0.1.
      Single scaleIncrease = ((elapsedTime / (Pulse_Duration / 2)) * Pulse_Scale_Increase);
      scaleIncrease = Mathf.Clamp(scaleIncrease, 0f, Pulse_Scale_Increase);

      scaleVector.x = scaleIncrease;
      scaleVector.y = scaleIncrease;

      rectTransformTextCombo.localScale = _savedLocalScale + scaleVector;

      yield return null;
    }

    elapsedTime = 0f;

    while (elapsedTime < Pulse_Duration / 2)
    {
      elapsedTime += Time.deltaTime;

      // Falls from the peak back to 0; the final assignment below sets the saved scale exactly.
      Single scaleIncrease = Pulse_Scale_Increase - ((elapsedTime / (Pulse_Duration / 2)) * Pulse_Scale_Increase);
      scaleIncrease = Mathf.Clamp(scaleIncrease, 0f, Pulse_Scale_Increase);

      scaleVector.x = scaleIncrease;
      scaleVector.y = scaleIncrease;

      rectTransformTextCombo.localScale = _savedLocalScale + scaleVector;

      yield return null;
    }

    rectTransformTextCombo.localScale = _savedLocalScale;
    _isPulsing = false;
  }
}
