using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The Player is one engine for the whole process, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the host does: the Player started through SceneBuilder on a save folder of
/// the test's own, taps on objects by their path of names, frames run by the second. It also
/// seeds and reads the save file.
/// </summary>
sealed class GameRun
{
    public readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    public GameRun(JsonObject save = null)
    {
        Directory.CreateDirectory(saveFolder);
        if (save != null)
        {
            File.WriteAllText(SavePath, save.ToJsonString());
        }
        Restart();
    }

    string SavePath { get { return Path.Combine(saveFolder, SaveManager.Default_Save_File); } }

    /// <summary>
    /// The save file as it is now.
    /// </summary>
    public JsonObject Save { get { return JsonNode.Parse(File.ReadAllText(SavePath)).AsObject(); } }

    public bool SaveExists { get { return File.Exists(SavePath); } }

    /// <summary>
    /// Starts the game afresh on the same save folder and lets the title come up.
    /// </summary>
    public void Restart()
    {
        Player.output = TextWriter.Null;
        Player.Start(typeof(SceneBuilder).Assembly, saveFolder);
        Player.Run(1);
    }

    /// <summary>
    /// A save in which a first game was played: every tutorial seen and today's reward taken.
    /// </summary>
    public static JsonObject PlayedSave(int bioBits)
    {
        var tutorials = new JsonObject();
        foreach (TutorialManager.Tutorial tutorial in Enum.GetValues(typeof(TutorialManager.Tutorial)))
        {
            if (tutorial != TutorialManager.Tutorial.None)
            {
                tutorials[((int)tutorial).ToString()] = true;
            }
        }
        return new JsonObject
        {
            ["gameVersion"] = 22,
            ["BioBits"] = bioBits,
            ["tutorialStatus"] = tutorials,
            ["dailyReward"] = DateTime.Today.ToString("O")
        };
    }

    /// <summary>
    /// Taps the active object at the path, then runs the frames.
    /// </summary>
    public void Tap(string path, float seconds = 1)
    {
        Assert.True(Player.Tap(GameObject.Find(path)), "no active " + path);
        Player.Run(seconds);
    }

    public void Key(KeyCode key, float seconds = 1)
    {
        Player.PressKey(key);
        Player.Run(seconds);
    }

    /// <summary>
    /// A first start: Play leads straight into a BioHazard run on its breakout wave; the doors are
    /// tapped open and the start dialogue read, up to its last part, which waits for an attack.
    /// </summary>
    public static GameRun StartFirstRun()
    {
        var run = new GameRun();
        run.Tap("TitleUIManager/btnPlay", 6);
        run.Tap("LoadingOverlayUIManager/btnTapToContinue", 3);
        for (int part = 1; part < 6; part++)
        {
            run.Tap("TutorialUIManager/btnLayout", 3);
        }
        return run;
    }

    /// <summary>
    /// A run from the hub, on a save in which a first game was played: BioHazard on Normal, as
    /// beast select offers it, or on the difficulty of the button named, with the doors tapped
    /// open.
    /// </summary>
    public static GameRun StartPlayedRun(JsonObject save, string difficultyButton = null)
    {
        var run = new GameRun(save);
        run.Tap("TitleUIManager/btnPlay", 4);
        if (difficultyButton != null)
        {
            run.Tap("beastSelect_HIGH/" + difficultyButton);
        }
        run.Tap("beastSelect_HIGH/btnPlay", 6);
        run.Tap("LoadingOverlayUIManager/btnTapToContinue", 3);
        return run;
    }

    /// <summary>
    /// The breakout wave as the dialogue asks: the cell pieces in order, the power, then the
    /// scientists, until wave 1 is on.
    /// </summary>
    public void BreakOut()
    {
        if (IsActive("loaderFocusObject/btnUpperLeft"))
        {
            Assert.True(Player.PointerDown(GameObject.Find("loaderFocusObject/btnUpperLeft")));
            Player.Run(0.5f);
        }
        else
        {
            Key(KeyCode.F, 0.5f);
        }
        foreach (KeyCode key in new[] { KeyCode.J, KeyCode.V, KeyCode.N })
        {
            Key(key, 0.5f);
        }
        Key(KeyCode.F, 1);
        Key(KeyCode.Space, 2);
        FightUntil(() => WaveManager.instance.currentWave == 1, 20);
    }

    /// <summary>
    /// Takes the mutation as the wave over screen does: its preview, then its confirm.
    /// </summary>
    public static void Take(Mutation.MutId id)
    {
        Mutation mutation = MutationManager.instance.GetMutationById(id);
        mutation.DoPreviewActions();
        mutation.DoConfirmActions();
        Player.Run(0.05f);
    }

    public static Beast beast { get { return GameManager.instance.activeBeastClass; } }

    /// <summary>
    /// The enemies on the map that can be hit, nearest to the beast first.
    /// </summary>
    public static Enemy[] Targets()
    {
        return GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.GetComponent<Enemy>())
            .Where(e => e.GetComponent<Collider2D>().enabled && e.health > 0)
            .OrderBy(e => ((Vector2)e.transform.localPosition).magnitude).ToArray();
    }

    /// <summary>
    /// Where the enemy shots that a blow can destroy or send back are on the map.
    /// </summary>
    static IEnumerable<Vector2> Shots()
    {
        return GameObject.FindGameObjectsWithTag("EnemyWeapon").Select(shot => shot.GetComponent<EnemyWeapon>())
            .Where(shot => shot.destroyOnWeaponCollide || shot.reflectOnWeaponCollide)
            .Select(shot => (Vector2)MapManager.instance.loaderWeapon.transform.InverseTransformPoint(shot.transform.position));
    }

    static readonly (KeyCode key, Vector2 facing)[] Lanes =
    {
        (KeyCode.F, new Vector2(-1, 1).normalized), (KeyCode.J, new Vector2(1, 1).normalized),
        (KeyCode.V, new Vector2(-1, -1).normalized), (KeyCode.N, new Vector2(1, -1).normalized)
    };

    /// <summary>
    /// The attack key of the lane whose blow (1.5 wide, from 1.5 to 4.5 out) meets a thing of the
    /// given size at the map position, or reach further out, if one does.
    /// </summary>
    public static KeyCode? LaneReaching(Vector2 position, float size, float reach)
    {
        foreach (var lane in Lanes)
        {
            float along = position.x * lane.facing.x + position.y * lane.facing.y;
            float across = Mathf.Abs(position.x * lane.facing.y - position.y * lane.facing.x);
            if (along > 1.5f - size && along < 4.5f + reach && across < 0.75f + size)
            {
                return lane.key;
            }
        }
        return null;
    }

    /// <summary>
    /// Attacks the lane of an enemy shot that a blow stops, a little before it comes within reach,
    /// or else of the nearest enemy within reach, or uses the power when it is ready, every few
    /// frames until done, or for at most the seconds.
    /// </summary>
    public void FightUntil(Func<bool> done, float seconds)
    {
        for (float time = 0; time < seconds && !done(); time += 0.05f)
        {
            KeyCode? key = Shots().Select(shot => LaneReaching(shot, 0.5f, 2)).FirstOrDefault(lane => lane != null)
                ?? Targets().Select(enemy => LaneReaching(enemy.transform.localPosition, 0.5f, 0.5f)).FirstOrDefault(lane => lane != null);
            if (key != null)
            {
                bool powerReady = IsActive("BattleControlsUIManager/btnBeastPower") && IsTappable("BattleControlsUIManager/btnBeastPower");
                Player.PressKey(powerReady ? KeyCode.Space : key.Value);
            }
            Player.Run(0.05f);
        }
        Assert.True(done(), "not done in " + seconds + " s");
    }

    /// <summary>
    /// Runs frames until the condition holds, for at most the seconds.
    /// </summary>
    public static void WaitFor(Func<bool> done, float seconds)
    {
        for (float time = 0; time < seconds && !done(); time += Player.Frame_Seconds)
        {
            Player.RunFrame();
        }
        Assert.True(done(), "not so in " + seconds + " s");
    }

    /// <summary>
    /// From the end of a wave to the wave-over screen's choices: the next area's doors tapped
    /// open, and the mutation tutorial read if it shows.
    /// </summary>
    public void OpenNextWave()
    {
        WaitFor(() => IsActive("LoadingOverlayUIManager") && IsTappable("LoadingOverlayUIManager/btnTapToContinue"), 30);
        Tap("LoadingOverlayUIManager/btnTapToContinue", 1);
        EpicButtonMutation option = WaveOverUIManager.instance.btnMutateOption1;
        WaitFor(() => option.GetMutationParam() != null && option.interactable, 30);
        while (IsActive("TutorialUIManager"))
        {
            WaitFor(() => IsTappable("TutorialUIManager/btnLayout"), 10);
            Tap("TutorialUIManager/btnLayout", 0.5f);
        }
    }

    public static bool IsActive(string path)
    {
        return GameObject.Find(path) != null;
    }

    /// <summary>
    /// The text shown at the path, or null if nothing there is active.
    /// </summary>
    public static string Text(string path)
    {
        GameObject obj = GameObject.Find(path);
        return obj == null ? null : obj.GetComponent<Text>()?.text ?? obj.GetComponent<TMP_Text>()?.text;
    }

    /// <summary>
    /// The texts shown under the path.
    /// </summary>
    public static string[] Texts(string path)
    {
        return GameObject.Find(path).GetComponentsInChildren<TMP_Text>().Select(text => text.text).ToArray();
    }

    public static bool IsTappable(string path)
    {
        return GameObject.Find(path).GetComponent<EpicButton>().interactable;
    }
}
