using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host: builds the scene, starts the game and plays the player's commands from standard input,
/// one a line, running frames between them. After each command it prints the texts and panels that
/// changed, as a player would see them. The first argument is the PlayerPrefs file.
/// </summary>
public static class Program
{
    static GameScene game;
    static bool paused;
    static readonly Dictionary<object, string> seen = new Dictionary<object, string>();

    public static int Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        game = new GameScene(args.Length > 0 ? args[0] : "PlayerPrefs.json");
        game.Start();
        PrintChanges();
        string line;
        while (!Application.quitCalled && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            try
            {
                if (words[0] == "quit")
                {
                    game.Scene.Pause(true);
                    break;
                }
                Run(words);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("? " + e.Message);
            }
            PrintChanges();
        }
        if (Application.quitCalled)
        {
            Console.WriteLine("The game quit.");
        }
        return game.Scene.exceptions.Count == 0 ? 0 : 1;
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "tap":
                Tap(game.Scene, new Vector2(Number(words[1]), Number(words[2])));
                break;
            case "swipe":
                Swipe(game.Scene, new Vector2(Number(words[1]), Number(words[2])), new Vector2(Number(words[3]), Number(words[4])));
                break;
            case "pinch":
                Pinch(game.Scene, Number(words[1]));
                break;
            case "back":
                Input.PressKey(KeyCode.Escape);
                game.Scene.Step();
                break;
            case "pause":
                paused = true;
                game.Scene.Pause(true);
                break;
            case "resume":
                paused = false;
                game.Scene.Pause(false);
                game.Scene.Step();
                break;
            case "wait":
                // In the background no frames run, but the clock goes on.
                if (paused)
                    Thread.Sleep(TimeSpan.FromSeconds(Number(words[1])));
                else
                    game.Scene.Run(Number(words[1]));
                break;
            case "click":
                Click(game, words[1]);
                break;
            case "toggle":
                game.ShadowsToggle.isOn = words[2] == "on";
                game.Scene.Step();
                break;
            case "get":
                Console.WriteLine(words[1] + " = " + Get(words[1]));
                break;
            default:
                Console.WriteLine("? unknown command");
                break;
        }
    }

    /// <summary>
    /// A finger down and up again at the point, one frame each.
    /// </summary>
    public static void Tap(Scene scene, Vector2 point)
    {
        Input.SetTouches(new Touch { position = point, phase = TouchPhase.Began });
        scene.Step();
        Input.SetTouches(new Touch { position = point, phase = TouchPhase.Ended });
        scene.Step();
    }

    /// <summary>
    /// A finger down at from, moved to to over ten frames, and lifted.
    /// </summary>
    public static void Swipe(Scene scene, Vector2 from, Vector2 to)
    {
        Input.SetTouches(new Touch { position = from, phase = TouchPhase.Began });
        scene.Step();
        Vector2 step = new Vector2((to.x - from.x) / 10, (to.y - from.y) / 10);
        for (int i = 1; i <= 10; i++)
        {
            Input.SetTouches(new Touch { position = from + new Vector2(step.x * i, step.y * i), deltaPosition = step, phase = TouchPhase.Moved });
            scene.Step();
        }
        Input.SetTouches(new Touch { position = to, phase = TouchPhase.Ended });
        scene.Step();
    }

    /// <summary>
    /// Two fingers about the screen's centre, moved apart (or together, when negative) by distance
    /// over ten frames.
    /// </summary>
    public static void Pinch(Scene scene, float distance)
    {
        Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
        float start = 100 + Math.Max(0, -distance / 2);
        for (int i = 1; i <= 10; i++)
        {
            Vector2 offset = new Vector2(start + distance * i / 20, 0);
            Vector2 delta = new Vector2(distance / 20, 0);
            Input.SetTouches(
                new Touch { position = centre + offset, deltaPosition = delta, phase = TouchPhase.Moved },
                new Touch { position = centre - offset, deltaPosition = new Vector2(-delta.x, 0), phase = TouchPhase.Moved });
            scene.Step();
        }
    }

    /// <summary>
    /// Presses a button of the scene, as a player can only when it is shown and interactable, and
    /// runs a frame. A button under an animator whose Hide is set is slid off the screen.
    /// </summary>
    public static void Click(GameScene scene, string name)
    {
        Button button = scene.Buttons[name];
        if (!button.gameObject.activeInHierarchy || !button.interactable || SlidOff(button.transform))
        {
            Console.WriteLine("(the " + name + " button is not shown)");
            return;
        }
        button.onClick.Invoke();
        scene.Scene.Step();
    }

    static bool SlidOff(Transform transform)
    {
        return transform != null && (transform.GetComponent<Animator>()?.GetBool("Hide") == true || SlidOff(transform.parent));
    }

    /// <summary>
    /// Reads Type.member[.member...] from the type's Instance, or a static member.
    /// </summary>
    static object Get(string path)
    {
        string[] parts = path.Split('.');
        Type type = typeof(GameController).Assembly.GetType(parts[0]) ?? throw new ArgumentException("no type " + parts[0]);
        object value = type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
        foreach (string member in parts.Skip(1))
        {
            Type owner = value?.GetType() ?? type;
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | (value == null ? BindingFlags.Static : BindingFlags.Instance);
            MemberInfo info = owner.GetMember(member, flags).FirstOrDefault() ?? throw new ArgumentException("no member " + member);
            value = info is FieldInfo field ? field.GetValue(value) : info is PropertyInfo property ? property.GetValue(value) : throw new ArgumentException("not a value");
        }
        return value;
    }

    /// <summary>
    /// Prints each shown text that changed, and each panel shown or hidden, since the last call.
    /// </summary>
    static void PrintChanges()
    {
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            if (!seen.TryGetValue(text, out string before) || before != text.text)
            {
                seen[text] = text.text;
                Console.WriteLine("  " + text.name + ": " + text.text);
            }
        }
        foreach (KeyValuePair<string, GameObject> panel in game.Panels)
        {
            string state = panel.Value.activeInHierarchy ? "shown" : "hidden";
            if (seen.TryGetValue(panel.Value, out string before) ? before != state : state == "shown")
            {
                seen[panel.Value] = state;
                Console.WriteLine("  [" + panel.Key + " " + state + "]");
            }
        }
    }
}
