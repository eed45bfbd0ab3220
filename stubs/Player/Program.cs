// The start (stand-in for the Unity player): loads the first scene, runs the frame loop at 60 frames a second of
// game time and plays the player's input given as commands, on the command line or one a line on standard input:
//   frames N | click Type.Method [args] | key K | hold K | release K | mouse Type Event | point X Y | point Type [n]
//   | drag Type | button LABEL|#n | screen | wheel V | set Type.member[.member] value | print Type.member[.member]
// Application.Quit ends the run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    static readonly string[] Verbs = { "frames", "click", "key", "hold", "release", "mouse", "point", "drag", "button", "screen", "wheel", "set", "print" };

    public static int Main(string[] args)
    {
        EngineHost.PersistentDataPath = Environment.GetEnvironmentVariable("PLAYER_DATA")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SmithyPlayer");
        Directory.CreateDirectory(EngineHost.PersistentDataPath);
        SceneBuilder.Install();

        var rest = new List<string>(args);
        string first = rest.Count > 0 && !Verbs.Contains(rest[0].Split(' ')[0]) ? rest[0] : null;
        if (first != null) rest.RemoveAt(0);
        if (first != null && int.TryParse(first, out int index)) EngineHost.LoadScene(index);
        else EngineHost.LoadScene(first ?? SceneBuilder.BuildList[0]);

        foreach (string command in Commands(rest))
            if (!EngineHost.QuitRequested) Run(command);
        if (Console.IsInputRedirected)
            for (string line; !EngineHost.QuitRequested && (line = Console.In.ReadLine()) != null;)
                if (line.Trim().Length > 0) Run(line.Trim());
        if (EngineHost.QuitRequested) Console.WriteLine("Application.Quit");

        Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);
        foreach (GameObject go in EngineHost.AllObjects.Where(g => g.transform.parent == null))
            Console.WriteLine("  " + go.name + (go.activeSelf ? "" : " (inactive)") + ": "
                + string.Join(", ", go.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name)));
        return 0;
    }

    /// <summary>Arguments are whole commands ("frames 60") or words; a verb starts a new command.</summary>
    static IEnumerable<string> Commands(List<string> args)
    {
        var current = new List<string>();
        foreach (string a in args)
        {
            if ((a.Contains(' ') || Verbs.Contains(a)) && current.Count > 0) { yield return string.Join(" ", current); current.Clear(); }
            current.Add(a);
        }
        if (current.Count > 0) yield return string.Join(" ", current);
    }

    static void Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Console.WriteLine("> " + command);
        try
        {
            switch (words[0])
            {
                case "frames":
                    Frames(int.Parse(words[1]));
                    break;
                case "click":
                    (string type, string method) = Split(words[1]);
                    EngineHost.SendMessage(Live(type, EngineHost.MouseOver), method, words.Skip(2).Cast<object>().ToArray());
                    break;
                case "key":   // the frame it goes down and the frame it comes up
                    Input.HostPressKey(Enum.Parse<KeyCode>(words[1], true));
                    Frames(2);
                    break;
                case "hold":
                case "release":
                    Input.HostHoldKey(Enum.Parse<KeyCode>(words[1], true), words[0] == "hold");
                    break;
                case "wheel":
                    Input.HostSetAxis("Mouse ScrollWheel", float.Parse(words[1], CultureInfo.InvariantCulture));
                    Frames(1);
                    break;
                case "point":
                    Point(words);
                    break;
                case "drag":   // from the object under the mouse; the next point drops it there
                    dragged = Live(words[1], EngineHost.MouseOver);
                    EngineHost.SendMessage(dragged, "OnBeginDrag", Pointer());
                    break;
                case "button":
                    GUI.HostClick(command.Substring(command.IndexOf(' ') + 1).Trim());
                    Frames(2);
                    break;
                case "screen":
                    Frames(1);
                    foreach (string label in GUI.LastFrameLabels) Console.WriteLine("  label: " + label);
                    foreach (string button in GUI.LastFrameButtons) Console.WriteLine("  button: " + button);
                    foreach (string face in GUI.LastFrameFaces) Console.WriteLine("  drawn button: " + face);
                    break;
                case "set":
                    Set(words[1], command.Substring(command.IndexOf(words[1]) + words[1].Length).Trim());
                    break;
                case "mouse":
                    string message = words[2].StartsWith("On") ? words[2] : "OnMouse" + words[2];
                    EngineHost.SendMouse(Live(words[1]).gameObject, message);
                    break;
                case "print":
                    Console.WriteLine(words[1] + " = " + Format(Print(words[1])));
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e) when (!(e is OutOfMemoryException))
        {
            Console.WriteLine("command failed: " + e.Message);
        }
    }

    /// <summary>Runs frames until done or until the game quits.</summary>
    static void Frames(int n)
    {
        for (int i = 0; i < n && !EngineHost.QuitRequested; i++) EngineHost.Step();
    }

    static Component dragged;

    static UnityEngine.EventSystems.PointerEventData Pointer() =>
        new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { position = Input.mousePosition };

    /// <summary>point X Y: the mouse at that screen point; point Type [n]: over the (n-th) live object with that component,
    /// at its screen position (a UI object's own, a scene object's through the camera). A drag in hand drops there.</summary>
    static void Point(string[] words)
    {
        if (float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
            EngineHost.HostPoint(new Vector3(x, float.Parse(words[2], CultureInfo.InvariantCulture)), null);
        else
        {
            GameObject go = Live(words[1], null, words.Length > 2 ? int.Parse(words[2]) : 0).gameObject;
            Vector3 at = go.transform is RectTransform ? go.transform.position : Camera.main.WorldToScreenPoint(go.transform.position);
            EngineHost.HostPoint(new Vector3(at.x, at.y), go);
        }
        Console.WriteLine("mouse at " + Input.mousePosition.x + " " + Input.mousePosition.y);
        if (dragged == null) return;
        EngineHost.SendMessage(dragged, "OnDrag", Pointer());
        EngineHost.SendMessage(dragged, "OnEndDrag", Pointer());
        dragged = null;
    }

    /// <summary>What the Inspector sets: a field or property of the live component, or of an object its fields hold.</summary>
    static void Set(string path, string value)
    {
        string[] parts = path.Split('.');
        object target = Live(parts[0]);
        for (int i = 1; i < parts.Length - 1; i++) target = Member(target.GetType(), parts[i]).get(target);
        var (get, set, type) = Member(target.GetType(), parts[^1]);
        set(target, type == typeof(string) ? value : type.IsEnum ? Enum.Parse(type, value, true)
            : Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
        Console.WriteLine(path + " = " + Format(get(target)));
    }

    static (Func<object, object> get, Action<object, object> set, Type type) Member(Type type, string name)
    {
        const BindingFlags instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
        for (Type t = type; t != null; t = t.BaseType)
        {
            if (t.GetField(name, instance | BindingFlags.DeclaredOnly) is FieldInfo f) return (f.GetValue, f.SetValue, f.FieldType);
            if (t.GetProperty(name, instance | BindingFlags.DeclaredOnly) is PropertyInfo p) return (p.GetValue, p.SetValue, p.PropertyType);
        }
        throw new ArgumentException("no member " + name);
    }

    static (string, string) Split(string typeAndMember)
    {
        int dot = typeAndMember.LastIndexOf('.');
        return (typeAndMember.Substring(0, dot), typeAndMember.Substring(dot + 1));
    }

    static Type FindType(string name) =>
        typeof(GameHandler).Assembly.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes()).FirstOrDefault(t => t.Name == name || t.FullName == name)
        ?? throw new ArgumentException("no type " + name);

    /// <summary>The live component of that type: the one on the object given if it has one, else the n-th in the scene.</summary>
    static Component Live(string typeName, GameObject on = null, int n = 0)
    {
        Type type = FindType(typeName);
        return (on ? on.GetComponent(type) : null)
            ?? EngineHost.AllObjects.Select(go => go.GetComponent(type)).Where(c => c != null).Skip(n).FirstOrDefault()
            ?? throw new ArgumentException("no live " + typeName);
    }

    /// <summary>A member of the live component (or a static one), or a path through what it holds; a list on the way
    /// gives that member of each entry (print MenuScript.runNames.text.text: each run slot's label).</summary>
    static object Print(string path)
    {
        string[] parts = path.Split('.');
        if (parts.Length == 2 || !typeof(GameHandler).Assembly.GetTypes().Any(t => t.Name == parts[0]))
        {
            (string owner, string member) = Split(path);
            return Read(owner, member);
        }
        object value = Read(parts[0], parts[1]);
        foreach (string member in parts.Skip(2))
            value = value is System.Collections.IList list
                ? list.Cast<object>().Select(x => Member(x.GetType(), member).get(x)).ToList()
                : Member(value.GetType(), member).get(value);
        return value;
    }

    static object Read(string typeName, string member)
    {
        Type type = FindType(typeName);
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
        MemberInfo m = type.GetMember(member, all).FirstOrDefault() ?? throw new ArgumentException("no member " + member);
        bool isStatic = m is FieldInfo fi ? fi.IsStatic : m is PropertyInfo pi ? pi.GetMethod.IsStatic : ((MethodInfo)m).IsStatic;
        object target = isStatic ? null : Live(typeName, EngineHost.MouseOver);
        switch (m)
        {
            case FieldInfo f: return f.GetValue(target);
            case PropertyInfo p: return p.GetValue(target);
            default: return ((MethodInfo)m).Invoke(target, null);
        }
    }

    static string Format(object value) =>
        value is System.Collections.IEnumerable list && !(value is string)
            ? "[" + string.Join(", ", list.Cast<object>().Select(x => x?.ToString() ?? "null")) + "]"
            : value?.ToString() ?? "null";
}
