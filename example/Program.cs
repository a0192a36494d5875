/*
 * Drives the game from standard input. Main sets the culture, prefs file, quit hook and flags,
 * registers the scenes, opens Menu_Main, runs 1.5 s and prints; then it reads one command a line
 * until end of input or quit. Every command becomes engine input (keys, axes, mouse, or direct
 * button and trigger calls) followed by one or more fixed steps, so its effects have run before
 * the next line. Any exception from a command is printed and the loop goes on. Shown, Named and
 * Hidden find objects by name and by the same visibility rule print uses.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host: opens Menu_Main, runs the frame loop and reads typed commands, one a line, from
/// standard input (see README.md).
/// </summary>
public static class Program
{
    /// <summary>
    /// The fixed time step passed to every Step and Run call.
    /// </summary>
    const float frame = 0.02f;
    static bool quit;

    public static void Main(string[] args)
    {
        // The invariant culture keeps number text using a dot, whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Engine.prefsFile = Path.Combine(Directory.GetCurrentDirectory(), "prefs.txt");
        // Quitting from game code sets the same flag as the quit command, which ends the read
        // loop.
        Engine.onQuit = () => { Console.WriteLine("Application.Quit"); quit = true; };
        Engine.mobile = args.Contains("--mobile");
        if (args.Contains("--log")) Engine.log = Console.Out;
        Scenes.Register();
        Engine.LoadScene("Menu_Main");
        Engine.Run(1.5f, frame);
        Print();

        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Empty lines and lines starting with # are skipped, so c[0] always exists in Run.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // Repeated spaces give no empty tokens. A missing argument (IndexOutOfRangeException)
            // or a bad number (FormatException) lands in the catch, so only that line fails.
            try { Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static void Run(string[] c)
    {
        switch (c[0])
        {
            // wait with no number runs one second.
            case "wait": Engine.Run(c.Length > 1 ? F(c[1]) : 1, frame); break;
            case "press": Engine.Press(c[1]); Engine.Step(frame); break;
            case "release": Engine.Release(c[1]); Engine.Step(frame); break;
            case "tap": Engine.Press(c[1]); Engine.Step(frame); Engine.Release(c[1]); Engine.Step(frame); break;
            // hold KEY SECONDS keeps the key down through every frame of Run, then releases it one
            // step later.
            case "hold": Engine.Press(c[1]); Engine.Run(F(c[2]), frame); Engine.Release(c[1]); Engine.Step(frame); break;
            case "stick":
                Engine.SetAxis("Horizontal", F(c[1]));
                Engine.SetAxis("Vertical", F(c[2]));
                Engine.Step(frame);
                break;
            case "click": Click(new Vector2(F(c[1]), F(c[2])), c.Length > 3 ? F(c[3]) : 0); break;
            case "clickobj": Click(ScreenPointOf(c[1]), c.Length > 2 ? F(c[2]) : 0); break;
            // swipe x1 y1 x2 y2 presses the mouse at the first point, moves it to the second one
            // frame later, then releases.
            case "swipe":
                Engine.SetMouse(new Vector2(F(c[1]), F(c[2])));
                Engine.Press("mouse0");
                Engine.Step(frame);
                Engine.SetMouse(new Vector2(F(c[3]), F(c[4])));
                Engine.Step(frame);
                Engine.Release("mouse0");
                Engine.Step(frame);
                break;
            // button NAME [N] takes the Nth shown object; holdui NAME SECONDS [N] reads its index
            // from c[3].
            case "button": ClickButton(Shown(c, 2)); Engine.Step(frame); break;
            case "holdui": HoldOnScreen(Shown(c, 3), F(c[2])); break;
            // slider uses Named, so it can reach a slider whose panel is faded out.
            case "slider": Named(c[1]).GetComponent<Slider>().value = F(c[2]); Engine.Step(frame); break;
            case "print": Print(); break;
            case "quit": quit = true; break;
            default: Console.WriteLine("unknown command: " + c[0]); break;
        }
    }

    /// <summary>A press at a screen point, held for the given time, then released.</summary>
    static void Click(Vector2 point, float holdSeconds)
    {
        Engine.SetMouse(point);
        Engine.Press("mouse0");
        Engine.Step(frame);
        if (holdSeconds > 0) Engine.Run(holdSeconds, frame);
        Engine.Release("mouse0");
        Engine.Step(frame);
    }

    /// <summary>An on-screen object held down for the given time (its EventTrigger's pointer down,
    /// the frames, pointer up), as a finger does.</summary>
    static void HoldOnScreen(GameObject go, float holdSeconds)
    {
        var trigger = go.GetComponent<EventTrigger>();
        if (trigger == null) throw new ArgumentException(go.name + " takes no hold");
        trigger.OnPointerDown(new PointerEventData());
        Engine.Step(frame);
        Engine.Run(holdSeconds, frame);
        trigger.OnPointerUp(new PointerEventData());
        Engine.Step(frame);
    }

    /// <summary>The Nth shown object named c[1] (as print shows it), N from c[index] or the first.</summary>
    static GameObject Shown(string[] c, int index)
    {
        // N is 1-based: "button Back 2" skips one match and takes the second. An N of 0 or less
        // makes Skip drop nothing, so the first match is taken.
        int n = c.Length > index ? int.Parse(c[index]) : 1;
        var go = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == c[1] && !Hidden(t)).Skip(n - 1).FirstOrDefault();
        if (go == null) throw new ArgumentException("no shown object named " + c[1] + (n > 1 ? " (" + n + ")" : ""));
        return go.gameObject;
    }

    static GameObject Named(string name)
    {
        // Unlike Shown, this ignores canvas group alpha and takes the first match.
        var go = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
        if (go == null) throw new ArgumentException("no active object named " + name);
        return go;
    }

    static Vector2 ScreenPointOf(string name)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(Named(name).transform.position);
        // The depth that WorldToScreenPoint returns is dropped.
        return new Vector2(p.x, p.y);
    }

    static void ClickButton(GameObject go)
    {
        string name = go.name;
        var button = go.GetComponent<Button>();
        if (button == null) throw new ArgumentException(name + " is not a button");
        // As in Unity, a hidden panel's CanvasGroup (interactable off) refuses the click too.
        bool blocked = !button.interactable || !button.gameObject.activeInHierarchy;
        for (Transform t = button.transform; t != null; t = t.parent)
            blocked |= t.GetComponent<CanvasGroup>() != null && !t.GetComponent<CanvasGroup>().interactable;
        if (blocked) { Console.WriteLine(name + " is not interactable"); return; }
        // Invoke runs the click listeners directly, with no pointer event or raycast.
        button.onClick.Invoke();
    }

    /// <summary>What the screen would show: the scene, the visible panels with their texts, and in
    /// a level the player and the saved progress.</summary>
    static void Print()
    {
        Console.WriteLine("[" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "]");
        foreach (var group in UnityEngine.Object.FindObjectsOfType<CanvasGroup>())
        {
            // A group is listed when its own alpha is at least 0.5 and no group above it is faded.
            // Hidden starts at the parent because the group's own alpha was already checked.
            if (group.alpha < 0.5f || Hidden(group.transform.parent)) continue;
            var texts = group.GetComponentsInChildren<Text>()
                .Where(t => !string.IsNullOrEmpty(t.text) && !Hidden(t.transform, group.transform))
                .Select(t => t.text.Replace("\n", " "));
            Console.WriteLine("  " + group.name + ": " + string.Join(" | ", texts));
        }
        if (Player.Instance != null)
        {
            Vector3 p = Player.Instance.GetTransform.position;
            // Adding 0f turns -0 into +0, so a coordinate of -0.0 prints as 0.0.
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  player at ({0:0.0}, {1:0.0}, {2:0.0}), holding {3} gems",
                p.x + 0f, p.y + 0f, p.z + 0f, GemManager.Instance.gems.Count));
            Console.WriteLine("  saved: gems picked up " + SaveManager.GetPickedUpGems() + "/" + SaveManager.GetMaxGemsInLevel()
                + ", artworks in level " + SaveManager.GetArtworkCountInLevel() + ", spawn point " + SaveManager.GetCurrentSpawnPoint());
        }
    }

    /// <summary>True when a canvas group between t and top (excluded) hides t.</summary>
    static bool Hidden(Transform t, Transform top = null)
    {
        // top is excluded, and with a null top the walk goes up to the root. The 0.5 alpha cut is
        // the same one Print uses.
        for (; t != null && t != top; t = t.parent)
        {
            var g = t.GetComponent<CanvasGroup>();
            if (g != null && g.alpha < 0.5f) return true;
        }
        return false;
    }
}
