// Stand-in for Easy Save 3 (ES3, ES3AutoSaveMgr, ES3Settings and the attributes): keys are saved
// into real JSON files under Application.persistentDataPath (paths are relative to it; a
// key saved with no file named goes to "Save.json"). Each file is one JSON object from key to value; the values are written and read
// by the ES3Type for their type (see ES3Type.cs). The auto save also writes the live copies of the
// prefabs marked for Easy Save and makes them again on load, and keeps whether each object it
// saves is active.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ES3Internal;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class ES3
{
    internal const string DefaultPath = "Save.json";

    /// <summary>Saves the value under the key in the default file, keeping the file's other keys.</summary>
    public static void Save<T>(string key, T value)
    {
        JObject file = ES3File.Read(DefaultPath) ?? new JObject();
        file[key] = ES3Writer.Root(value);
        ES3File.Write(DefaultPath, file);
    }

    /// <summary>Loads the value saved under the key into an existing object (a component is filled, not replaced).</summary>
    public static void LoadInto<T>(string key, T obj) where T : class
    {
        JObject file = ES3File.Read(DefaultPath) ?? throw new FileNotFoundException("No save file " + DefaultPath);
        JToken value = file[key] ?? throw new KeyNotFoundException("No key " + key + " in " + DefaultPath);
        ES3TypeMgr.GetOrCreateES3Type(obj.GetType()).ReadInto<T>(new ES3Reader(value), obj);
    }

    public static bool KeyExists(string key) => ES3File.Read(DefaultPath)?[key] != null;

    public static bool FileExists(string filePath) => File.Exists(ES3File.FullPath(filePath));
}

/// <summary>The component a scene puts on an object whose scripts the auto save writes and reads.</summary>
public class ES3AutoSave : MonoBehaviour { }

public class ES3Settings
{
    public string path { get; set; } = ES3.DefaultPath;
}

public class ES3SerializableSettings : ES3Settings { }

namespace ES3Internal
{
    /// <summary>Marks a prefab for Easy Save: its live copies are saved with the scene and made again on load.</summary>
    public class ES3Prefab : MonoBehaviour
    {
        public long prefabId;
    }
}

/// <summary>Saves and loads every live component whose type has an Easy Save component converter
/// (an ES3UserType_X deriving from ES3ComponentType), and the scripts on objects that a scene marks
/// with ES3AutoSave, by their saved fields, with each marked object's active state. Each is keyed by
/// its game object's name, its type and its order among the same, so Load fills the matching live
/// component. The live copies of prefabs marked with ES3Prefab are listed first (their prefab, parent,
/// position, rotation and the references they were saved under), and Load makes each again before it
/// sets the active states and fills the components.</summary>
public class ES3AutoSaveMgr
{
    public static ES3AutoSaveMgr Current { get; } = new ES3AutoSaveMgr();

    public ES3SerializableSettings settings = new ES3SerializableSettings();

    const string PrefabsKey = "__prefabInstances", ActiveKey = "__active";

    public void Save()
    {
        JObject file = ES3File.Read(settings.path) ?? new JObject();
        file[PrefabsKey] = new JArray(PrefabCopies().Select(copy => new JObject
        {
            ["prefab"] = copy.GetComponent<ES3Prefab>().prefabId,
            ["parent"] = ES3Refs.ToToken(copy.transform.parent?.gameObject),
            ["position"] = Vector(copy.transform.position),
            ["rotation"] = Vector(copy.transform.eulerAngles),
            ["refs"] = new JArray(Tree(copy).Select(o => ES3Refs.ToToken(o)["__ref"])),
        }));
        file[ActiveKey] = new JObject(MarkedObjects().Select(marked => new JProperty(marked.key, marked.go.activeSelf)));
        foreach (var (key, component, type) in SavedComponents())
            file[key] = ES3Writer.Root(component, type);
        ES3File.Write(settings.path, file);
    }

    public void Load()
    {
        JObject file = ES3File.Read(settings.path);
        if (file == null) return;
        List<GameObject> live = PrefabCopies();
        foreach (JToken saved in file[PrefabsKey] as JArray ?? new JArray())
        {
            long id = (long)saved["prefab"];
            GameObject copy = live.FirstOrDefault(c => c.GetComponent<ES3Prefab>().prefabId == id);
            if (copy != null) live.Remove(copy);
            else
            {
                GameObject prefab = EngineHost.objects.First(go => go.isPrefab && !go.destroyed && go.GetComponent<ES3Prefab>()?.prefabId == id);
                var parent = (GameObject)ES3Refs.Resolve(saved["parent"], typeof(GameObject));
                copy = UnityEngine.Object.Instantiate(prefab, parent != null ? parent.transform : null);
                (copy.transform.position, copy.transform.eulerAngles) = (Vector(saved["position"]), Vector(saved["rotation"]));
            }
            foreach (var (token, obj) in saved["refs"].Zip(Tree(copy))) ES3Refs.Register((string)token, obj);
        }
        foreach (var (key, go) in MarkedObjects())
            if (file[ActiveKey]?[key] is JToken active) go.SetActive((bool)active);
        foreach (var (key, component, type) in SavedComponents())
        {
            if (file[key] == null) continue;
            try { type.ReadInto<Component>(new ES3Reader(file[key]), component); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    static List<GameObject> PrefabCopies() => EngineHost.AllObjects.Where(go => go.GetComponent<ES3Prefab>() != null).ToList();

    static JArray Vector(Vector3 v) => new JArray(v.x, v.y, v.z);

    static Vector3 Vector(JToken saved) => new Vector3((float)saved[0], (float)saved[1], (float)saved[2]);

    /// <summary>The objects marked with ES3AutoSave, each keyed by its name and its order among the same.</summary>
    static List<(string key, GameObject go)> MarkedObjects()
    {
        var counts = new Dictionary<string, int>();
        return EngineHost.AllObjects.Where(go => go.GetComponent<ES3AutoSave>() != null).Select(go =>
        {
            counts.TryGetValue(go.name, out int n);
            counts[go.name] = n + 1;
            return (go.name + "/" + n, go);
        }).ToList();
    }

    /// <summary>A copy's objects and components, in the same order in every copy of its prefab.</summary>
    static IEnumerable<UnityEngine.Object> Tree(GameObject go) =>
        new UnityEngine.Object[] { go }.Concat(go.GetComponents<Component>())
            .Concat(Enumerable.Range(0, go.transform.childCount).SelectMany(i => Tree(go.transform.GetChild(i).gameObject)));

    static List<(string, Component, ES3Type)> SavedComponents()
    {
        var found = new List<(string, Component, ES3Type)>();
        var counts = new Dictionary<string, int>();
        foreach (GameObject go in EngineHost.AllObjects.ToList())
        {
            bool marked = go.GetComponent<ES3AutoSave>() != null;
            foreach (Component c in go.GetComponents<Component>())
                if (c != null && !(c is ES3AutoSave) && ES3TypeMgr.GetOrCreateES3Type(c.GetType()) is ES3Type type
                    && (type is ES3ComponentType || marked && c is MonoBehaviour))
                {
                    string key = go.name + "/" + c.GetType().FullName;
                    counts.TryGetValue(key, out int n);
                    counts[key] = n + 1;
                    found.Add((key + "/" + n, c, type));
                }
        }
        return found;
    }
}

/// <summary>Reading and writing the save files.</summary>
internal static class ES3File
{
    internal static string FullPath(string path) => Path.Combine(Application.persistentDataPath, path);

    internal static JObject Read(string path)
    {
        string full = FullPath(path);
        if (!File.Exists(full)) return null;
        using var reader = new JsonTextReader(new StringReader(File.ReadAllText(full))) { DateParseHandling = DateParseHandling.None };
        return JObject.Load(reader);
    }

    internal static void Write(string path, JObject file)
    {
        string full = FullPath(path);
        Directory.CreateDirectory(Path.GetDirectoryName(full));
        File.WriteAllText(full, file.ToString(Formatting.Indented));
    }
}

/// <summary>Fields marked so are not saved.</summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class ES3NonSerializable : Attribute { }

/// <summary>Private fields marked so are saved as public ones are.</summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Field | AttributeTargets.Property)]
public class ES3Serializable : Attribute { }

/// <summary>Names the members a generated converter saves; informative only.</summary>
[AttributeUsage(AttributeTargets.Class)]
public class ES3PropertiesAttribute : Attribute
{
    public ES3PropertiesAttribute(params string[] members) { }
}
