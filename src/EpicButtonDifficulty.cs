/*
 * Button carrying a difficulty value that joins the Difficulty group in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Epic button difficulty.
/// </summary>
public class EpicButtonDifficulty : EpicButton
{
    public Constants.Difficulty difficulty;

    protected override void Awake()
    {
        base.Awake();
        SetGroup(EpicButton.BtnGroups.Difficulty);
    }
}
