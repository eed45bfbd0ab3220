using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the engine stand-in clean, with its own save folder, and builds its scene
/// through the player's scene builder.</summary>
public abstract class Engine : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "smithy-tests", Guid.NewGuid().ToString("N"));

    /// <summary>The exceptions logged in the test's frames (as Unity logs one and goes on).</summary>
    protected readonly List<string> exceptions = new List<string>();

    protected Engine()
    {
        Directory.CreateDirectory(dataPath);
        EngineHost.Reset(dataPath);
        SceneBuilder.Install();
        EngineHost.Logged += (level, text) => { if (level == "Exception") exceptions.Add(text); };
    }

    /// <summary>What a UI button or an animation event calls on the live component of that type.</summary>
    protected static void Click<T>(string method, params object[] args) where T : Component =>
        EngineHost.SendMessage(Object.FindObjectOfType<T>(), method, args);

    /// <summary>Space pressed for a frame (it moves a dialogue on), then the given frames run. A reader lets the line
    /// finish typing first: each line names its dialogue.</summary>
    internal static void Space(int frames = 2)
    {
        DialogueManager dialogues = Object.FindObjectOfType<DialogueManager>();
        for (int i = 0; i < 600 && dialogues != null && Typing(dialogues); i++) EngineHost.Step();
        Input.HostPressKey(KeyCode.Space);
        EngineHost.RunFrames(frames);
    }

    /// <summary>A key or mouse button pressed and released: two frames.</summary>
    internal static void Press(KeyCode key)
    {
        Input.HostPressKey(key);
        EngineHost.RunFrames(2);
    }

    /// <summary>The IMGUI button with that label pressed, and the frame that takes it.</summary>
    internal static void Button(string label)
    {
        GUI.HostClick(label);
        EngineHost.RunFrames(2);
    }

    internal static void Until(Func<bool> done, int frames = 3000)
    {
        for (int i = 0; i < frames && !done(); i++) EngineHost.Step();
        Assert.True(done());
    }

    /// <summary>Night falls (the clock past the day's end) and the next day begins.</summary>
    internal static void Night()
    {
        DayNightHandler.Instance.Timer = 3001f;
        EngineHost.Step();
    }

    /// <summary>The night before that day.</summary>
    internal static void Night(int day)
    {
        DayNightHandler.Instance.Days = day - 1;
        Night();
    }

    /// <summary>The shop opened at its sign (the mouse over it, pressed).</summary>
    internal static void Sign()
    {
        GameObject sign = Object.FindObjectOfType<SignScript>().gameObject;
        EngineHost.SendMouse(sign, "OnMouseOver");
        EngineHost.SendMouse(sign, "OnMouseDown");
        EngineHost.RunFrames(2);
    }

    /// <summary>Clicks a button of a customer's order window: accept, or decline beside it. They are hand drawn
    /// (UI.Button), which counts a click on the mouse release over it once in UI.maxTicks OnGUI passes: Unity runs OnGUI
    /// that many times in a release frame (layout, the release, layout, repaint), the engine here once a frame, so the
    /// release is seen that many times.</summary>
    internal static void Press(NPCScript customer, bool accept)
    {
        UI.hitCount = 0;
        for (int i = 0; i < UI.maxTicks; i++)
        {
            Vector3 at = Camera.main.WorldToScreenPoint(customer.transform.position);
            float left = accept ? at.x - UI.Perc(5.65f) : at.x + UI.Perc(0.7f);
            Input.HostSetMousePosition(new Vector3(left + UI.Perc(2.43f), at.y + UI.Perc(12.75f), 0f));
            Input.HostClickMouse(0);
            EngineHost.RunFrames(2);
        }
    }

    internal static int Count(ResourcesType type) => ResourcesAdder.Instance.ResourceCount(type);

    /// <summary>The object's animator plays that state (its hash is the one Play records).</summary>
    protected static bool Playing(Component c, string state)
    {
        Animator probe = new GameObject("Probe").AddComponent<Animator>();
        probe.Play(state);
        return c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).fullPathHash == probe.GetCurrentAnimatorStateInfo(0).fullPathHash;
    }

    internal static bool Typing(DialogueManager dialogues) =>
        (bool)typeof(DialogueManager).GetField("isFilling", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(dialogues);

    public void Dispose()
    {
        EngineHost.Reset(dataPath);
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
