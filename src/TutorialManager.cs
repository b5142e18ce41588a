/*
 * Picks which one-time tutorial sequence to play on each game screen, remembers which ones have
 * started, and plays each one as a chain of on-screen notifications. Each public Show method reads
 * the shown-flags in _wasTutorialShown, PlayerManager's completed-run count and the
 * difficulty-unlock flag, then passes at most one tutorial to ShowTutorial. At beast select, the
 * daily reward can be shown instead of a tutorial. ShowTutorial marks the tutorial as shown, sends
 * analytics for some of them, and calls its first step. Each step hands the next step to
 * TutorialUIManager.ShowNotification, and several chains pause the game at the start and resume it
 * in their last step. The shown-flags are restored from SaveManager's load event and exported as
 * int-keyed status for saving.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class TutorialManager : MonoBehaviour {
    /// <summary>
    /// Each threshold is compared with &gt;= against PlayerManager.instance.completedRuns. A value
    /// of 2 therefore makes that tutorial eligible from the second completed run onward, and a
    /// value of 1 from the first.
    /// </summary>
    private const int Runs_Required_Mutation_Unlock = 2;
    private const int Runs_Required_Serum_Use = 2;
    private const int Runs_Required_Beast_Power = 1;
    private const int Runs_Required_Combo = 4;

    /// <summary>
    /// Set by other code and read by ShowBeastSelectTutorial. Difficulty_Part1 clears it, so the
    /// difficulty notice appears once for each time the flag is raised.
    /// </summary>
    private bool _shouldShowDifficultyUnlock;
    /// <summary>
    /// A missing key and a stored false both count as not shown. False entries can only come from
    /// loaded save data. True entries come from SetTutorialAsShown or from loading.
    /// </summary>
    private Dictionary<Tutorial, bool> _wasTutorialShown;

    /// <summary>
    /// Assigned in Awake, so it is null until that runs. Any later instance's Awake replaces it.
    /// </summary>
    private static TutorialManager _instance;
    public static TutorialManager instance {
        get {
            return _instance;
        }
    }

    public delegate void TutorialEvent();
    /// <summary>
    /// Raised from SetTutorialAsShown. It therefore also fires when PressPlay is only marked during
    /// a difficulty unlock, and it does not fire while the debug switch blocks ShowTutorial.
    /// </summary>
    public static TutorialEvent onTutorialShownEvent; // Triggered only the first time each tutorial is created

    public bool shouldShowDifficultyUnlock {
        get {
            return _shouldShowDifficultyUnlock;
        }
        set {
            _shouldShowDifficultyUnlock = value;
        }
    }

    /// <summary>
    /// The integer values are the keys GetTutorialStatus writes and the load handler reads back, so
    /// renumbering members would move saved progress onto different tutorials. None, Rampage,
    /// BeastUnlock and SerumBuy have no case in ShowTutorial, and no Show method here requests
    /// them.
    /// </summary>
    public enum Tutorial {
        None = -1,
        StartGame = 0,
        BeastPower = 1,
        Combo = 2,
        Rampage = 3,
        MutationSelect = 4,
        GameOverDefeat = 5,
        MutationUpgrade = 6,
        ExitShop = 7,
        PressPlay = 8,
        MutationUnlock = 9,
        BeastUnlock = 10,
        SerumUse = 11,
        SerumBuy = 12,
        Difficulty = 13,
        GoToShop = 14,
        GameOverVictory = 15,
        GameOverMutationUnlock = 16,
    }

    /// <summary>
    /// The dictionary is created here and the load handler is subscribed here, so it exists before
    /// any save data arrives. The subscription is never removed.
    /// </summary>
    private void Awake() {
        _instance = this;
        _wasTutorialShown = new Dictionary<Tutorial, bool>();
        SaveManager.onLoadSaveDataComplete += HandleEvent_SaveManager_LoadSaveDataComplete;
    }

    #region Flow Control
    /// <summary>
    /// The if-else chain shows at most one item, in this priority: GoToShop, then Difficulty, then
    /// PressPlay, and the daily reward only when no tutorial is chosen. Example: with completedRuns
    /// 1, MutationUpgrade shown and MutationUnlock not, the run check fails and GoToShop is
    /// skipped. With no difficulty flag and PressPlay unshown, PressPlay is chosen, and the daily
    /// reward waits for a later visit.
    /// </summary>
    public void ShowBeastSelectTutorial() {
        // True once either game-over tutorial has started but MutationUpgrade has not. This keeps
        // GoToShop coming back on every visit until the shop's first tutorial has run.
        bool seenEndOfGameButDidntShopBeforeBeastSelect = HasSeenEndOfGame() && !WasTutorialShown(Tutorial.MutationUpgrade);
        // Tests MutationUnlock rather than GoToShop itself. Once two runs are done, GoToShop is
        // requested on every visit until the shop's MutationUnlock tutorial has started.
        bool seenMutationUpgradeButNotMutationUnlock = WasTutorialShown(Tutorial.MutationUpgrade) && !WasTutorialShown(Tutorial.MutationUnlock) && PlayerManager.instance.completedRuns >= Runs_Required_Mutation_Unlock;
        bool shouldShowGoToShop = seenMutationUpgradeButNotMutationUnlock || seenEndOfGameButDidntShopBeforeBeastSelect;
        // dailyRewardTime is stamped with DateTime.Today in this class, so both sides are midnight
        // values. Stamped yesterday, the difference is exactly one day and the result is true.
        // Stamped today, the difference is zero and the result is false.
        bool dailyRewardNotCollected = (System.DateTime.Today - PlayerManager.instance.dailyRewardTime >= System.TimeSpan.FromDays(1));
        // The same two tests as the mutation check above, without the run count. It stays true
        // only until PressPlay has been shown or marked.
        bool seenEndOfGameButDidntReturnToBeastSelect = WasTutorialShown(Tutorial.MutationUpgrade) && !WasTutorialShown(Tutorial.MutationUnlock) && !WasTutorialShown(Tutorial.PressPlay);
        if (shouldShowGoToShop) {
            ShowTutorial(Tutorial.GoToShop);
        } else if (shouldShowDifficultyUnlock) {
            ShowTutorial(Tutorial.Difficulty);
            SetTutorialAsShown(Tutorial.PressPlay); // no need to show this one after difficulty unlock
        } else if (seenEndOfGameButDidntReturnToBeastSelect) {
            ShowTutorial(Tutorial.PressPlay);
        } else if (dailyRewardNotCollected) {
            ShowDailyReward();
        }
    }

    /// <summary>
    /// The first shop visit always gets MutationUpgrade. Later visits get MutationUnlock once two
    /// runs are done, otherwise ExitShop once. Example: a second visit after one completed run
    /// shows ExitShop, and MutationUnlock still follows on a visit after the second run.
    /// </summary>
    public void ShowMutationShopTutorial() {
        bool firstMutationShopVisit = !WasTutorialShown(Tutorial.MutationUpgrade);
        bool seenMutationUpgradeButNotMutationUnlock = WasTutorialShown(Tutorial.MutationUpgrade) && !WasTutorialShown(Tutorial.MutationUnlock) && PlayerManager.instance.completedRuns >= Runs_Required_Mutation_Unlock;
        bool seenMutationUpgradeButNotExitShop = WasTutorialShown(Tutorial.MutationUpgrade) && !WasTutorialShown(Tutorial.ExitShop);
        if (firstMutationShopVisit) {
            ShowTutorial(Tutorial.MutationUpgrade);
        } else if (seenMutationUpgradeButNotMutationUnlock) {
            ShowTutorial(Tutorial.MutationUnlock);
        } else if (seenMutationUpgradeButNotExitShop) {
            ShowTutorial(Tutorial.ExitShop);
        }
    }

    /// <summary>
    /// The first selection shows MutationSelect. SerumUse waits for a later call with at least two
    /// completed runs, so both never appear in the same call.
    /// </summary>
    public void ShowMutationSelectTutorial() {
        bool firstMutationSelect = !WasTutorialShown(Tutorial.MutationSelect);
        bool completedRunButDidntUseSerumsYet = !WasTutorialShown(Tutorial.SerumUse) && PlayerManager.instance.completedRuns >= Runs_Required_Serum_Use;
        if (firstMutationSelect) {
            ShowTutorial(Tutorial.MutationSelect);
        } else if (completedRunButDidntUseSerumsYet) {
            ShowTutorial(Tutorial.SerumUse);
        }
    }

    /// <summary>
    /// With completedRuns at 0 the check fails and nothing is marked, so a later call after the
    /// first finished run can still show it.
    /// </summary>
    public void ShowBeastPowerTutorial() {
        bool playerHasFinishedARun = PlayerManager.instance.completedRuns >= Runs_Required_Beast_Power;
        if (!WasTutorialShown(Tutorial.BeastPower) && playerHasFinishedARun) {
            ShowTutorial(Tutorial.BeastPower);
        }
    }

    /// <summary>
    /// Stamping today's date before the first tutorial makes dailyRewardNotCollected false for the
    /// rest of that day. So the beast select screen pays no daily reward on the day this tutorial
    /// runs.
    /// </summary>
    public void ShowStartGameTutorial() {
        if (!WasTutorialShown(Tutorial.StartGame)) {
            PlayerManager.instance.dailyRewardTime = System.DateTime.Today;
            ShowTutorial(Tutorial.StartGame);
        }
    }

    /// <summary>
    /// The three branches are exclusive, in priority order. The middle one has no run threshold,
    /// unlike the shop's MutationUnlock check. It tests MutationUnlock rather than
    /// GameOverMutationUnlock, so this chain replays on every defeat until the shop's
    /// MutationUnlock tutorial has started. Combo is blocked until then, and afterwards needs four
    /// completed runs.
    /// </summary>
    public void ShowDefeatTutorial() {
        bool firstDefeat = !WasTutorialShown(Tutorial.GameOverDefeat);
        bool defeatButNotMutationUnlock = WasTutorialShown(Tutorial.MutationUpgrade) && !WasTutorialShown(Tutorial.MutationUnlock);
        bool completedRunButDidntCompleteCombo = !WasTutorialShown(Tutorial.Combo) && PlayerManager.instance.completedRuns >= Runs_Required_Combo;
        if (firstDefeat) {
            ShowTutorial(Tutorial.GameOverDefeat);
        } else if (defeatButNotMutationUnlock) {
            ShowTutorial(Tutorial.GameOverMutationUnlock);
        } else if (completedRunButDidntCompleteCombo) {
            ShowTutorial(Tutorial.Combo);
        }
    }

    /// <summary>
    /// Only the first victory gets a chain. Later victories show nothing from this class.
    /// </summary>
    public void ShowVictoryTutorial() {
        bool firstVictory = !WasTutorialShown(Tutorial.GameOverVictory);
        if (firstVictory) {
            ShowTutorial(Tutorial.GameOverVictory);
        }
    }

    /// <summary>
    /// With the debug switch on, it returns before marking, so the tutorial stays eligible for
    /// later calls. It does not check whether the tutorial was already shown; callers do that. A
    /// repeated request replays the chain and resends analytics, but does not fire
    /// onTutorialShownEvent again. Marking happens before the first step, so shown-checks made
    /// while the chain is still running already see it as shown.
    /// </summary>
    private void ShowTutorial(Tutorial tutorial) {
        if (EpicDebug.Disable_Tutorial_Notifications) {
            return;
        }
        SetTutorialAsShown(tutorial);
        switch (tutorial) {
            case Tutorial.StartGame: {
                // Only StartGame, MutationUpgrade, MutationUnlock and SerumUse report analytics.
                // The event is sent when the chain begins, not when its last step runs.
                SendTutorialAnalyticsEvent(tutorial);
                StartGame_Part1();
                break;
            }
            case Tutorial.GoToShop: {
                GoToShop_Part1();
                break;
            }
            case Tutorial.PressPlay: {
                PressPlay_Part1();
                break;
            }
            case Tutorial.Difficulty: {
                Difficulty_Part1();
                break;
            }
            case Tutorial.BeastPower: {
                BeastPower_Part1();
                break;
            }
            case Tutorial.MutationSelect: {
                MutationSelect_Part1();
                break;
            }
            case Tutorial.GameOverDefeat: {
                Defeat_Part1();
                break;
            }
            case Tutorial.GameOverVictory: {
                Victory_Part1();
                break;
            }
            case Tutorial.MutationUpgrade: {
                SendTutorialAnalyticsEvent(tutorial);
                MutationUpgrade_Part1();
                break;
            }
            case Tutorial.ExitShop: {
                ExitShop_Part1();
                break;
            }
            case Tutorial.GameOverMutationUnlock: {
                GameOverMutationUnlock_Part1();
                break;
            }
            case Tutorial.MutationUnlock: {
                SendTutorialAnalyticsEvent(tutorial);
                MutationUnlock_Part1();
                break;
            }
            case Tutorial.SerumUse: {
                SendTutorialAnalyticsEvent(tutorial);
                SerumUse_Part1();
                break;
            }
            case Tutorial.Combo: {
                Combo_Part1();
                break;
            }
        }
    }

    /// <summary>
    /// Sends a Unity Analytics custom event with a single parameter holding the enum member's name.
    /// Renaming a Tutorial member changes the value that gets reported.
    /// </summary>
    private void SendTutorialAnalyticsEvent(Tutorial tutorial) {
        var dict = new Dictionary<string, object>();
        dict.Add("Tutorial", tutorial.ToString());
        Analytics.CustomEvent("CompleteTutorial", dict);
    }

    /// <summary>
    /// Stamps today's date before paying out, so this path grants at most one reward per day.
    /// EpicRandom.Range(75, 100) sets the amount, from 75 to 100, both included.
    /// </summary>
    public void ShowDailyReward() {
        PlayerManager.instance.dailyRewardTime = System.DateTime.Today;
        int dailyReward = EpicRandom.Range(75, 100);
        TutorialUIManager.instance.ShowNotification(0.8f, false, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style6, new Layout6Params("Plink found " + dailyReward + " BioBits!", "Return tomorrow for more."), null, TutorialUIManager.TutorialCloseMode.Click);
        // Added after the notification is queued, using the same random value that appears in its
        // text.
        PlayerManager.instance.totalBioBits += dailyReward;
    }
    #endregion

    #region Tutorial Status Tracking
    /// <summary>
    /// TryGetValue leaves shown false for a missing key, so unseen tutorials need no entry.
    /// </summary>
    public bool WasTutorialShown(Tutorial tutorial) {
        bool shown;
        return _wasTutorialShown.TryGetValue(tutorial, out shown) && shown;
    }

    /// <summary>
    /// True as soon as either game-over chain has started, since marking happens in ShowTutorial
    /// before the first step.
    /// </summary>
    public bool HasSeenEndOfGame() {
        return WasTutorialShown(Tutorial.GameOverDefeat) || WasTutorialShown(Tutorial.GameOverVictory);
    }

    /// <summary>
    /// Only a missing or false entry is changed to true and followed by the event. A repeat call
    /// returns early, so subscribers hear about each tutorial once after it is first marked.
    /// Entries loaded as true never raise it.
    /// </summary>
    private void SetTutorialAsShown(Tutorial tutorial) {
        bool wasTutorialShown;
        if (_wasTutorialShown.TryGetValue(tutorial, out wasTutorialShown)) {
            if (wasTutorialShown) {
                return;
            } else {
                _wasTutorialShown[tutorial] = true;
            }
        } else {
            _wasTutorialShown.Add(tutorial, true);
        }
        if (onTutorialShownEvent != null) {
            onTutorialShownEvent();
        }
    }

    /// <summary>
    /// Builds a new dictionary on each call, with enum keys converted to their int values. False
    /// entries copied in from a load are included.
    /// </summary>
    public Dictionary<int, bool> GetTutorialStatus() {
        var tutorialStatus = new Dictionary<int, bool>();

        foreach (Tutorial tutorial in _wasTutorialShown.Keys) {
            tutorialStatus.Add((int)tutorial, _wasTutorialShown[tutorial]);
        }

        return tutorialStatus;
    }

    /// <summary>
    /// Saved pairs overwrite current entries, so saved values win. Entries missing from the save
    /// keep whatever was already set. LoadOk is called only after every pair has been copied.
    /// </summary>
    private void HandleEvent_SaveManager_LoadSaveDataComplete(SaveBlob saveBlob) {
        foreach (var savedStatus in saveBlob.tutorialStatus) {
            _wasTutorialShown[(Tutorial)savedStatus.Key] = savedStatus.Value;
        }
        SaveManager.instance.LoadOk();
    }
    #endregion

    #region Tutorials

    /// <summary>
    /// Each step passes the next method to ShowNotification, so the dialogue runs Part1, Part2,
    /// Part4, Part5 and Part6 in that order.
    /// </summary>
    private void StartGame_Part1() {
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Psst! Can you hear me? Can you <i>understand</i> me?", Layout1.PlinkEmotion.Excited, anchor : new Vector2(0, -0.01f), message : "Tap To Continue"), StartGame_Part2);
    }

    private void StartGame_Part2() {
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Sorry, my Bot-2-Beast translator is a bit rusty.", Layout1.PlinkEmotion.Neutral, anchor : new Vector2(0, -0.01f), message : "Tap To Continue"), StartGame_Part4);
    }

    private void StartGame_Part4() {
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("I'm <color=orange>Plink</color>! I am programmed to keep the Beasts in this lab locked up...", Layout1.PlinkEmotion.Happy, anchor : new Vector2(0f, -0.01f), message : "Tap To Continue"), StartGame_Part5);
    }

    private void StartGame_Part5() {
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("But I hate the cruelty I've seen here, so I'm going to help you escape!", Layout1.PlinkEmotion.Angry, anchor : new Vector2(0f, -0.01f), message : "Tap To Continue"), StartGame_Part6);
    }

    private void StartGame_Part6() {
        // The last step has no continuation. It points at the upper-left battle button and closes
        // on PointerDown.
        TutorialUIManager.instance.ShowNotification(0.7f, false, true, BattleControlsUIManager.instance.btnUpperLeft.gameObject, BattleControlsUIManager.instance.btnUpperLeft, TutorialUIManager.ArrowStyle.Above, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("I've lowered the electronic defense on your cell. You can do the rest!", Layout1.PlinkEmotion.Neutral, anchor : new Vector2(0f, -0.01f)), null, TutorialUIManager.TutorialCloseMode.PointerDown);
    }

    private void GoToShop_Part1() {
        // A single step with no continuation, pointing below itself at the hub's shop button.
        TutorialUIManager.instance.ShowNotification(0.6f, false, true, GameHubUIManager.instance.btnShop.gameObject, GameHubUIManager.instance.btnShop, TutorialUIManager.ArrowStyle.Below, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Hey, I have something to show you!", Layout1.PlinkEmotion.Excited, anchor : new Vector2(0, -0.5f)));
    }

    private void PressPlay_Part1() {
        // The game stays paused until PressPlay_Part2 runs, so the continuation passed below must
        // keep leading there.
        GameManager.instance.PauseGame();
        TutorialUIManager.instance.ShowNotification(0.7f, false, true, BeastSelectUIManager.instance.btnPlay.gameObject, BeastSelectUIManager.instance.btnPlay, TutorialUIManager.ArrowStyle.Above, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Let's try to escape again!", Layout1.PlinkEmotion.Neutral, anchor : new Vector2(0, -0.5f)), PressPlay_Part2);
    }

    private void PressPlay_Part2() {
        GameManager.instance.ResumeGame();
    }

    private void Difficulty_Part1() {
        // Cleared before any UI is read, so the next beast select visit will not request
        // Difficulty again unless other code sets the flag once more.
        shouldShowDifficultyUnlock = false;
        string beastName = BeastSelectUIManager.instance.selectedBeastData.beastName;
        Sprite beastHead = BeastSelectUIManager.instance.selectedAvatar.colorHead;
        Constants.Difficulty newDifficulty = BeastSelectUIManager.instance.selectedBeastData.difficultyUnlocked;
        GameObject arrowTarget = BeastSelectUIManager.instance.btnHard.gameObject;

        // The enum's name is appended, so Hard gives the beast name, a newline, then "Hard
        // Unlocked!".
        string title = beastName + "\n" + newDifficulty + " Unlocked!";
        string message = string.Empty;
        // Any difficulty other than Hard or Insane leaves the message empty and the arrow on
        // btnHard.
        if (newDifficulty == Constants.Difficulty.Hard) {
            message += "+50% Scrap and BioBits!\n";
            message += "New levels!\n";
            message += "New bots!\n";
            message += "Enemy upgrades!\n";
        } else if (newDifficulty == Constants.Difficulty.Insane) {
            message += "Double Scrap and BioBits!\n";
            message += "Randomized bots!\n";
            message += "Harder <i>everything</i>!\n";
            arrowTarget = BeastSelectUIManager.instance.btnInsane.gameObject;
        }
        TutorialUIManager.instance.ShowNotification(0.8f, true, true, arrowTarget, null, TutorialUIManager.ArrowStyle.Above, TutorialUIManager.LayoutStyle.Style5, new Layout5Params(beastHead, title, message), null, TutorialUIManager.TutorialCloseMode.None, false);
    }

    private void BeastPower_Part1() {
        // Paused here and resumed only in BeastPower_Part2. That step is reached through this
        // notification, which closes on PointerDown.
        GameManager.instance.PauseGame();
        TutorialUIManager.instance.ShowNotification(0.5f, false, true, BattleControlsUIManager.instance.btnBeastPower.gameObject, BattleControlsUIManager.instance.btnBeastPower, TutorialUIManager.ArrowStyle.Above, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Don't forget to use your <color=orange>Beast Power</color> when surrounded!", Layout1.PlinkEmotion.Neutral, anchor : new Vector2(0, -0.35f)), BeastPower_Part2, TutorialUIManager.TutorialCloseMode.PointerDown);
    }

    private void BeastPower_Part2() {
        GameManager.instance.ResumeGame();
    }

    private void MutationSelect_Part1() {
        // The chain runs Part1, then Part3 through Part6. Only Part1 targets the mutation options
        // panel. Part6 passes no continuation, which ends the chain.
        TutorialUIManager.instance.ShowNotification(0.6f, true, true, WaveOverUIManager.instance.panelMutateOptions, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Between waves I'll bring <color=orange>Mutations</color> I made while you were fighting!", Layout1.PlinkEmotion.Happy, anchor : new Vector2(0, -0.25f), message : "Tap To Continue"), MutationSelect_Part3, TutorialUIManager.TutorialCloseMode.None, false);
    }

    private void MutationSelect_Part3() {
        TutorialUIManager.instance.ShowNotification(0.6f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("<color=orange>Mutations</color> grant incredible powers to help you escape.", anchor : new Vector2(0, -0.25f)), MutationSelect_Part4);
    }

    private void MutationSelect_Part4() {
        TutorialUIManager.instance.ShowNotification(0.6f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("You get <color=orange>one per wave</color>, so choose carefully!", anchor : new Vector2(0, -0.25f)), MutationSelect_Part5);
    }

    private void MutationSelect_Part5() {
        TutorialUIManager.instance.ShowNotification(0.6f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Also, the Mutations I make will <color=orange>change</color> every time.", anchor : new Vector2(0, -0.25f)), MutationSelect_Part6);
    }

    private void MutationSelect_Part6() {
        TutorialUIManager.instance.ShowNotification(0.6f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Grab a <color=orange>Mutation</color> before more bots show up!", anchor : new Vector2(0, -0.25f)));
    }

    private void Defeat_Part1() {
        // The chain runs Part1 to Part5. Part3 can cut it short, and Part5 ends it at the shop
        // button.
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Oh no! You've been recaptured!", Layout1.PlinkEmotion.Sad, anchor : new Vector2(0f, -0.55f), message : "Tap To Continue"), Defeat_Part2);
    }

    private void Defeat_Part2() {
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("It's okay, we can escape again when the guards aren't looking.", Layout1.PlinkEmotion.Happy, anchor : new Vector2(0f, -0.55f), message : "Tap To Continue"), Defeat_Part3);
    }

    private void Defeat_Part3() {
        // If the victory chain already started, this chain stops after two lines, so the BioBits
        // and shop pointers are not shown again.
        if (WasTutorialShown(Tutorial.GameOverVictory)) return;
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, GameOverUIManager.instance.textBioBits.gameObject, null, TutorialUIManager.ArrowStyle.Above, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("The good news is I've turned <color=orange>Scrap</color> from bots you destroyed into <color=orange>BioBits</color>!", Layout1.PlinkEmotion.Excited, anchor : new Vector2(0f, -0.55f), message : "Tap To Continue"), Defeat_Part4);
    }

    private void Defeat_Part4() {
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Let me show you what you can do with BioBits!", Layout1.PlinkEmotion.Neutral, anchor : new Vector2(0f, -0.55f), message : "Tap To Continue"), Defeat_Part5);
    }

    private void Defeat_Part5() {
        // No layout, just an arrow above the game-over shop button, and no continuation.
        TutorialUIManager.instance.ShowNotification(0.3f, false, true, GameOverUIManager.instance.btnShop.gameObject, GameOverUIManager.instance.btnShop, TutorialUIManager.ArrowStyle.Above, TutorialUIManager.LayoutStyle.None);
    }

    private void Victory_Part1() {
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Hurray!! You made it out!", Layout1.PlinkEmotion.Excited, anchor : new Vector2(0f, -0.5f), message : "Tap To Continue"), Victory_Part2);
    }

    private void Victory_Part2() {
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("I'm sad to see you go, but I'm heading back to help more Beasts escape!", Layout1.PlinkEmotion.Sad, anchor : new Vector2(0f, -0.5f), message : "Tap To Continue"), Victory_Part3);
    }

    private void Victory_Part3() {
        // Mirrors Defeat_Part3: if a defeat chain already started, the victory chain ends after
        // two lines.
        if (WasTutorialShown(Tutorial.GameOverDefeat)) return;
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, GameOverUIManager.instance.textBioBits.gameObject, null, TutorialUIManager.ArrowStyle.Above, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("To help future Beasts, I turned the bots you scrapped into <color=orange>BioBits</color>!", Layout1.PlinkEmotion.Excited, anchor : new Vector2(0f, -0.5f), message : "Tap To Continue"), Victory_Part4);
    }

    private void Victory_Part4() {
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("I'll show the next Beast what to do with BioBits!", Layout1.PlinkEmotion.Excited, anchor : new Vector2(0f, -0.5f), message : "Tap To Continue"), Victory_Part5);
    }

    private void Victory_Part5() {
        TutorialUIManager.instance.ShowNotification(0.3f, false, true, GameOverUIManager.instance.btnShop.gameObject, GameOverUIManager.instance.btnShop, TutorialUIManager.ArrowStyle.Above, TutorialUIManager.LayoutStyle.None);
    }

    private void MutationUpgrade_Part1() {
        // Paused until MutationUpgrade_Part6. Every step in between must keep passing the next
        // step on, or the game stays paused.
        GameManager.instance.PauseGame();
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Welcome to my <color=orange>Mutation</color> lab!", Layout1.PlinkEmotion.Excited, anchor : new Vector2(0f, -0.5f), message : "Tap To Continue"), MutationUpgrade_Part2);
    }

    private void MutationUpgrade_Part2() {
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("This is a list of <color=orange>Starter Mutations</color> I can already make for you.", Layout1.PlinkEmotion.Happy, anchor : new Vector2(0f, -0.5f), message : "Tap To Continue"), MutationUpgrade_Part3);
    }

    private void MutationUpgrade_Part3() {
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("I can use <color=orange>BioBits</color> to improve these Mutations.", Layout1.PlinkEmotion.Happy, anchor : new Vector2(0f, -0.5f), message : "Tap To Continue"), MutationUpgrade_Part4);
    }

    private void MutationUpgrade_Part4() {
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, GameHubUIManager.instance.textCurrency.gameObject, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Here's an extra <color=orange>50 BioBits</color>!", Layout1.PlinkEmotion.Excited, anchor : new Vector2(0f, -0.5f), message : "Tap To Continue"), MutationUpgrade_Part5);
        // Granted when this step runs. The shop path only requests MutationUpgrade while it is
        // unshown, so this grant happens once through that path.
        PlayerManager.instance.totalBioBits += 50;
    }

    private void MutationUpgrade_Part5() {
        // Points at the buy button of the shop list's first mutation item.
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, MainShopUIManager.instance.firstListItemMutation.btnBuyMutation.gameObject, MainShopUIManager.instance.firstListItemMutation.btnBuyMutation, TutorialUIManager.ArrowStyle.Left, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Use your BioBits to upgrade a Mutation!", Layout1.PlinkEmotion.Excited, anchor : new Vector2(0f, -0.5f), message : "Tap To Continue"), MutationUpgrade_Part6);
    }

    private void MutationUpgrade_Part6() {
        GameManager.instance.ResumeGame();
    }

    private void ExitShop_Part1() {
        // A single step with no continuation.
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Look around, but when you're done, tap the <color=orange>BEASTS</color> tab to try another escape!", Layout1.PlinkEmotion.Happy, anchor : new Vector2(0f, -0.5f), message : "Tap To Continue"));
    }

    private void GameOverMutationUnlock_Part1() {
        // Reached from ShowDefeatTutorial, which can replay this three-step chain on several
        // defeats. It ends at the shop button with no continuation.
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Those bots are tough! Don't give up, though!", Layout1.PlinkEmotion.Sad, anchor : new Vector2(0f, -0.55f), message : "Tap To Continue"), GameOverMutationUnlock_Part2);
    }

    private void GameOverMutationUnlock_Part2() {
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("I have another way to help. Let me show you!", Layout1.PlinkEmotion.Excited, anchor : new Vector2(0f, -0.55f), message : "Tap To Continue"), GameOverMutationUnlock_Part3);
    }

    private void GameOverMutationUnlock_Part3() {
        TutorialUIManager.instance.ShowNotification(0.3f, false, true, GameOverUIManager.instance.btnShop.gameObject, GameOverUIManager.instance.btnShop, TutorialUIManager.ArrowStyle.Above, TutorialUIManager.LayoutStyle.None);
    }

    private void MutationUnlock_Part1() {
        // Paused until MutationUnlock_Part7. The click on btnTier0 is simulated before the first
        // line appears.
        GameManager.instance.PauseGame();
        MainShopUIManager.instance.btnTier0.SimulateClick();
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("I can also use BioBits to make <color=orange>NEW Mutations</color>.", anchor : new Vector2(0f, -0.55f)), MutationUnlock_Part2);
    }

    private void MutationUnlock_Part2() {
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Only <color=orange>UNLOCKED</color> Mutations will appear when trying to escape!", anchor : new Vector2(0f, -0.55f)), MutationUnlock_Part3);
    }

    private void MutationUnlock_Part3() {
        // The only step in this chain with the second argument set to false. It points right at
        // btnTier1 and still continues to Part4.
        TutorialUIManager.instance.ShowNotification(0.7f, false, true, MainShopUIManager.instance.btnTier1.gameObject, MainShopUIManager.instance.btnTier1, TutorialUIManager.ArrowStyle.Right, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Let's unlock a new Basic mutation...", Layout1.PlinkEmotion.Neutral, anchor : new Vector2(0f, -0.55f)), MutationUnlock_Part4);
    }

    private void MutationUnlock_Part4() {
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, GameHubUIManager.instance.textCurrency.gameObject, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Here, take my last <color=orange>250 BioBits</color>.", Layout1.PlinkEmotion.Happy, anchor : new Vector2(0f, -0.55f), message : "Tap To Continue"), MutationUnlock_Part5);
        // Granted when this step runs. The shop requests MutationUnlock only while it is unshown,
        // so this path pays it once.
        PlayerManager.instance.totalBioBits += 250;
    }

    private void MutationUnlock_Part5() {
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, MainShopUIManager.instance.firstListItemMutation.btnBuyMutation.gameObject, MainShopUIManager.instance.firstListItemMutation.btnBuyMutation, TutorialUIManager.ArrowStyle.Left, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Use your BioBits to unlock a new Mutation!", Layout1.PlinkEmotion.Happy, anchor : new Vector2(0f, -0.55f), message : "Tap To Continue"), MutationUnlock_Part6);
    }

    private void MutationUnlock_Part6() {
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Unlock and upgrade every Mutation to make escaping easier!", Layout1.PlinkEmotion.Happy, anchor : new Vector2(0f, -0.55f), message : "Tap To Continue"), MutationUnlock_Part7);
    }

    private void MutationUnlock_Part7() {
        GameManager.instance.ResumeGame();
    }

    private void SerumUse_Part1() {
        // The chain runs Part1 to Part9. The steps that target serum buttons use close mode None
        // with a trailing false argument.
        TutorialUIManager.instance.ShowNotification(0.3f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Sometimes Mutations aren't enough for these mean machines.", Layout1.PlinkEmotion.Sad, anchor : new Vector2(0f, -0.01f), message : "Tap To Continue"), SerumUse_Part2);
    }

    private void SerumUse_Part2() {
        TutorialUIManager.instance.ShowNotification(0.3f, true, true, WaveOverUIManager.instance.btnSerumStrength.gameObject, null, TutorialUIManager.ArrowStyle.Left, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("<color=orange>Serums</color> are powerful chemicals with immediate effects.", anchor : new Vector2(0f, -0.01f)), SerumUse_Part3, TutorialUIManager.TutorialCloseMode.None, false);
    }

    private void SerumUse_Part3() {
        TutorialUIManager.instance.ShowNotification(0.3f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Here, I brought some for you to try!", Layout1.PlinkEmotion.Happy, anchor : new Vector2(0f, -0.01f), message : "Tap To Continue"), SerumUse_Part4);
        // Each of the three serum types gets one more in inventory. The panel is refreshed
        // afterwards so the new counts are displayed.
        WaveOverUIManager.instance.btnSerumHealth.serum.inventoryCount++;
        WaveOverUIManager.instance.btnSerumStrength.serum.inventoryCount++;
        WaveOverUIManager.instance.btnSerumReroll.serum.inventoryCount++;
        WaveOverUIManager.instance.UpdateSerumPanel();
    }

    private void SerumUse_Part4() {
        TutorialUIManager.instance.ShowNotification(0.3f, true, true, WaveOverUIManager.instance.btnSerumHealth.gameObject, null, TutorialUIManager.ArrowStyle.Left, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("<color=orange>Health Serums</color> give you Health. Surprising.", anchor : new Vector2(0f, -0.01f)), SerumUse_Part5, TutorialUIManager.TutorialCloseMode.None, false);
    }

    private void SerumUse_Part5() {
        TutorialUIManager.instance.ShowNotification(0.3f, true, true, WaveOverUIManager.instance.btnSerumStrength.gameObject, null, TutorialUIManager.ArrowStyle.Left, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("<color=orange>Strength Serums</color> increase your damage against enemies.", anchor : new Vector2(0f, -0.01f)), SerumUse_Part6, TutorialUIManager.TutorialCloseMode.None, false);
    }

    private void SerumUse_Part6() {
        TutorialUIManager.instance.ShowNotification(0.3f, true, true, WaveOverUIManager.instance.btnSerumReroll.gameObject, null, TutorialUIManager.ArrowStyle.Left, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("<color=orange>Reroll Serums</color> change the Mutations I brought.", anchor : new Vector2(0f, -0.01f)), SerumUse_Part7, TutorialUIManager.TutorialCloseMode.None, false);
    }

    private void SerumUse_Part7() {
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("They probably don't even taste like battery acid!", Layout1.PlinkEmotion.Happy, anchor : new Vector2(0f, -0.01f), message : "Tap To Continue"), SerumUse_Part8);
    }

    private void SerumUse_Part8() {
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("You can get more with <color=orange>BioBits</color> before escape attempts.", anchor : new Vector2(0f, -0.01f)), SerumUse_Part9);
    }

    private void SerumUse_Part9() {
        // The last serum step, with no continuation.
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Don't be afraid to use them when you're having trouble!", Layout1.PlinkEmotion.Happy, anchor : new Vector2(0f, -0.01f), message : "Tap To Continue"));
    }

    private void Combo_Part1() {
        // The chain runs Part1 to Part4. Part2 targets the best-combo label, and Part4 ends
        // without a continuation.
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Here's a tip for getting more BioBits...", Layout1.PlinkEmotion.Sad, anchor : new Vector2(0f, -0.35f), message : "Tap To Continue"), Combo_Part2);
    }

    private void Combo_Part2() {
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, GameOverUIManager.instance.labelBestCombo.gameObject, null, TutorialUIManager.ArrowStyle.Right, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("You can get more Scrap, and thus more BioBits, through <color=orange>Combos</color>.", anchor : new Vector2(0f, -0.35f)), Combo_Part3);
    }

    private void Combo_Part3() {
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Get a higher Combo by destroying bots <color=orange>without getting hit</color> or <color=orange>missing your attacks</color>.", anchor : new Vector2(0f, -0.35f)), Combo_Part4);
    }

    private void Combo_Part4() {
        TutorialUIManager.instance.ShowNotification(0.7f, true, true, null, null, TutorialUIManager.ArrowStyle.None, TutorialUIManager.LayoutStyle.Style1, new Layout1Params("Bigger Combo, more Scrap, more BioBits!", Layout1.PlinkEmotion.Excited, anchor : new Vector2(0f, -0.35f), message : "Tap To Continue"));
    }
    #endregion
}
