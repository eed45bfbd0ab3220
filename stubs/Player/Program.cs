// The start (stand-in for the Unity player): loads the first scene, runs the frame loop at 60 frames a second of
// game time and plays the player's input given as commands, on the command line or one a line on standard input:
//   frames N | click Type.Method [args] | key K | mouse Type Event | print Type.member
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    static readonly string[] Verbs = { "frames", "click", "key", "mouse", "print" };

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

        foreach (string command in Commands(rest)) Run(command);
        if (Console.IsInputRedirected)
            for (string line; (line = Console.In.ReadLine()) != null;)
                if (line.Trim().Length > 0) Run(line.Trim());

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
                    EngineHost.RunFrames(int.Parse(words[1]));
                    break;
                case "click":
                    (string type, string method) = Split(words[1]);
                    EngineHost.SendMessage(Live(type), method, words.Skip(2).Cast<object>().ToArray());
                    break;
                case "key":
                    Input.HostPressKey(Enum.Parse<KeyCode>(words[1], true));
                    EngineHost.Step();
                    break;
                case "mouse":
                    string message = words[2].StartsWith("On") ? words[2] : "OnMouse" + words[2];
                    EngineHost.SendMouse(Live(words[1]).gameObject, message);
                    break;
                case "print":
                    (string owner, string member) = Split(words[1]);
                    Console.WriteLine(words[1] + " = " + Format(Read(owner, member)));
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

    static (string, string) Split(string typeAndMember)
    {
        int dot = typeAndMember.LastIndexOf('.');
        return (typeAndMember.Substring(0, dot), typeAndMember.Substring(dot + 1));
    }

    static Type FindType(string name) =>
        typeof(GameHandler).Assembly.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes()).FirstOrDefault(t => t.Name == name || t.FullName == name)
        ?? throw new ArgumentException("no type " + name);

    static Component Live(string typeName)
    {
        Type type = FindType(typeName);
        return EngineHost.AllObjects.Select(go => go.GetComponent(type)).FirstOrDefault(c => c != null)
            ?? throw new ArgumentException("no live " + typeName);
    }

    static object Read(string typeName, string member)
    {
        Type type = FindType(typeName);
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
        MemberInfo m = type.GetMember(member, all).FirstOrDefault() ?? throw new ArgumentException("no member " + member);
        bool isStatic = m is FieldInfo fi ? fi.IsStatic : m is PropertyInfo pi ? pi.GetMethod.IsStatic : ((MethodInfo)m).IsStatic;
        object target = isStatic ? null : Live(typeName);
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
