/*
 * Avatar button for one beast type, registered in the BeastAvatars group; its unlock and
 * completion state come from BeastDataManager, looked up again on every property access.
 */
using UnityEngine;

/// <summary>
/// Epic button avatar.
/// </summary>
public class EpicButtonAvatar : EpicButton
{
    public BeastManager.BeastType beastType;
    public Sprite colorHead;
    public bool tempLock;
    public GameObject imageStar;

    public bool isUnlocked
    {
        get
        {
            if (beastData != null)
            {
                return beastData.isUnlocked;
            }
            return false;
        }
    }

    public bool isMaxed
    {
        get
        {
            if (beastData != null)
            {
                // Maxed means the completed difficulty is exactly Insane.
                return beastData.difficultyComplete == Constants.Difficulty.Insane;
            }
            return false;
        }
    }

    public BeastData beastData
    {
        get
        {
            // Not cached: each read asks BeastDataManager again, so changes to the data are seen
            // at once.
            return BeastDataManager.instance.GetBeastDataByType(beastType);
        }
    }

    public Constants.Difficulty difficultyCompleted
    {
        get
        {
            if (beastData == null)
            {
                return Constants.Difficulty.None;
            }
            return beastData.difficultyComplete;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        SetGroup(EpicButton.BtnGroups.BeastAvatars);
    }

    public void Unlock()
    {
        if (beastData != null)
        {
            beastData.isUnlocked = true;
            ShowAsUnlocked();
        }
    }

    public void ShowAsUnlocked()
    {
        // Uses the btnAnimator field directly, so it must be assigned in the inspector;
        // "Alternate" false is the unlocked look.
        this.btnAnimator.SetBool("Alternate", false);
    }

    public void ShowAsLocked()
    {
        this.btnAnimator.SetBool("Alternate", true);
    }
}
