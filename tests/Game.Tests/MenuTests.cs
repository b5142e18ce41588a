/*
 * Drives the title, hub, settings, shops and menu tutorials by tapping objects by name. It then
 * checks both what the screen shows and what the save file holds, often after GameRun.Restart, to
 * see that the game loads it back. OpenHub seeds a save from GameRun.PlayedSave so that Play leads
 * to the hub rather than straight into a first run. Tests choose the starting BioBits so that
 * prices come out to exact sums. Each test builds its own GameRun and so gets a save folder of its
 * own.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The jobs outside a run: the title, the hub, settings, the shops and the menu tutorials.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// From the title to the hub's Beasts tab, on a save in which a first game was played.
    /// </summary>
    static GameRun OpenHub(JsonObject save)
    {
        var run = new GameRun(save);
        // Four seconds of frames after Play let the hub come up before the caller's first tap.
        run.Tap("TitleUIManager/btnPlay", 4);
        return run;
    }

    [Fact]
    public void BootLoadsTheSaveThenOpensPlay()
    {
        var run = new GameRun();
        // Even with nothing seeded, booting leaves a save file that holds gameVersion 22.
        Assert.Equal(22, (int)run.Save["gameVersion"]);

        // The Player is started again without running frames, so Play is checked while the title
        // is still loading. It becomes tappable only after six seconds of frames.
        Player.Start(typeof(SceneBuilder).Assembly, run.saveFolder);
        Assert.False(GameRun.IsTappable("TitleUIManager/btnPlay"));
        run.Key(KeyCode.Space, 6);
        Assert.True(GameRun.IsTappable("TitleUIManager/btnPlay"));
        // No beast is active while the title is shown.
        Assert.Null(GameManager.instance.activeBeastClass);
        Assert.Empty(Player.exceptions);
    }

    [Fact]
    public void PlayOpensTheHubOnBeastsOnceAGameWasPlayed()
    {
        OpenHub(GameRun.PlayedSave(1000));

        Assert.False(GameRun.IsActive("TitleUIManager"));
        Assert.True(GameRun.IsActive("GameHubUIManager"));
        Assert.Equal("Bio Hazard", GameRun.Text("beastSelect_HIGH/textBeastName"));
        Assert.True(GameRun.IsTappable("beastSelect_HIGH/btnPlay"));
        Assert.Empty(Player.exceptions);
    }

    [Fact]
    public void HubTabsSwitchScreensAndTheCounterShowsTheBioBits()
    {
        GameRun run = OpenHub(GameRun.PlayedSave(12345));
        // The counter shows 12345 with a thousands separator.
        Assert.Equal("12,345", GameRun.Text("GameHubUIManager/textCurrency"));

        // Each tab tap must show its own screen and hide the one before, and the three taps visit
        // every tab in turn.
        run.Tap("GameHubUIManager/btnShop");
        Assert.True(GameRun.IsActive("MainShopUIManager"));
        Assert.False(GameRun.IsActive("beastSelect_HIGH"));

        run.Tap("GameHubUIManager/btnSettings");
        Assert.True(GameRun.IsActive("SettingsUIManager"));
        Assert.False(GameRun.IsActive("MainShopUIManager"));

        run.Tap("GameHubUIManager/btnBeasts");
        Assert.True(GameRun.IsActive("beastSelect_HIGH"));
        Assert.False(GameRun.IsActive("SettingsUIManager"));
    }

    [Fact]
    public void SettingsShowTheVersionSystemInfoAndLinks()
    {
        GameRun run = OpenHub(GameRun.PlayedSave(0));
        run.Tap("GameHubUIManager/btnSettings");
        Assert.Equal("Version 1.0.22", GameRun.Text("SettingsUIManager/textVersion"));
        // Settings opened from the hub, outside a run, hide the give-up button.
        Assert.False(GameRun.IsActive("SettingsUIManager/btnGiveUp"));

        // System info opens a tutorial layout, which is closed with btnLayout before the next
        // taps.
        run.Tap("SettingsUIManager/btnSystemInfo");
        Assert.StartsWith("Game Version: 1.0.22", GameRun.Text("Layout3/textDetails"));
        run.Tap("TutorialUIManager/btnLayout");

        run.Tap("SettingsUIManager/btnHelpFAQ");
        run.Tap("SettingsUIManager/btnContactSupport");
        run.Tap("SettingsUIManager/btnOtherGames");
        // Each link button is checked through the OpenURL line it leaves in Player.log. The mail
        // link is matched by prefix because a subject follows it.
        Assert.Contains("OpenURL: http://help.game-studio.example/help/", Player.log);
        Assert.Contains(Player.log, line => line.StartsWith("OpenURL: mailto:support@game-studio.example?subject="));
        Assert.Contains("OpenURL: http://www.game-studio.example", Player.log);
        Assert.Empty(Player.exceptions);
    }

    [Fact]
    public void SoundAndMusicTogglesAreSavedAndRestored()
    {
        GameRun run = OpenHub(GameRun.PlayedSave(0));
        run.Tap("GameHubUIManager/btnSettings");
        // Sound is toggled once and music twice, so the save must hold sound off and music back
        // on.
        run.Tap("SettingsUIManager/toggleSound");
        run.Tap("SettingsUIManager/toggleMusic");
        run.Tap("SettingsUIManager/toggleMusic");
        Assert.False((bool)run.Save["isSoundEnabled"]);
        Assert.True((bool)run.Save["isMusicEnabled"]);

        // After a restart, AudioManager and the sound toggle must take their values from the save.
        run.Restart();
        Assert.False(AudioManager.instance.isSoundEnabled);
        Assert.True(AudioManager.instance.isMusicEnabled);
        Assert.False(SettingsUIManager.instance.toggleSound.isOn);
    }

    [Fact]
    public void EscapeOnTheTitleAsksThenQuits()
    {
        var run = new GameRun();
        // Escape on the title opens an exit confirmation. No keeps the game running, and a second
        // Escape followed by Yes quits.
        run.Key(KeyCode.Escape);
        Assert.StartsWith("Exit", GameRun.Text("ConfirmUIManager/textConfirmTitle"));

        run.Tap("ConfirmUIManager/btnConfirmNo");
        Assert.False(Player.hasQuit);
        run.Key(KeyCode.Escape);
        run.Tap("ConfirmUIManager/btnConfirmYes");
        Assert.True(Player.hasQuit);
    }

    [Fact]
    public void DeleteSaveRemovesTheFileAndQuits()
    {
        GameRun run = OpenHub(GameRun.PlayedSave(5000));
        run.Tap("GameHubUIManager/btnSettings");
        // A single tap deletes the file and quits, with no confirmation tap in between.
        run.Tap("SettingsUIManager/btnDeleteSave");
        Assert.False(run.SaveExists);
        Assert.True(Player.hasQuit);

        // Restarting writes a fresh save holding only gameVersion, and the BioBits go back to 0.
        run.Restart();
        Assert.Equal(new[] { "gameVersion" }, run.Save.Select(tag => tag.Key));
        Assert.Equal(0, PlayerManager.instance.totalBioBits);
    }

    [Fact]
    public void UnlockingABeastPaysItsPriceAndIsSaved()
    {
        // 600 BioBits against an unlock price of 500 must leave exactly 100.
        GameRun run = OpenHub(GameRun.PlayedSave(600));
        run.Tap("panelAvatarList_HIGH/AvatarSalamancer(Clone)");
        // Play cannot be tapped while the selected beast is locked.
        Assert.False(GameRun.IsTappable("beastSelect_HIGH/btnPlay"));
        Assert.Equal("500", GameRun.Text("panelLocked/textUnlockPrice"));

        run.Tap("panelLocked/btnUnlock");
        run.Tap("ConfirmUIManager/btnConfirmYes");
        Assert.Equal(100, (int)run.Save["BioBits"]);
        // Unlocks are keyed in the save by the beast type's integer value as a string, like the
        // tutorial flags.
        Assert.True((bool)run.Save["beastUnlocks"][((int)BeastManager.BeastType.Salamancer).ToString()]);
        Assert.False(GameRun.IsActive("panelLocked"));
        Assert.True(GameRun.IsTappable("beastSelect_HIGH/btnPlay"));
        Assert.Empty(Player.exceptions);
    }

    [Fact]
    public void TooFewBioBitsLeadToTheCurrencyShop()
    {
        GameRun run = OpenHub(GameRun.PlayedSave(600));
        // The 2,000 price is more than the 600 held, so it is shown in red markup.
        run.Tap("panelAvatarList_HIGH/AvatarYeti(Clone)");
        run.Tap("panelLocked/btnUnlock");
        Assert.Equal("<color=red>2,000</color>", GameRun.Text("ConfirmUIManager/textConfirmPrice"));

        // Confirming leads to a "Not Enough BioBits!" dialog whose Yes opens the currency shop;
        // nothing is paid and the beast stays locked.
        run.Tap("ConfirmUIManager/btnConfirmYes");
        Assert.Equal("Not Enough BioBits!", GameRun.Text("ConfirmUIManager/textConfirmTitle"));
        run.Tap("ConfirmUIManager/btnConfirmYes");
        Assert.True(GameRun.IsActive("CurrencyShopUIManager"));
        Assert.Equal(600, PlayerManager.instance.totalBioBits);
        Assert.False(BeastDataManager.instance.GetBeastDataByType(BeastManager.BeastType.BabyYeti).isUnlocked);
    }

    [Fact]
    public void BuyingASerumPaysItsPriceAndIsSaved()
    {
        GameRun run = OpenHub(GameRun.PlayedSave(1000));
        // The price is read from the serum itself, so the expected balance follows any change to
        // it.
        Serum heal = SerumManager.instance.GetSerumById(Serum.SerumId.Heal);
        run.Tap("beastSelect_HIGH/btnSerumHealth");
        run.Tap("ConfirmUIManager/btnConfirmYes");

        Assert.Equal(1000 - heal.price, (int)run.Save["BioBits"]);
        // Serum counts are keyed by serum id as a string, and the count also shows beside the
        // button.
        Assert.Equal(1, (int)run.Save["serumInventory"][((int)Serum.SerumId.Heal).ToString()]);
        Assert.Equal("1", GameRun.Text("beastSelect_HIGH/textSerumHealth"));
    }

    [Fact]
    public void TheMainShopLevelsMutationsWithinTheOpenTiers()
    {
        GameRun run = OpenHub(GameRun.PlayedSave(1000));
        run.Tap("GameHubUIManager/btnShop");
        Mutation first = GameObject.Find("ListItemMutation0").GetComponent<ListItemMutation>().mutation;
        // The first item's level and price are captured before buying, so the checks work whatever
        // the first mutation is.
        int level = first.currentLevel, price = first.priceForNextLevel;

        run.Tap("ListItemMutation0/btnBuyMutation");
        run.Tap("ConfirmUIManager/btnConfirmYes");
        Assert.Equal(level + 1, (int)run.Save["mutationLevels"][((int)first.mutId).ToString()]);
        Assert.Equal(1000 - price, (int)run.Save["BioBits"]);

        // Tier 2 shows its locked panel. Player.Tap on a buy button there must return false and
        // open no confirmation.
        run.Tap("MainShopUIManager/btnTier2");
        Assert.Equal("Unlock 3 more Mutations!", GameRun.Text("panelLocked/textLockedDetails"));
        Assert.False(Player.Tap(GameObject.Find("panelListItemMutations").GetComponentInChildren<ListItemMutation>().btnBuyMutation.gameObject));
        Assert.False(GameRun.IsActive("ConfirmUIManager"));
        // Back on tier 1 the locked panel is gone, and the first list item's mutation must not be
        // owned.
        run.Tap("MainShopUIManager/btnTier1");
        Assert.False(GameRun.IsActive("MainShopUIManager/panelLocked"));
        Mutation locked = GameObject.Find("panelListItemMutations").GetComponentInChildren<ListItemMutation>().mutation;
        Assert.False(locked.hasMutation);
    }

    [Fact]
    public void TheStoreDeclinesUntilATestMakesItPay()
    {
        GameRun run = OpenHub(GameRun.PlayedSave(100));
        // The store declines by default, so the purchase fails and the balance stays at 100.
        run.Tap("GameHubUIManager/btnBuyCurrency");
        run.Tap("CurrencyShopUIManager/btnPack3k");
        Assert.Equal("Purchase Failed!", GameRun.Text("Layout4/textTitle"));
        Assert.Equal(100, PlayerManager.instance.totalBioBits);
        run.Tap("TutorialUIManager/btnLayout");

        // Once the store pays, the 3k pack brings 100 to 3100. The 2X pack sets biobitsMultiplier
        // and then cannot be tapped again.
        UnityPurchasing.MakeStorePay();
        run.Tap("CurrencyShopUIManager/btnPack3k");
        Assert.Equal(3100, (int)run.Save["BioBits"]);
        run.Tap("TutorialUIManager/btnLayout");
        run.Tap("CurrencyShopUIManager/btnPack2X");
        Assert.True((bool)run.Save["biobitsMultiplier"]);
        Assert.False(GameRun.IsTappable("CurrencyShopUIManager/btnPack2X"));
    }

    [Fact]
    public void AdsPayFiftyBioBitsThreeTimesADay()
    {
        GameRun run = OpenHub(GameRun.PlayedSave(0));
        run.Tap("GameHubUIManager/btnBuyCurrency");
        // Three ads add 50 each, giving 150 and an adsWatched count of 3; a fourth is refused.
        for (int ad = 0; ad < 3; ad++)
        {
            run.Tap("CurrencyShopUIManager/btnWatchAd");
            Assert.Equal("50 BioBits Added!", GameRun.Text("Layout7/textTitle"));
            run.Tap("TutorialUIManager/btnLayout");
        }
        run.Tap("CurrencyShopUIManager/btnWatchAd");
        Assert.Equal("No More Ads!", GameRun.Text("Layout4/textTitle"));
        Assert.Equal(150, (int)run.Save["BioBits"]);
        Assert.Equal(3, (int)run.Save["adsWatched"]);
    }

    [Fact]
    public void TheDailyRewardComesADayAfterTheLast()
    {
        JsonObject save = GameRun.PlayedSave(0);
        // Dating the last reward to yesterday makes the hub grant one. Added to 0 BioBits, it
        // lands between 75 and 100, and the stored date becomes today.
        save["dailyReward"] = DateTime.Today.AddDays(-1).ToString("O");
        GameRun run = OpenHub(save);

        Assert.StartsWith("Plink found", GameRun.Text("Layout6/textTitle"));
        int reward = (int)run.Save["BioBits"];
        Assert.InRange(reward, 75, 100);
        Assert.Equal(DateTime.Today, DateTime.Parse((string)run.Save["dailyReward"]));

        // Leaving for the shop and coming back must not show the reward again or add to it.
        run.Tap("Layout6/btnClose");
        run.Tap("GameHubUIManager/btnShop");
        run.Tap("GameHubUIManager/btnBeasts");
        Assert.False(GameRun.IsActive("TutorialUIManager"));
        Assert.Equal(reward, PlayerManager.instance.totalBioBits);
    }

    [Fact]
    public void MenuTutorialsShowAndCloseOnATap()
    {
        JsonObject save = GameRun.PlayedSave(0);
        JsonObject seen = save["tutorialStatus"].AsObject();
        // Only these five flags are cleared, so the hub's menu tutorial shows while every other
        // tutorial stays seen.
        foreach (TutorialManager.Tutorial tutorial in new[] { TutorialManager.Tutorial.GoToShop, TutorialManager.Tutorial.MutationUpgrade, TutorialManager.Tutorial.MutationUnlock, TutorialManager.Tutorial.ExitShop, TutorialManager.Tutorial.PressPlay })
        {
            seen.Remove(((int)tutorial).ToString());
        }
        GameRun run = OpenHub(save);
        Assert.Equal("Hey, I have something to show you!", GameRun.Text("Layout1/textDetails"));

        // The focused shop button opens the shop, and btnLayout moves the dialogue to a new text
        // and marks MutationUpgrade as seen in the save.
        run.Tap("loaderFocusObject/btnShop", 3);
        Assert.True(GameRun.IsActive("MainShopUIManager"));
        string part = GameRun.Text("Layout1/textDetails");
        run.Tap("TutorialUIManager/btnLayout", 3);
        Assert.NotEqual(part, GameRun.Text("Layout1/textDetails"));
        Assert.True((bool)run.Save["tutorialStatus"][((int)TutorialManager.Tutorial.MutationUpgrade).ToString()]);
        Assert.Empty(Player.exceptions);
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        // 5000 BioBits cover the unlock, a reroll serum and a mutation level. The balance and
        // level are captured before the restart and compared after it.
        GameRun run = OpenHub(GameRun.PlayedSave(5000));
        run.Tap("panelAvatarList_HIGH/AvatarSalamancer(Clone)");
        run.Tap("panelLocked/btnUnlock");
        run.Tap("ConfirmUIManager/btnConfirmYes");
        run.Tap("beastSelect_HIGH/btnSerumReroll");
        run.Tap("ConfirmUIManager/btnConfirmYes");
        run.Tap("GameHubUIManager/btnShop");
        Mutation first = GameObject.Find("ListItemMutation0").GetComponent<ListItemMutation>().mutation;
        run.Tap("ListItemMutation0/btnBuyMutation");
        run.Tap("ConfirmUIManager/btnConfirmYes");
        int bioBits = PlayerManager.instance.totalBioBits, level = first.currentLevel;

        run.Restart();
        Assert.Equal(bioBits, PlayerManager.instance.totalBioBits);
        Assert.True(BeastDataManager.instance.GetBeastDataByType(BeastManager.BeastType.Salamancer).isUnlocked);
        Assert.Equal(1, SerumManager.instance.GetSerumById(Serum.SerumId.Reroll).inventoryCount);
        Assert.Equal(level, MutationManager.instance.GetMutationById(first.mutId).currentLevel);
        // The seeded save marks every tutorial seen, and after the restart TutorialManager must
        // report HasSeenEndOfGame.
        Assert.True(TutorialManager.instance.HasSeenEndOfGame());
    }
}
