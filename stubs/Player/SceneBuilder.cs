// The start (stand-in for the Unity player): the build list and what each scene holds. Engine scenes are not
// written; a scene here is the list of the project's components that it carries, each on its own object, with the
// reference fields a scene would fill given blank placeholders of their type. Tests build their scenes with it too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class SceneBuilder
{
    /// <summary>Build index order: 0 the start screen, 1 the menu, then the game scenes.</summary>
    public static readonly string[] BuildList = { "StartScreen", "MenuScene", "Tutorial", "TutorialFather", "SampleScene", "Fair", "Fair2" };

    static readonly Type[] Handlers =
    {
        typeof(GameHandler), typeof(SpawnHandler), typeof(InterfaceHandler), typeof(EventHandler), typeof(DecisionReader),
        typeof(FactionScript), typeof(PlotHandler), typeof(SpellsHandler), typeof(DialogueManager),
        typeof(SaveHandler), typeof(ComplexOrdersHandler), typeof(GlobalOrdersHandler), typeof(ResourcesAdder),
        typeof(SeasonsHandler), typeof(CheatsHandler), typeof(TutorialHandler),
    };

    /// <summary>The objects of each scene: each entry is one GameObject with these components, named after the first.</summary>
    public static readonly Dictionary<string, Type[][]> Scenes = new Dictionary<string, Type[][]>
    {
        ["StartScreen"] = new[] { new[] { typeof(StartscreenScript), typeof(AudioSource) } },
        ["MenuScene"] = new[] { new[] { typeof(MenuScript), typeof(AudioSource) }, new[] { typeof(MenuSaveHandler) } },
        ["Tutorial"] = GameScene(),
        ["TutorialFather"] = GameScene(),
        ["SampleScene"] = GameScene(new[] { typeof(TentScript), typeof(SpriteRenderer) }, new[] { typeof(SignScript), typeof(SpriteRenderer), typeof(Animator) },
            new[] { typeof(BuildRoom), typeof(SpriteRenderer), typeof(BoxCollider2D) },
            new[] { typeof(SmithScript), typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D), typeof(AudioSource) }),
        ["Fair"] = GameScene(),
        ["Fair2"] = GameScene(),
    };

    static Type[][] GameScene(params Type[][] sceneObjects)
    {
        var list = new List<Type[]> { new[] { typeof(CameraController), typeof(QuestsHandler), typeof(DayNightHandler), typeof(PorterContainer) } };
        list.AddRange(Handlers.Select(t => new[] { t }));
        list.Add(new[] { typeof(AudioController), typeof(AudioSource) });
        list.AddRange(sceneObjects);
        return list.ToArray();
    }

    /// <summary>Tags the scripts look their scene objects up by.</summary>
    static readonly Dictionary<Type, string> Tags = new Dictionary<Type, string>
    {
        [typeof(TentScript)] = "tent", [typeof(SmithScript)] = "smith",
    };

    /// <summary>The game scenes' objects whose scripts the auto save writes (they carry ES3AutoSave).</summary>
    static readonly HashSet<Type> AutoSaved = new HashSet<Type>
    {
        typeof(GameHandler), typeof(ResourcesAdder), typeof(SeasonsHandler), typeof(FactionScript), typeof(SpellsHandler),
    };

    /// <summary>Components a scene object referenced by a field carries beside the field's own type.</summary>
    static readonly Dictionary<(Type, string), Type[]> Carries = new Dictionary<(Type, string), Type[]>
    {
        [(typeof(StartscreenScript), "apprentice")] = new[] { typeof(Animator) },
        [(typeof(InterfaceHandler), "factionsBackground")] = new[] { typeof(UnityEngine.UI.Image) },
        [(typeof(SmithScript), "smithUI")] = new[] { typeof(AnchorUI) },
    };

    /// <summary>Scene data: the scene-set lists and tables the code indexes by a level, an index or a key it keeps
    /// (TentScript.levelSprites[tentLevel]), each given blank entries (blank assets, default-valued numbers) enough for
    /// those indices. A number is how many; (number, field) also numbers each entry's field by its place, for lists
    /// whose entries the code finds by that field (a skill by its type, a spell by its index).</summary>
    static readonly Dictionary<(Type, string), object> SceneData = new Dictionary<(Type, string), object>
    {
        [(typeof(TentScript), "levelSprites")] = 3, [(typeof(TentScript), "anvilSprites")] = 3, [(typeof(TentScript), "chestSprites")] = 3,
        [(typeof(InterfaceHandler), "seasonTextures")] = 4,
        [(typeof(InterfaceHandler), "speedButtons")] = 2,
        [(typeof(InterfaceHandler), "factionsButtons")] = 2, [(typeof(InterfaceHandler), "factionsForegrounds")] = 2,
        [(typeof(PlotHandler), "keyChoices")] = 2,
        [(typeof(AudioController), "soundtracks")] = 1,
        [(typeof(DialogueManager), "portraitsList")] = 1,
        [(typeof(Portrait), "rightPortraits")] = 1,
        [(typeof(GameHandler), "roomsBuilt")] = 1,
        [(typeof(GameHandler), "names")] = 2,
        [(typeof(GameHandler), "equipment")] = 1,
        [(typeof(GameHandler), "traits")] = (Enum.GetValues(typeof(TraitsType)).Length, "type"),
        [(typeof(SmithScript), "skillLevels")] = (Enum.GetValues(typeof(SkillType)).Length, "type"),
        [(typeof(SpellsHandler), "factionSpells")] = (Func<object>)(() =>
            new[] { FactionsEnum.BANDITS, FactionsEnum.ENGLAND, FactionsEnum.FRANCE, FactionsEnum.CHURCH, FactionsEnum.WITCHES }
                .ToDictionary(f => f, f => (List<Spell>)Blanks(typeof(List<Spell>), 6, "index", null, 0))),
    };

    /// <summary>Sets the build list and fills each scene as it loads.</summary>
    public static void Install()
    {
        EngineHost.SetBuildList(BuildList);
        EngineHost.SceneFiller = Fill;
    }

    public static void Fill(Scene scene)
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        new GameObject("WorldCanvas").AddComponent<Canvas>();
        new GameObject("ResourcesCanvas").AddComponent<Canvas>();

        var made = new List<Component>();
        if (Scenes.TryGetValue(scene.name, out Type[][] objects))
            foreach (Type[] types in objects)
            {
                GameObject go = types[0] == typeof(CameraController) ? camera : new GameObject(types[0].Name);
                if (Tags.TryGetValue(types[0], out string tag)) go.tag = tag;
                if (AutoSaved.Contains(types[0])) go.AddComponent<ES3AutoSave>();
                foreach (Type t in types) made.Add(go.GetComponent(t) ?? go.AddComponent(t));
            }
        foreach (Component c in made) FillFields(c, c.gameObject);
    }

    // ------------------------------------------------------------------ placeholders

    static readonly Dictionary<Type, GameObject> prefabs = new Dictionary<Type, GameObject>();

    /// <summary>Gives every serialized field that a scene would fill, and that the code left empty, a blank placeholder
    /// of its type: lists, arrays and dictionaries empty, strings empty, assets blank, engine components on a child
    /// object, project components the scene's own instance or else a template object carrying one.</summary>
    public static void FillFields(object target, GameObject owner, int depth = 0)
    {
        if (depth > 6) return;
        for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                if (SceneData.TryGetValue((t, f.Name), out object data))
                {
                    f.SetValue(target, data is int count ? Blanks(f.FieldType, count, null, owner, depth)
                        : data is ValueTuple<int, string> numbered ? Blanks(f.FieldType, numbered.Item1, numbered.Item2, owner, depth)
                        : ((Func<object>)data)());
                    continue;
                }
                if (f.GetValue(target) is object current && !(current is Object o && o == null)) continue;
                object value = Placeholder(f.FieldType, f.Name, owner, depth);
                if (value == null) continue;
                f.SetValue(target, value);
                if (value is Component c && Carries.TryGetValue((t, f.Name), out Type[] extra))
                    foreach (Type e in extra) if (c.gameObject.GetComponent(e) == null) c.gameObject.AddComponent(e);
            }
    }

    static object Placeholder(Type type, string name, GameObject owner, int depth)
    {
        if (type == typeof(string)) return "";
        if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
        if (type.IsGenericType && typeof(IEnumerable).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface) return Activator.CreateInstance(type);
        if (type == typeof(GameObject)) return Child(owner, name);
        if (type == typeof(Transform) || type == typeof(RectTransform))
        {
            GameObject child = Child(owner, name);
            return type == typeof(RectTransform) ? child.AddComponent<RectTransform>() : child.transform;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            if (type.Assembly == typeof(Object).Assembly)
            {
                Type concrete = type.IsAbstract ? type.Assembly.GetTypes().FirstOrDefault(x => type.IsAssignableFrom(x) && !x.IsAbstract) : type;
                return concrete == null ? null : Child(owner, name).AddComponent(concrete);
            }
            if (type.IsAbstract) return null;
            Object existing = EngineHost.AllObjects.Select(go => (Object)go.GetComponent(type)).FirstOrDefault(c => c != null);
            return existing != null ? existing : Template(type, depth).GetComponent(type);
        }
        if (typeof(Object).IsAssignableFrom(type))
            return type.IsAbstract ? null : Activator.CreateInstance(type, true);
        if (!type.IsValueType && !type.IsAbstract && !type.IsInterface && type.IsDefined(typeof(SerializableAttribute), false)
            && type.GetConstructor(Type.EmptyTypes) != null)
        {
            object value = Activator.CreateInstance(type);
            FillFields(value, owner, depth + 1);
            return value;
        }
        return null;
    }

    /// <summary>A list or array of that many blank entries of its element type, the key field (if any) of each
    /// numbered by its place.</summary>
    static object Blanks(Type type, int count, string key, GameObject owner, int depth)
    {
        Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
        var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
        for (int i = 0; i < count; i++)
        {
            object entry = Placeholder(element, element.Name, owner, depth) ?? (element.IsValueType ? Activator.CreateInstance(element) : null);
            FieldInfo field = key == null ? null : element.GetField(key);
            field?.SetValue(entry, field.FieldType.IsEnum ? Enum.ToObject(field.FieldType, i) : i);
            list.Add(entry);
        }
        if (!type.IsArray) return list;
        Array array = Array.CreateInstance(element, count);
        list.CopyTo(array, 0);
        return array;
    }

    static GameObject Child(GameObject owner, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(owner.transform);
        return go;
    }

    /// <summary>A prefab-like template carrying one project component (kept out of the scene; Instantiate copies it).</summary>
    static GameObject Template(Type type, int depth)
    {
        if (prefabs.TryGetValue(type, out GameObject go) && go != null) return go;
        go = new GameObject(type.Name);
        EngineHost.MakePrefab(go);
        prefabs[type] = go;
        FillFields(go.AddComponent(type), go, depth + 1);
        return go;
    }
}
