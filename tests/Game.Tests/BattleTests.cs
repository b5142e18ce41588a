/*
 * End-to-end xUnit tests that drive whole game runs through GameRun and Player. They tap UI
 * objects by their paths, press keys and let simulated time pass, then check game singletons such
 * as GameManager, WaveManager and the beast, and the saved JSON. Most tests begin with
 * GameRun.StartFirstRun, or with StartPlayedRun on a PlayedSave edited first, and most then call
 * BreakOut before anything else. Several subscribe lambdas to static events such as
 * Beast.onComboChange or Enemy.onDeath to capture values as they happen. Nearly every test ends by
 * asserting that Player.exceptions is empty, so an exception Player recorded during the run fails
 * the test even when every other check passes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of a run: its start, the breakout tutorial, the waves, mutations, serums, the boss,
/// death and pause.
/// </summary>
public class BattleTests
{
    [Fact]
    public void AFirstPlayGoesStraightIntoARun()
    {
        var run = new GameRun();
        // With the default save, one tap on Play is expected to leave the title and reach wave 0's
        // loading overlay, named Containment, with a BeastHazard on Normal difficulty.
        run.Tap("TitleUIManager/btnPlay", 6);

        Assert.IsType<BeastHazard>(GameRun.beast);
        Assert.Equal(Constants.Difficulty.Normal, GameManager.instance.currentDifficulty);
        Assert.Equal(0, WaveManager.instance.currentWave);
        Assert.False(GameRun.IsActive("TitleUIManager"));
        Assert.Equal("Containment", GameRun.Text("LoadingOverlayUIManager/textWaveName"));

        // Health 5 and the upper-left attack button are checked only after tapping through the
        // overlay, so they must hold once the wave has begun.
        run.Tap("LoadingOverlayUIManager/btnTapToContinue", 3);
        Assert.Equal(5, GameRun.beast.health);
        Assert.True(GameRun.IsActive("BattleControlsUIManager/btnUpperLeft"));
        Assert.Empty(Player.exceptions);
    }

    [Fact]
    public void TheChosenBeastAndDifficultyStartTheRun()
    {
        JsonObject save = GameRun.PlayedSave(0);
        string salamancer = ((int)BeastManager.BeastType.Salamancer).ToString();
        // The save is edited before GameRun reads it: the Salamancer is unlocked and Normal is
        // recorded as its completed difficulty.
        save["beastUnlocks"] = new JsonObject { [salamancer] = true };
        save["difficultyCompletion"] = new JsonObject { [salamancer] = (int)Constants.Difficulty.Normal };
        var run = new GameRun(save);
        run.Tap("TitleUIManager/btnPlay", 4);

        run.Tap("panelAvatarList_HIGH/AvatarSalamancer(Clone)");
        // With Normal completed, Insane must stay untappable while Hard can be chosen.
        Assert.False(GameRun.IsTappable("beastSelect_HIGH/btnInsane"));
        run.Tap("beastSelect_HIGH/btnHard");
        run.Tap("beastSelect_HIGH/btnPlay", 6);

        Assert.IsType<BeastSalamancer>(GameRun.beast);
        Assert.Equal(Constants.Difficulty.Hard, GameManager.instance.currentDifficulty);
        Assert.False(GameRun.IsActive("GameHubUIManager"));
        run.Tap("LoadingOverlayUIManager/btnTapToContinue", 3);
        Assert.True(WaveManager.instance.isTutorialWave);
        Assert.Empty(Player.exceptions);
    }

    [Fact]
    public void TheBreakoutCellFallsInOrderAndThePowerFreesTheAttacks()
    {
        GameRun run = GameRun.StartFirstRun();
        // The breakout begins with a pointer down on the upper-left button inside
        // loaderFocusObject, not on the battle controls' own button; half a second later one enemy
        // counts as dead.
        Assert.True(Player.PointerDown(GameObject.Find("loaderFocusObject/btnUpperLeft")));
        Player.Run(0.5f);
        Assert.Equal(1, WaveManager.instance.currentDeadEnemies);

        // V out of turn kills nothing, so the count stays at 1; only the sequence J, V, N that
        // follows raises it to 4, one kill per key.
        run.Key(KeyCode.V, 0.5f);
        Assert.Equal(1, WaveManager.instance.currentDeadEnemies);
        foreach (KeyCode key in new[] { KeyCode.J, KeyCode.V, KeyCode.N })
        {
            run.Key(key, 0.5f);
        }
        Assert.Equal(4, WaveManager.instance.currentDeadEnemies);
        // The lower-left attack is still locked after those four kills; only after F and then
        // Space do both lower-left and upper-right become tappable.
        Assert.False(GameRun.IsTappable("BattleControlsUIManager/btnLowerLeft"));

        run.Key(KeyCode.F, 1);
        run.Key(KeyCode.Space, 2);
        Assert.True(GameRun.IsTappable("BattleControlsUIManager/btnLowerLeft"));
        Assert.True(GameRun.IsTappable("BattleControlsUIManager/btnUpperRight"));

        // Fighting on until wave 1 must leave 9 kills in all for the run.
        run.FightUntil(() => WaveManager.instance.currentWave == 1, 20);
        Assert.Equal(9, GameRun.beast.enemiesKilledThisRun);
        Assert.Empty(Player.exceptions);
    }

    [Fact]
    public void AttacksKillForScoreAndComboThePowerFiresAndEnemiesHurtTheBeast()
    {
        GameRun run = GameRun.StartFirstRun();
        run.BreakOut();
        int bestCombo = 0;
        // The handler keeps the highest combo seen while fighting; two or more means at least two
        // kills were chained.
        Beast.onComboChange += combo => bestCombo = System.Math.Max(bestCombo, combo);
        int kills = GameRun.beast.enemiesKilledThisRun, score = GameRun.beast.score;

        run.FightUntil(() => GameRun.beast.enemiesKilledThisRun >= kills + 5, 40);
        Assert.True(GameRun.beast.score > score);
        Assert.True(bestCombo >= 2);

        // The power button becomes tappable only after some fighting; Space fires it, spawning a
        // GizmoShockwave and making the button untappable again.
        run.FightUntil(() => GameRun.IsTappable("BattleControlsUIManager/btnBeastPower"), 30);
        run.Key(KeyCode.Space, 0.2f);
        Assert.True(GameRun.IsActive("GizmoShockwave(Clone)"));
        Assert.False(GameRun.IsTappable("BattleControlsUIManager/btnBeastPower"));

        int health = GameRun.beast.health;
        GameRun.WaitFor(() => GameRun.beast.health < health, 30);
        // The number of full HealthHeart objects under HealthBarUIManager must equal the beast's
        // health after the hit.
        Assert.Equal(GameRun.beast.health, GameObject.Find("HealthBarUIManager").GetComponentsInChildren<HealthHeart>().Count(heart => heart.isFull));
        Assert.Empty(Player.exceptions);
    }

    [Fact]
    public void FiveKillsInAFlashAreAMultikillWithItsBonus()
    {
        GameRun run = GameRun.StartFirstRun();
        run.BreakOut();
        int multikill = 0, bonus = 0;
        Beast.onMultikillEnd += (kills, points) => { multikill = kills; bonus = points; };
        // Five Guards are spawned directly through WaveManager and then killed in one frame by
        // 1000 damage each, so they count as one burst.
        Enemy[] enemies = Enumerable.Range(0, 5).Select(i => WaveManager.instance.SpawnEnemy(EnemyManager.EnemyType.Guard).GetComponent<Enemy>()).ToArray();
        int score = GameRun.beast.score;

        foreach (Enemy enemy in enemies)
        {
            enemy.TakeDamage(1000, 0, 0, false, false, false, false, false, null, null);
        }
        // After a second the multikill has ended: 5 kills give 5 * 250 = 1250 bonus points, and
        // the score must rise by at least that.
        Player.Run(1);
        Assert.Equal(5, multikill);
        Assert.Equal(5 * 250, bonus);
        Assert.True(GameRun.beast.score >= score + bonus);

        // A single kill a second later must leave multikill at 5, so it is not reported as a
        // multikill of one.
        WaveManager.instance.SpawnEnemy(EnemyManager.EnemyType.Guard).GetComponent<Enemy>().TakeDamage(1000, 0, 0, false, false, false, false, false, null, null);
        Player.Run(1);
        Assert.Equal(5, multikill);
    }

    [Fact]
    public void AWaveEndsTheNextLoadsAndTheChosenMutationActsInIt()
    {
        GameRun run = GameRun.StartFirstRun();
        run.BreakOut();
        // The wave-over screen comes first; once the loading overlay's continue button shows, the
        // wave index reads 2 and the shown name matches the current area.
        run.FightUntil(() => GameRun.IsActive("WaveOverUIManager"), 120);
        GameRun.WaitFor(() => GameRun.IsActive("LoadingOverlayUIManager/btnTapToContinue"), 30);
        Assert.Equal(2, WaveManager.instance.currentWave);
        Assert.Equal(WaveManager.instance.currentArea.name, GameRun.Text("LoadingOverlayUIManager/textWaveName"));
        run.OpenNextWave();
        // tutorialStatus is keyed by the tutorial's integer value as a string, so MutationSelect
        // is looked up that way and must be true.
        Assert.True((bool)run.Save["tutorialStatus"][((int)TutorialManager.Tutorial.MutationSelect).ToString()]);

        // The offered mutation is read before the tap so that the shown name and the active
        // mutations can be compared with it afterwards.
        Mutation offered = WaveOverUIManager.instance.btnMutateOption1.GetMutationParam();
        run.Tap("WaveOverUIManager/btnMutateOption1");
        Assert.Equal(offered.name, GameRun.Text("WaveOverUIManager/textMutationName"));
        run.Tap("WaveOverUIManager/btnMutate", 4);

        Assert.False(GameRun.IsActive("WaveOverUIManager"));
        Assert.True(offered.isActive);
        Assert.Contains(offered, GameRun.beast.activeMutations);
        int kills = GameRun.beast.enemiesKilledThisRun;
        run.FightUntil(() => GameRun.beast.enemiesKilledThisRun > kills, 30);
        Assert.Empty(Player.exceptions);
    }

    [Fact]
    public void EnemiesOnHardScaleUpgradesOnceHealthBotsWalkHomeAndTheDeadTakeNoMoreTicks()
    {
        JsonObject save = GameRun.PlayedSave(0);
        // Normal completed with BioHazard is what lets StartPlayedRun pick btnHard here.
        save["difficultyCompletion"] = new JsonObject { [((int)BeastManager.BeastType.BioHazard).ToString()] = (int)Constants.Difficulty.Normal };
        GameRun.StartPlayedRun(save, "btnHard");
        Assert.Equal(Constants.Difficulty.Hard, GameManager.instance.currentDifficulty);

        Enemy guard = WaveManager.instance.SpawnEnemy(EnemyManager.EnemyType.Guard).GetComponent<Enemy>();
        float maxHealth = guard.maxHealth;
        // ExtraHp must double maxHealth; the last argument lets the values differ past 3 decimal
        // places.
        guard.AddUpgrade(EnemyUpgrade.allUpgrades.Find(upgrade => upgrade.statusEffect == Enemy.StatusEffect.ExtraHp));
        Assert.Equal(maxHealth * 2, guard.maxHealth, 3);

        int hits = 0;
        // With a death state and 100 poison applied, a lethal 10000 hit must be the only damage
        // the guard takes, so poison ticks stop once it is dead.
        Enemy.onTakeDamage += damage => { if (damage.enemy == guard) hits++; };
        guard.hasDeathState = true;
        guard.ApplyPoison(100, 1);
        guard.TakeDamage(10000, 0, 0, false, false, false, false, false, null, null);
        Player.Run(1);
        Assert.Equal(1, hits);

        Enemy bot = WaveManager.instance.SpawnEnemy(EnemyManager.EnemyType.Health).GetComponent<Enemy>();
        // A Health bot's home is its spawner's local position plus its lane offset; its position
        // when onDeath fires must equal that home.
        Vector2 home = (Vector2)MapManager.instance.GetSpawnLocalPosition(bot.spawner) + bot.laneOffset;
        Vector2 leftAt = Vector2.zero;
        Enemy.onDeath += death => { if (death.enemy == bot) leftAt = bot.transform.localPosition; };
        GameRun.WaitFor(() => !bot.gameObject.activeSelf, 10);
        Assert.Equal(home, leftAt);

        bot = WaveManager.instance.SpawnEnemy(EnemyManager.EnemyType.Health).GetComponent<Enemy>();
        // CleanUp(false) runs with a fresh Health bot out; a tenth of a second later the dead
        // guard must compare equal to null while the new bot stays active.
        EnemyManager.instance.CleanUp(false);
        Player.Run(0.1f);
        Assert.True(guard == null);
        Assert.True(bot != null && bot.gameObject.activeSelf);
        Assert.Empty(Player.exceptions);
    }

    [Fact]
    public void SerumsBetweenWavesHealStrengthenAndReroll()
    {
        JsonObject save = GameRun.PlayedSave(0);
        // One of each serum; key "0" is the one the health serum spends, as checked below.
        save["serumInventory"] = new JsonObject { ["0"] = 1, ["1"] = 1, ["2"] = 1 };
        GameRun run = GameRun.StartPlayedRun(save);
        run.BreakOut();
        // Waiting until the beast is hurt makes the health serum's effect measurable.
        GameRun.WaitFor(() => GameRun.beast.health < GameRun.beast.maxHealth, 60);
        run.FightUntil(() => GameRun.IsActive("WaveOverUIManager"), 120);
        run.OpenNextWave();

        int health = GameRun.beast.health;
        run.Tap("WaveOverUIManager/btnSerumHealth");
        // The health serum adds 2, capped at maxHealth: with maxHealth 5, health 2 becomes 4 and
        // health 4 becomes 5.
        Assert.Equal(System.Math.Min(health + 2, GameRun.beast.maxHealth), GameRun.beast.health);
        Assert.Equal(0, (int)run.Save["serumInventory"]["0"]);
        Assert.False(GameRun.IsTappable("WaveOverUIManager/btnSerumHealth"));

        run.Tap("WaveOverUIManager/btnSerumStrength");
        Assert.True(GameRun.beast.isSerumStrengthActive);

        Mutation[] offered = { WaveOverUIManager.instance.btnMutateOption1.GetMutationParam(), WaveOverUIManager.instance.btnMutateOption2.GetMutationParam(), WaveOverUIManager.instance.btnMutateOption3.GetMutationParam() };
        run.Tap("WaveOverUIManager/btnSerumReroll");
        // Reroll must replace the first option with a mutation that none of the three old buttons
        // offered.
        Assert.DoesNotContain(WaveOverUIManager.instance.btnMutateOption1.GetMutationParam(), offered);

        // A second tap on the spent strength serum must bring up a popup within half a second
        // instead.
        run.Tap("WaveOverUIManager/btnSerumStrength", 0.5f);
        Assert.Contains("You have no Strength Serum left.", GameRun.Texts("PopupUIManager"));
        Assert.Empty(Player.exceptions);
    }

    [Fact]
    public void DeathEndsTheRunWithItsScoreAndBioBitsThenTheHintLeadsToTheShop()
    {
        GameRun run = GameRun.StartFirstRun();
        run.BreakOut();
        int score = GameRun.beast.score;
        // Without fighting the beast dies within 180 seconds, and a tutorial follows the game-over
        // screen.
        GameRun.WaitFor(() => GameRun.IsActive("GameOverUIManager"), 180);
        GameRun.WaitFor(() => GameRun.IsActive("TutorialUIManager"), 10);

        // With no earlier high score the label reads NEW SCRAP RECORD!; BioBits are the score
        // divided by 100 with integer division, so 1234 points give 12.
        Assert.Equal("NEW SCRAP RECORD!", GameRun.Text("GameOverUIManager/labelScore"));
        Assert.Equal("<sprite=1>" + score.ToString("N0"), GameRun.Text("GameOverUIManager/textScore"));
        Assert.Equal("<sprite=2>" + (score / 100).ToString("N0"), GameRun.Text("GameOverUIManager/textBioBits"));
        Assert.Equal(score / 100, (int)run.Save["BioBits"]);
        Assert.Equal(score, (int)run.Save["beastHighScores"][((int)BeastManager.BeastType.BioHazard).ToString()]);
        Assert.Equal(1, (int)run.Save["completedRuns"]);

        // Each round waits for btnLayout to become tappable and taps it, stepping through the
        // tutorial until the shop button shows inside loaderFocusObject.
        while (!GameRun.IsActive("TutorialUIManager/loaderFocusObject/btnShop"))
        {
            GameRun.WaitFor(() => GameRun.IsTappable("TutorialUIManager/btnLayout"), 10);
            run.Tap("TutorialUIManager/btnLayout", 3);
        }
        // While the tutorial focuses the shop button, the game over's Continue must refuse a tap.
        Assert.False(Player.Tap(GameObject.Find("GameOverUIManager/btnContinue")));
        run.Tap("TutorialUIManager/loaderFocusObject/btnShop", 6);
        Assert.True(GameRun.IsActive("MainShopUIManager"));
        // Once the shop is open, btnShop's parent must be GameOverUIManager again, and no beast
        // class may stay active.
        Assert.Same(GameOverUIManager.instance.transform, GameOverUIManager.instance.btnShop.transform.parent);
        Assert.Null(GameManager.instance.activeBeastClass);
        Assert.Empty(Player.exceptions);
    }

    [Fact]
    public void PauseStopsTheRunContinueCountsDownAndGiveUpEndsIt()
    {
        GameRun run = GameRun.StartFirstRun();
        run.BreakOut();
        GameRun.WaitFor(() => GameRun.Targets().Length > 0, 10);
        run.Tap("OptionsUIManager/btnSettings");
        // Opening settings sets timeScale to 0; a target's local position unchanged after two
        // seconds shows that nothing moves while paused.
        Assert.Equal(0, Time.timeScale);
        Assert.True(GameRun.IsActive("SettingsUIManager/btnGiveUp"));
        Assert.False(GameRun.IsActive("SettingsUIManager/btnHelpFAQ"));
        Vector3 position = GameRun.Targets()[0].transform.localPosition;
        Player.Run(2);
        Assert.Equal(position, GameRun.Targets()[0].transform.localPosition);

        // Continue starts a countdown from 3 shown in a popup: after one second time is still
        // stopped, and after two it runs at scale 1.
        run.Tap("SettingsUIManager/btnContinueEscape", 0.1f);
        Assert.Contains("3", GameRun.Texts("PopupUIManager"));
        Player.Run(1);
        Assert.Equal(0, Time.timeScale);
        Player.Run(1);
        Assert.Equal(1, Time.timeScale);

        // At 1 health with LowHpShield taken the beast is shielded, yet Give Up must still set
        // health to 0 and lead to game over.
        GameRun.beast.health = 1;
        GameRun.Take(Mutation.MutId.LowHpShield);
        Assert.True(GameRun.beast.isShielded);
        run.Tap("OptionsUIManager/btnSettings");
        run.Tap("SettingsUIManager/btnGiveUp");
        Assert.Equal(0, GameRun.beast.health);
        GameRun.WaitFor(() => GameRun.IsActive("GameOverUIManager"), 10);
        Assert.Empty(Player.exceptions);
    }

    [Fact]
    public void RunTutorialsTeachThePowerAndGiveSerums()
    {
        JsonObject save = GameRun.PlayedSave(0);
        // Two completed runs and removed BeastPower and SerumUse entries leave both tutorials
        // unseen, so both must appear in this run.
        save["completedRuns"] = 2;
        save["tutorialStatus"].AsObject().Remove(((int)TutorialManager.Tutorial.BeastPower).ToString());
        save["tutorialStatus"].AsObject().Remove(((int)TutorialManager.Tutorial.SerumUse).ToString());
        GameRun run = GameRun.StartPlayedRun(save);
        run.BreakOut();

        // The BeastPower tutorial pauses the game; a pointer down on the focused copy of the power
        // button must close it, restore timeScale 1 and fire the shockwave.
        run.FightUntil(() => GameRun.IsActive("TutorialUIManager"), 40);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("Beast Power", GameRun.Text("Layout1/textDetails"));
        Assert.True(Player.PointerDown(GameObject.Find("loaderFocusObject/btnBeastPower")));
        Player.Run(0.2f);
        Assert.False(GameRun.IsActive("TutorialUIManager"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameRun.IsActive("GizmoShockwave(Clone)"));

        run.FightUntil(() => GameRun.IsActive("WaveOverUIManager"), 120);
        run.OpenNextWave();
        // After the SerumUse tutorial between waves, every serum has exactly one in stock and the
        // tutorial is stored as seen.
        Assert.All(SerumManager.instance.GetAllSerums().Values, serum => Assert.Equal(1, serum.inventoryCount));
        Assert.True((bool)run.Save["tutorialStatus"][((int)TutorialManager.Tutorial.SerumUse).ToString()]);
        Assert.Empty(Player.exceptions);
    }

    [Fact]
    public void TheDoublerDoublesTheBioBitsEarnedAndContinueGoesToTheHub()
    {
        // The save holds 1000 BioBits, the doubler and a high score of 1000000 that this run
        // cannot beat.
        JsonObject save = GameRun.PlayedSave(1000);
        save["biobitsMultiplier"] = true;
        save["beastHighScores"] = new JsonObject { [((int)BeastManager.BeastType.BioHazard).ToString()] = 1000000 };
        GameRun run = GameRun.StartPlayedRun(save);
        run.BreakOut();
        int score = GameRun.beast.score;
        // A score of at least 100 makes the doubled BioBits nonzero.
        Assert.True(score >= 100);
        run.Tap("OptionsUIManager/btnSettings");
        run.Tap("SettingsUIManager/btnGiveUp", 4);

        Assert.Equal("SCRAP COLLECTED", GameRun.Text("GameOverUIManager/labelScore"));
        // Integer division comes before doubling: a score of 450 gives 450 / 100 * 2 = 8 BioBits,
        // added to the 1000 held.
        Assert.Equal("<sprite=3>" + (score / 100 * 2).ToString("N0"), GameRun.Text("GameOverUIManager/textBioBits"));
        Assert.Equal(1000 + score / 100 * 2, (int)run.Save["BioBits"]);
        // For a played save, Continue from game over must lead to beastSelect_HIGH and clear
        // activeBeastClass.
        run.Tap("GameOverUIManager/btnContinue", 6);
        Assert.True(GameRun.IsActive("beastSelect_HIGH"));
        Assert.Null(GameManager.instance.activeBeastClass);
    }

    [Fact]
    public void TheFinalBossFallsToItsReflectedMissilesForAVictory()
    {
        GameRun run = GameRun.StartFirstRun();
        run.BreakOut();
        var healthBotsLeft = new List<int>();
        // healthBotsLeftThisWave is recorded when each wave's last enemy dies, and every recorded
        // value must be 0.
        WaveManager.onLastEnemyKilled += () => healthBotsLeft.Add(WaveManager.instance.healthBotsLeftThisWave);
        // Every wave up to the final one is fought, and the first mutation offered is always
        // taken.
        while (!WaveManager.instance.isFinalWave)
        {
            run.FightUntil(() => GameRun.IsActive("WaveOverUIManager"), 300);
            run.OpenNextWave();
            run.Tap("WaveOverUIManager/btnMutateOption1");
            run.Tap("WaveOverUIManager/btnMutate", 4);
        }
        Assert.All(healthBotsLeft, left => Assert.Equal(0, left));
        EnemyFinalBoss boss = null;
        GameRun.WaitFor(() => (boss = GameRun.Targets().OfType<EnemyFinalBoss>().FirstOrDefault()) != null, 30);
        float health = boss.health;
        // A direct 1000 hit must leave the final boss's health unchanged, so it has to fall some
        // other way while the fight goes on.
        boss.TakeDamage(1000, 0, 0, false, false, false, false, false, null, null);
        Assert.Equal(health, boss.health);

        run.FightUntil(() => GameRun.IsActive("GameOverUIManager"), 600);
        // If no victory image shows, the message gives the wave and the boss's health.
        Assert.True(GameRun.IsActive("GameOverUIManager/imageVictory"), "wave " + WaveManager.instance.currentWave + " boss " + boss.health);
        // A win must record Normal in difficultyCompletion and one win in beastWins for BioHazard.
        Assert.Equal(Constants.Difficulty.Normal, (Constants.Difficulty)(int)run.Save["difficultyCompletion"][((int)BeastManager.BeastType.BioHazard).ToString()]);
        Assert.Equal(1, (int)run.Save["beastWins"][((int)BeastManager.BeastType.BioHazard).ToString()]);
        Assert.Empty(Player.exceptions);
    }
}
