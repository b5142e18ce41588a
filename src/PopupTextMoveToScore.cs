/*
 * Popup that drifts each frame toward the object named "ScoreText", which it finds once and
 * caches.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Popup text move to score.
/// </summary>
public class PopupTextMoveToScore : Popup
{
    GameObject _scoreText;

    public GameObject scoreText
    {
        get
        {
            if (_scoreText == null)
            {
                // Searched by name only while the cached reference is null.
                _scoreText = GameObject.Find("ScoreText");                
            }

            return _scoreText;
        }
    }

    protected override void Update()
    {
        base.Update();
        // Moves at most 2.6 world units per second of scaled time and stops on reaching the
        // target.
        this.transform.position = Vector3.MoveTowards(this.transform.position, scoreText.transform.position, 2.6f * Time.deltaTime);
    }
}
