/*
 * Keeps the score readout. It starts inactive, opens when a new game loads, and rewrites its text
 * each time the beast's score changes. Show and Hide only change the canvas group's alpha, so the
 * object stays active while hidden.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class ScoreUIManager : MonoBehaviour
{
	private static ScoreUIManager _instance;
	public TextMeshProUGUI textScore;
	public CanvasGroup canvasGroup;

	public static ScoreUIManager instance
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
        Beast.onScoreChange += HandleEvent_Beast_ScoreChange;
        LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;
		Close();
	}

	#endregion

	public void Close()
	{
		gameObject.SetActive(false);
	}

	public void Open()
	{
		gameObject.SetActive(true);
		Show();
	}

	public void Show()
	{
		canvasGroup.alpha = 1.0f;
	}

	public void Hide()
	{
		canvasGroup.alpha = 0.0f;
	}

	void HandleEvent_Beast_ScoreChange(int score)
	{
		// Prefixes the TextMeshPro inline sprite at index 0.
		textScore.text = "<sprite=0>" + EpicUtils.formatNumberWithCommas(score);
	}

    private void HandleLoad_NewGame()
    {
        Open();
    }
}
