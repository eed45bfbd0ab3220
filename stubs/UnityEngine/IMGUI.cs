// Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI (GUI, GUISkin, GUIStyle, Event) and the cursor.
// Nothing draws. A button reports a click only where the host clicked its label for this frame (GUI.HostClick), and the
// buttons, labels and skins' button faces drawn in a frame are kept so that a host can see what a menu offered.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, LowerLeft }
    public enum FontStyle { Normal }
    public enum CursorMode { Auto }

    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
        public Texture2D background { get; set; } = new Texture2D();
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public FontStyle fontStyle { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
    }

    public class GUISkin : Object
    {
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();

        // Its button faces, so that a hand-drawn button (a face drawn with DrawTexture) is known by its skin's name.
        public GUISkin()
        {
            foreach (GUIStyleState state in new[] { button.normal, button.hover, button.active }) GUI.faces.AddOrUpdate(state.background, this);
        }
    }

    public sealed class Event
    {
        public static Event current { get; } = new Event();
        // GUI coordinates start at the top left of the screen, Input's at the bottom left.
        public Vector2 mousePosition => new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        // OnGUI runs once a frame here: that pass is the frame's repaint.
        public EventType type => EventType.Repaint;
    }

    public enum EventType { Repaint }

    public static class GUI
    {
        internal static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Texture, GUISkin> faces = new System.Runtime.CompilerServices.ConditionalWeakTable<Texture, GUISkin>();
        static GUISkin defaultSkin = new GUISkin(), current = defaultSkin;
        static readonly List<(string label, int frame)> clicks = new List<(string, int)>();
        static List<string> buttons = new List<string>(), labels = new List<string>(), drawnFaces = new List<string>();
        static int drawFrame = -1;

        // A reset engine (a new test) starts with a fresh skin and no clicks.
        static GUI()
        {
            EngineHost.Resetting += () =>
            {
                current = defaultSkin = new GUISkin(); depth = 0; color = Color.white;
                clicks.Clear(); buttons = new List<string>(); labels = new List<string>(); drawnFaces = new List<string>(); drawFrame = -1;
            };
        }

        public static GUISkin skin { get => current; set => current = value ? value : defaultSkin; }
        public static int depth { get; set; }
        public static Color color { get; set; } = Color.white;

        public static bool Button(Rect position, string text)
        {
            Frame();
            string index = "#" + buttons.Count;
            buttons.Add(text);
            int i = clicks.FindIndex(c => c.frame == Time.frameCount && (c.label == text || c.label == index));
            if (i < 0) return false;
            clicks.RemoveAt(i);
            return true;
        }

        public static void Label(Rect position, string text) { Frame(); labels.Add(text); }
        public static void DrawTexture(Rect position, Texture image)
        {
            Frame();
            if (image != null && faces.TryGetValue(image, out GUISkin skin))
                drawnFaces.Add(skin.name + " at " + (position.x + position.width / 2f) + " " + (Screen.height - position.y - position.height / 2f));
        }

        // Host hook: click the button with this label (or "#n", the n-th button drawn, for buttons without one) in the
        // next frame. A click that no button of that frame takes is dropped.
        public static void HostClick(string label) => clicks.Add((label, Time.frameCount + 1));

        // Host hook: the button labels and the label texts drawn in the last frame that ran.
        public static IReadOnlyList<string> LastFrameButtons => drawFrame == Time.frameCount ? buttons : new List<string>();
        public static IReadOnlyList<string> LastFrameLabels => drawFrame == Time.frameCount ? labels : new List<string>();
        // Host hook: the hand-drawn buttons (a skin's button face) of the last frame, by the skin's name, each with the
        // mouse position (origin bottom left) at its centre.
        public static IReadOnlyList<string> LastFrameFaces => drawFrame == Time.frameCount ? drawnFaces : new List<string>();

        static void Frame()
        {
            if (drawFrame == Time.frameCount) return;
            drawFrame = Time.frameCount;
            buttons = new List<string>(); labels = new List<string>(); drawnFaces = new List<string>();
            clicks.RemoveAll(c => c.frame < Time.frameCount);
        }
    }
}
