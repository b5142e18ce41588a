/*
 * Builds the end-of-run results screen when the game manager reports game over, and writes the
 * run's results into the player's and the beast's stats. The handler first opens the panel, which
 * clears old mutation icons and hides the score and health bars. Next, ShowGameOver records wins,
 * best combo, kills and final score, converts the score into BioBits and fills every text.
 * Finally, the victory or defeat tutorial is shown. Continue and Shop both raise one static event,
 * with a flag telling the listener whether to open the shop.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class GameOverUIManager : MonoBehaviour
{
  #region variables
  // Consts
  private const Single Biobits_Per_Score = 0.01f;

  // Exposed
  public GameObject imageVictory;
  public GameObject imageGameOver;
  public TextMeshProUGUI labelScore;
  public TextMeshProUGUI textScore;
  public TextMeshProUGUI labelBioBits;
  public TextMeshProUGUI textBioBits;
  public GameObject imageWaveReached;
  public GameObject imageBestCombo;
  public GameObject imageEnemiesKilled;
  public GameObject labelWaveReached;
  public GameObject labelBestCombo;
  public GameObject labelEnemiesKilled;
  public TextMeshProUGUI textBeast;
  public TextMeshProUGUI textDifficulty;
  public TextMeshProUGUI textWaveReached;
  public TextMeshProUGUI textBestCombo;
  public TextMeshProUGUI textEnemiesKilled;
  public GameObject panelFinalMutations;
  public RectTransform rectTransformFinalMutations;
  public GameObject mutationBarIcon_GameOver;
  public EpicButton btnContinue;
  public EpicButton btnShop;

  // Events
  public delegate void GameOverUIEvent(Boolean openShop);
  public static GameOverUIEvent onClickContinue;

  // Private
  private static GameOverUIManager _instance;
  #endregion

  /* ------------------- PROPERTIES ------------------- */

  public static GameOverUIManager instance
  {
    get
    {
      return _instance;
    }
  }

  /* ------------------- GAMEOBJECT SETUP ------------------- */

  private void Awake()
  {
    _instance = this;

    btnContinue.onClick += ClickContinue;
    btnShop.onClick += ClickShop;

    GameManager.onGameOver += HandleEvent_GameManager_GameOver;

    Close();
  }

  /* ------------------- PUBLIC FUNCTIONS ------------------- */

  public void Close()
  {
    ClearMutationsBar();
    gameObject.SetActive(false);
  }

  public void Open()
  {
    gameObject.SetActive(true);

    // Icons are cleared on both open and close, so a new run never stacks onto the previous run's
    // icons.
    ClearMutationsBar();

    ScoreUIManager.instance.Hide();
    HealthBarUIManager.instance.Hide();
  }

  /* ------------------- UI EVENTS ------------------- */

  private void ClickContinue(EpicButton btn)
  {
    if (onClickContinue != null)
    {
      onClickContinue(false);
    }
  }

  private void ClickShop(EpicButton btn)
  {
    if (onClickContinue != null)
    {
      // Same event as Continue, passing true to ask for the shop.
      onClickContinue(true);
    }
  }

  /* ------------------- EVENT LISTENERS ------------------- */

  private void HandleEvent_GameManager_GameOver(Boolean didPlayerWin)
  {
    Open();
    // Open comes first, so the old bar is cleared before ShowGameOver adds this run's icons.
    ShowGameOver(didPlayerWin);

    if (didPlayerWin == true)
    {
      TutorialManager.instance.ShowVictoryTutorial();
    }
    else
    {
      TutorialManager.instance.ShowDefeatTutorial();
    }
  }

  /* ------------------- HELPERS ------------------- */

  private void ClearMutationsBar()
  {
    EpicUtils.DestroyAllChildren(rectTransformFinalMutations.gameObject);
  }

  public void AddMutationsToBar(List<Mutation> listMutations)
  {
    Single spriteHeight = 0f;
    Single spriteWidth = 0f;
    Int32 count = 0;

    foreach (Mutation mut in listMutations)
    {
      GameObject mutationIconGO = Instantiate(mutationBarIcon_GameOver);
      mutationIconGO.transform.SetParent(rectTransformFinalMutations.transform, false);
      
      Sprite icon = MutationManager.instance.GetIconById(mut.mutId, MutationManager.IconStyle.Max);
      mutationIconGO.GetComponent<Image>().sprite = icon;

      Single spriteActualHeight = icon.rect.height;
      Single spriteActualWidth = icon.rect.width;

      Vector2 spawnAnchoredPos = mutationIconGO.GetComponent<RectTransform>().anchoredPosition;

      spriteHeight = UITools.GetRectTransformPixelSize(rectTransformFinalMutations).height;
      // Each icon is scaled to the bar's pixel height while keeping its aspect ratio, then shifted
      // right by its width times its index. Example: a 60 px high bar and a 120 by 120 sprite give
      // a ratio of 0.5 and a width of 60, so the third icon (count 2) sits 120 px right of its
      // spawn position.
      Single heightRatio = spriteHeight / spriteActualHeight;
      spriteWidth = spriteActualWidth * heightRatio;
      Single spawnX = (spriteWidth * count);

      mutationIconGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(spawnAnchoredPos.x + spawnX, spawnAnchoredPos.y);

      count++;
    }

    // Center icons in mutation bar
    Single totalSpawnWidth = (count * spriteWidth);
    // The total uses the last icon's width for every icon, so centering matches the laid-out icons
    // only when all icons share one aspect ratio. Example: 5 icons 60 px wide on a 1080 px screen
    // total 300 px, giving an inset of (1080 - 300) / 2 = 390 from the left. An empty list gives
    // width 0 and an inset of half the screen.
    Single displayWidth = (Single)Screen.width - totalSpawnWidth;
    Single centeredXPos = displayWidth / 2;

    rectTransformFinalMutations.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, centeredXPos, totalSpawnWidth);
  }

  private void ShowGameOver(Boolean didPlayerWin)
  {
    // Every call counts as a completed run and adds wins, kills and BioBits, so this must run once
    // per game over.
    PlayerManager.instance.completedRuns++;

    imageGameOver.SetActive(didPlayerWin == false);
    imageVictory.SetActive(didPlayerWin == true);

    BeastData activeBeast = BeastDataManager.instance.GetBeastDataByType(GameManager.instance.activeBeastClass.beastType);
    Int32 waveReached = WaveManager.instance.currentWave;

    // Record wins
    activeBeast.wins += didPlayerWin ? 1 : 0;

    // Record best combo
    Int32 bestComboThisRun = GameManager.instance.activeBeastClass.bestComboThisRun;
    // Best combo only ever rises, while wins and kills accumulate across runs.
    if (bestComboThisRun > activeBeast.bestCombo)
    {
      activeBeast.bestCombo = bestComboThisRun;
    }

    // Record enemies killed
    activeBeast.enemiesKilled += GameManager.instance.activeBeastClass.enemiesKilledThisRun;

    // Add mutations to display bar
    if (GameManager.instance.activeBeastClass != null)
    {
      AddMutationsToBar(GameManager.instance.activeBeastClass.activeMutations);
    }

    // Record score and determine earned BioBits
    Int32 finalScore = GameManager.instance.activeBeastClass.score;
    // Its result selects the record label and the sprite index used in the score text.
    Boolean isNewRecord = BeastDataManager.instance.RecordFinalScore(GameManager.instance.activeBeastClass.beastType, finalScore);

    labelScore.gameObject.SetActive(true);
    if (isNewRecord == true)
    {
      labelScore.text = "NEW SCRAP RECORD!";
      textScore.text = "<sprite=1>" + EpicUtils.formatNumberWithCommas(finalScore);
    }
    else
    {
      labelScore.text = "SCRAP COLLECTED";
      textScore.text = "<sprite=0>" + EpicUtils.formatNumberWithCommas(finalScore);
    }

    labelBioBits.text = "BIOBITS EARNED";
    // Example: a score of 12345 gives floor(123.45) = 123 BioBits, or 246 with the multiplier; a
    // negative score gives 0.
    Int32 earnedBiobits = Mathf.Max(0, Mathf.FloorToInt(finalScore * Biobits_Per_Score));

    if (PlayerManager.instance.has2xBioBitsMultiplier == true)
    {
      earnedBiobits *= 2;
      textBioBits.text = "<sprite=3>" + EpicUtils.formatNumberWithCommas(earnedBiobits);
    }
    else
    {
      textBioBits.text = "<sprite=2>" + EpicUtils.formatNumberWithCommas(earnedBiobits);
    }

    // The earned amount is added to the balance here, once per game over, after any doubling.
    PlayerManager.instance.totalBioBits += earnedBiobits;

    Analytics.CustomEvent("GameOver", new Dictionary<String, object> { { "earnedBioBits", earnedBiobits }, { "bestComboThisRun", bestComboThisRun }, { "waveReached", waveReached }, { "enemiesKilledThisRun", GameManager.instance.activeBeastClass.enemiesKilledThisRun } });

    textBeast.gameObject.SetActive(true);
    textBeast.text = GameManager.instance.activeBeastClass.beastData.beastName;

    textDifficulty.gameObject.SetActive(true);
    textDifficulty.text = GameManager.instance.currentDifficulty.ToString();

    textWaveReached.text = EpicUtils.formatNumberWithCommas(waveReached);
    textBestCombo.text = EpicUtils.formatNumberWithCommas(bestComboThisRun);
    textEnemiesKilled.text = EpicUtils.formatNumberWithCommas(GameManager.instance.activeBeastClass.enemiesKilledThisRun);

    panelFinalMutations.SetActive(true);
  }
}
