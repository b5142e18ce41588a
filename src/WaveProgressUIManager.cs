/*
 * Shows how much of the current wave has been killed, as a bar whose right anchor tracks the share
 * of dead enemies. Awake subscribes to the wave, load and game-over events and starts closed. A
 * new game opens the screen with the bar hidden. Each wave start resets and shows the bar, except
 * for the tutorial and final boss waves.
 */
using UnityEngine;
using UnityEngine.UI; // UI support

public class WaveProgressUIManager : MonoBehaviour
{
    public Image imageProgressBar;

    private static WaveProgressUIManager _instance;
    public static WaveProgressUIManager instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;

        WaveManager.onWaveStart += HandleEvent_WaveManager_WaveStart;
        WaveManager.onWaveProgressChange += HandleEvent_WaveManager_WaveProgressChange;
        LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;
        GameManager.onGameOver += HandleEvent_GameManager_GameOver;

        Close();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    void Open()
    {
        gameObject.SetActive(true);
    }

    // ---- Event handlers

    void HandleLoad_NewGame()
    {
        Open();
        HideProgressBar();
    }

    void HandleEvent_GameManager_GameOver(bool didPlayerWin)
    {
        Close();
    }

    void HandleEvent_WaveManager_WaveStart(int wave)
    {
        // The tutorial and the final boss wave show no progress bar.
        if (wave == WaveManager.Final_Boss_Wave || wave == WaveManager.Tutorial_Wave)
        {
            HideProgressBar();
            return;
        }

        ResetWaveProgress();
        ShowProgressBar();
    }

    private void HandleEvent_WaveManager_WaveProgressChange(int deadEnemies, int totalEnemies)
    {
        // Update wave progress bar
        float progress = (float)deadEnemies / totalEnemies;
        // For example, 5 of 10 dead gives 0.48, all dead gives 0.98, and 0 dead clamps to 0.
        Vector2 newAnchorMax = new Vector2(EpicUtils.Clamp(progress - 0.02f, 0, 1), imageProgressBar.GetComponent<RectTransform>().anchorMax.y);
        imageProgressBar.GetComponent<RectTransform>().anchorMax = newAnchorMax;
    }

    private void ShowProgressBar()
    {
        imageProgressBar.enabled = true;
    }

    private void HideProgressBar()
    {
        imageProgressBar.enabled = false;
    }

    void ResetWaveProgress()
    {
        // Goes through the same handler with 0 of 1, which sets the bar's right anchor to 0.
        HandleEvent_WaveManager_WaveProgressChange(0, 1);
    }
}
