using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each starts from a fresh engine (no objects, empty prefs) with the
/// example's scenes registered, and drives frames and input as the host does.
/// </summary>
public abstract class GameTest
{
    protected const float Frame = 0.02f;

    protected GameTest()
    {
        Engine.Reset();
        LoadingManager.SetLevelIndex(-1);
        LoadingManager.showCredits = false;
        LoadingManager.lanchesLevelForFirstTime = false;
        Scenes.Register();
        // The desktop input mode is remembered across scenes: each test starts on Mouse.
        typeof(TouchManager).GetField("lastDesktopMode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
            .SetValue(null, TouchManager.Mode.Mouse);
    }

    protected static void Open(string scene, float seconds = 1.5f)
    {
        Engine.LoadScene(scene);
        Run(seconds);
    }

    protected static void Run(float seconds) { Engine.Run(seconds, Frame); }
    protected static void Step() { Engine.Step(Frame); }

    /// <summary>Presses a virtual button or key for one frame.</summary>
    protected static void Tap(string button)
    {
        Engine.Press(button);
        Step();
        Engine.Release(button);
        Step();
    }

    /// <summary>Sets the stick for one frame, then centres it.</summary>
    protected static void Stick(float x, float y)
    {
        Engine.SetAxis("Horizontal", x);
        Engine.SetAxis("Vertical", y);
        Step();
        Engine.SetAxis("Horizontal", 0);
        Engine.SetAxis("Vertical", 0);
        Step();
    }

    /// <summary>A press at a screen point, held for the given time, then released.</summary>
    protected static void ClickScreen(Vector2 point, float hold = 0)
    {
        Engine.SetMouse(point);
        Engine.Press("mouse0");
        Step();
        if (hold > 0) Run(hold);
        Engine.Release("mouse0");
        Step();
    }

    /// <summary>A click on the point of the world under the main camera.</summary>
    protected static void Click(Vector3 world, float hold = 0)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        ClickScreen(new Vector2(p.x, p.y), hold);
    }

    /// <summary>Holds an on-screen object down (its EventTrigger) for the given time.</summary>
    protected static void HoldOnScreen(string name, float hold)
    {
        var trigger = Named(name).GetComponent<EventTrigger>();
        trigger.OnPointerDown(new PointerEventData());
        Step();
        Run(hold);
        trigger.OnPointerUp(new PointerEventData());
        Step();
    }

    protected static void Swipe(Vector2 from, Vector2 to)
    {
        Engine.SetMouse(from);
        Engine.Press("mouse0");
        Step();
        Engine.SetMouse(to);
        Step();
        Engine.Release("mouse0");
        Step();
    }

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.2f)
    {
        Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + ", got " + actual);
    }

    protected static GameObject Named(string name)
    {
        return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).First(g => g.name == name);
    }

    protected static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }
}
