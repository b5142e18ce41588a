using System;
using System.IO;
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

    public static bool IsTappable(string path)
    {
        return GameObject.Find(path).GetComponent<EpicButton>().interactable;
    }
}
