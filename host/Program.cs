// The example host: it plays the engine host's part and no more. It starts the game through the
// stand-in Player, then reads commands from standard input, one a line:
//   tap PATH      pointer down, up and click on the object at PATH (e.g. TitleUIManager/btnPlay),
//                 unless something drawn over it takes the tap
//   down PATH     pointer down only
//   key NAME      a key (a KeyCode name) for the next frame
//   wait SECONDS  runs frames for that many seconds
//   show          the active screens: their visible texts, buttons (tappable or not), toggles
//                 and the beast's hearts (full or empty)
//   quit          ends
// Debug lines print as they come. It ends at the end of input or when the game quits.
using System;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static int Main(string[] args)
    {
        string save = "save";
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--save")
            {
                save = args[i + 1];
            }
        }
        Player.Start(typeof(SceneBuilder).Assembly, save);

        string line;
        while (!Player.hasQuit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "tap":
                case "down":
                    GameObject target = GameObject.Find(arg);
                    bool done = target != null && (words[0] == "tap" ? Player.Tap(target) : Player.PointerDown(target));
                    if (!done && target != null && target.activeInHierarchy)
                    {
                        Console.WriteLine("(" + arg + " is covered by " + Player.Cover(target).name + ")");
                    }
                    else if (!done)
                    {
                        Console.WriteLine("(no active object " + arg + ")");
                    }
                    break;
                case "key":
                    if (Enum.TryParse(arg, out KeyCode key))
                    {
                        Player.PressKey(key);
                    }
                    else
                    {
                        Console.WriteLine("(no key " + arg + ")");
                    }
                    break;
                case "wait":
                    Player.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    return 0;
                default:
                    Console.WriteLine("(commands: tap PATH, down PATH, key NAME, wait SECONDS, show, quit)");
                    break;
            }
        }
        return 0;
    }

    /// <summary>
    /// Prints each active root that shows something: its visible texts, its buttons and toggles,
    /// and the beast's hearts.
    /// </summary>
    static void Show()
    {
        foreach (GameObject root in Player.rootObjects)
        {
            var lines = new List<string>();
            Collect(root.transform, root.name, lines);
            if (lines.Count > 0)
            {
                Console.WriteLine("[" + root.name + "]");
                lines.ForEach(l => Console.WriteLine("  " + l));
            }
        }
    }

    static void Collect(Transform at, string path, List<string> lines)
    {
        GameObject obj = at.gameObject;
        if (!obj.activeInHierarchy)
        {
            return;
        }
        string text = obj.GetComponent<Text>()?.text ?? obj.GetComponent<TMP_Text>()?.text;
        if (!string.IsNullOrEmpty(text))
        {
            lines.Add(path + ": \"" + text.Replace("\n", " / ") + "\"");
        }
        EpicButton button = obj.GetComponent<EpicButton>();
        if (button != null)
        {
            lines.Add(path + " [button, " + (button.interactable ? "tappable" : "not tappable") + "]");
        }
        Toggle toggle = obj.GetComponent<Toggle>();
        if (toggle != null)
        {
            lines.Add(path + " [toggle, " + (toggle.isOn ? "on" : "off") + "]");
        }
        HealthHeart heart = obj.GetComponent<HealthHeart>();
        if (heart != null)
        {
            lines.Add(path + " [heart, " + (heart.isFull ? "full" : "empty") + "]");
        }
        for (int i = 0; i < at.childCount; i++)
        {
            Transform child = at.GetChild(i);
            Collect(child, path + "/" + child.name, lines);
        }
    }
}
