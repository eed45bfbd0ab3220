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

public static partial class SceneBuilder
{
    /// <summary>Each part of the scenes adds its objects, prefabs and data to the tables below, in its own file.</summary>
    static SceneBuilder()
    {
        Smithy();
        Visitors();
        Events();
        Christmas();
    }

    static partial void Smithy();     // SceneBuilder.Smithy.cs: SampleScene's smithy (tent, rooms, furniture, market, workers)
    static partial void Visitors();   // SceneBuilder.Visitors.cs: the visitors, the menu, the fairs and the tutorials
    static partial void Events();     // SceneBuilder.Events.cs: the events at their ids
    static partial void Christmas();  // SceneBuilder.Christmas.cs: the Christmas build's scene

    /// <summary>Run after a scene is filled (its fields given), before Awake: what a part sets up on the scene's objects.</summary>
    static readonly List<Action<Scene>> AfterFill = new List<Action<Scene>>();

    /// <summary>Build index order: 0 the start screen, 1 the menu, then the game scenes.</summary>
    public static readonly string[] BuildList = { "StartScreen", "MenuScene", "Tutorial", "TutorialFather", "SampleScene", "Fair", "Fair2", "Christmas" };

    static readonly Type[] Handlers =
    {
        typeof(GameHandler), typeof(SpawnHandler), typeof(InterfaceHandler), typeof(EventHandler), typeof(DecisionReader),
        typeof(PlotHandler), typeof(FactionScript), typeof(SpellsHandler), typeof(DialogueManager),
        typeof(SaveHandler), typeof(ComplexOrdersHandler), typeof(GlobalOrdersHandler), typeof(ResourcesAdder),
        typeof(SeasonsHandler), typeof(CheatsHandler), typeof(TutorialHandler), typeof(TraitsTextures), typeof(ModifiersTextures),
    };

    /// <summary>The objects of each scene: each entry is one GameObject with these components, named after the first.</summary>
    public static readonly Dictionary<string, Type[][]> Scenes = new Dictionary<string, Type[][]>
    {
        ["StartScreen"] = new[] { new[] { typeof(StartscreenScript), typeof(AudioSource) } },
        ["MenuScene"] = new[] { new[] { typeof(MenuScript), typeof(AudioSource) }, new[] { typeof(MenuSaveHandler) }, new[] { typeof(SocialButton) } },
        ["Tutorial"] = GameScene(),
        ["TutorialFather"] = GameScene(new[] { typeof(SignScript), typeof(SpriteRenderer), typeof(Animator) }),
        ["SampleScene"] = GameScene(new[] { typeof(TentScript), typeof(SpriteRenderer) }, new[] { typeof(SignScript), typeof(SpriteRenderer), typeof(Animator) },
            new[] { typeof(BuildRoom), typeof(SpriteRenderer), typeof(BoxCollider2D) },
            new[] { typeof(SmithScript), typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D), typeof(AudioSource) }),
        ["Fair"] = GameScene(new[] { typeof(FairArtsController) }),
        ["Fair2"] = GameScene(new[] { typeof(FairArtsController) }),
    };

    /// <summary>Adds objects to a scene (each entry one GameObject with these components).</summary>
    static void AddTo(string scene, params Type[][] objects) => Scenes[scene] = Scenes[scene].Concat(objects).ToArray();

    static Type[][] GameScene(params Type[][] sceneObjects)
    {
        var list = new List<Type[]> { new[] { typeof(CameraController), typeof(QuestsHandler), typeof(DayNightHandler), typeof(PorterContainer) } };
        list.AddRange(Handlers.Select(t => new[] { t }));
        list.Add(new[] { typeof(AudioController), typeof(AudioSource) });
        list.Add(new[] { typeof(SettingsManager) });
        list.AddRange(sceneObjects);
        return list.ToArray();
    }

    /// <summary>Tags the scripts look their scene objects up by.</summary>
    static readonly Dictionary<Type, string> Tags = new Dictionary<Type, string>
    {
        [typeof(SmithScript)] = "smith", [typeof(MidgetScript)] = "headman",
    };

    /// <summary>The game scenes' objects whose scripts the auto save writes (they carry ES3AutoSave).</summary>
    static readonly HashSet<Type> AutoSaved = new HashSet<Type>
    {
        typeof(GameHandler), typeof(ResourcesAdder), typeof(SeasonsHandler), typeof(FactionScript), typeof(SpellsHandler),
        typeof(SmithScript), typeof(DialogueManager),
    };

    /// <summary>Components a scene object referenced by a field carries beside the field's own type.</summary>
    static readonly Dictionary<(Type, string), Type[]> Carries = new Dictionary<(Type, string), Type[]>
    {
        [(typeof(StartscreenScript), "apprentice")] = new[] { typeof(Animator) },
        [(typeof(InterfaceHandler), "factionsBackground")] = new[] { typeof(UnityEngine.UI.Image) },
        [(typeof(SmithScript), "smithUI")] = new[] { typeof(AnchorUI) },
        [(typeof(InterfaceHandler), "orderPrefab")] = new[] { typeof(CanvasGroup), typeof(RectTransform) },
        [(typeof(InterfaceHandler), "ordersList")] = new[] { typeof(UnityEngine.UI.HorizontalLayoutGroup) },
        [(typeof(InterfaceHandler), "workerEquipmentPrefab")] = new[] { typeof(RectTransform) },
        [(typeof(FactionScript), "ambassador")] = new[] { typeof(AudioSource), typeof(Animator) },
        [(typeof(SpawnHandler), "beggar")] = new[] { typeof(Animator) },
    };

    /// <summary>Prefabs a GameObject field spawns copies of (the visitors the handlers send): a template carrying these
    /// components, kept out of the scene.</summary>
    static readonly Dictionary<(Type, string), Type[]> Prefabs = new Dictionary<(Type, string), Type[]>
    {
        [(typeof(SpawnHandler), "headman")] = new[] { typeof(MidgetScript), typeof(Animator) },
        // A hired worker is the scene's worker again; the doctor comes when an ill worker needs him.
        [(typeof(SpawnHandler), "smith")] = new[] { typeof(SmithScript), typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D), typeof(AudioSource) },
        [(typeof(SpawnHandler), "doctor")] = new[] { typeof(HealerScript), typeof(Animator) },
        // The thief the Bandits send after a refused tax (FactionScript.SpawnBandit).
        [(typeof(FactionScript), "bandit")] = new[] { typeof(BanditScript), typeof(Animator), typeof(AudioSource) },
    };

    /// <summary>A scene object's own child a field names, carrying these components (a worker's buff effect, which
    /// SmithScript.Awake finds among its children).</summary>
    static readonly Dictionary<(Type, string), Type[]> OwnChildren = new Dictionary<(Type, string), Type[]>
    {
        [(typeof(SmithScript), "buff")] = new[] { typeof(BuffScript), typeof(SpriteRenderer), typeof(Animator) },
    };

    /// <summary>Panels a scene keeps closed until the game opens them.</summary>
    static readonly HashSet<(Type, string)> Closed = new HashSet<(Type, string)>
    {
        (typeof(InterfaceHandler), "modifierInfoCanvas"), (typeof(InterfaceHandler), "equipmentCanvas"),
        (typeof(InterfaceHandler), "deathCanvas"), (typeof(InterfaceHandler), "finalCanvas"),   // the end screens
    };

    /// <summary>Scene data: the scene-set lists and tables the code indexes by a level, an index or a key it keeps
    /// (TentScript.levelSprites[tentLevel]), each given blank entries (blank assets, default-valued numbers) enough for
    /// those indices. A number is how many; (number, field) also numbers each entry's field by its place, for lists
    /// whose entries the code finds by that field (a skill by its type, a spell by its index); a function of the component
    /// gives a list made of its other entries.</summary>
    static readonly Dictionary<(Type, string), object> SceneData = new Dictionary<(Type, string), object>
    {
        [(typeof(TentScript), "levelSprites")] = 4, [(typeof(TentScript), "anvilSprites")] = 4, [(typeof(TentScript), "chestSprites")] = 4,   // levels 0-3
        [(typeof(InterfaceHandler), "seasonTextures")] = 4,
        // Pause, play and fast (InterfaceHandler.SetTime, GameHandler.SetTime), each with its pressed image.
        [(typeof(InterfaceHandler), "speedButtons")] = 3, [(typeof(InterfaceHandler), "speedButtonsPressed")] = 3,
        [(typeof(InterfaceHandler), "factionsButtons")] = 2, [(typeof(InterfaceHandler), "factionsForegrounds")] = 2,
        // The story choices of each chapter, under the names the fairs keep for the run (PlotHandler.Start, FactionScript).
        [(typeof(PlotHandler), "keyChoices")] = (Func<object>)(() => new List<Dictionary<string, PlotStatus>>
        {
            new[] { "FrenchOrder", "OliviaOrder", "OliviaOrderEarrings", "FinleyOrder", "BanditsOrder", "FairWin", "AntonioOrder", "BaronOrder",
                "BaronOrderEngrave", "EnglishOrder" }.ToDictionary(k => k, k => PlotStatus.NONE),
            new[] { "BanditsBag", "BanditsOrder", "BaronOrder", "BaronSecondOrder", "FrenchOrder", "OliviaNecklace", "FinleyOrder",
                "MonksThirdOrder", "WitchesThirdOrder", "FairFactionMonks", "FairWin", "JeanPari", "MonksOrder", "MonksSecondOrder",
                "OliviaScalpels", "WitchesOrder", "WitchesSecondOrder" }.ToDictionary(k => k, k => PlotStatus.NONE),
        }),
        // A decision's consequence pictures and texts, by the place Decision.AddConsequences gives each (coins 0-1, fames
        // 2-20, ore 21-22), and one per modifier title after NONE.
        [(typeof(EventHandler), "changesTextures")] = 23, [(typeof(EventHandler), "changesDescriptions")] = 23,
        [(typeof(EventHandler), "modifierTextures")] = Enum.GetValues(typeof(GlobalTitles)).Length - 1,
        [(typeof(EventHandler), "modifierDescriptions")] = Enum.GetValues(typeof(GlobalTitles)).Length - 1,
        [(typeof(Portrait), "rightPortraits")] = 1,
        [(typeof(GameHandler), "roomsBuilt")] = 9,   // rooms up to index 8 (NPCScript.QueueSetter, HorseScript, SpawnHeadman)
        // A portrait (and an ill one) for each worker look up to 5: the story workers' 2-4 and the first look SmithsAdder
        // offers for hire (it draws looks from 5 up); a hired look above 4 takes its animator from the worker's controllers.
        [(typeof(GameHandler), "portraits")] = 6, [(typeof(GameHandler), "illPortraits")] = 6,
        [(typeof(SmithScript), "controllers")] = 1,
        // A worker's row in the equipment panel: a slot (the tool's picture on it) for each tool the worker keeps, its
        // basic one and one more, side by side (a tool dragged onto one lands there).
        [(typeof(WorkerEquipmentUI), "equipmentList")] = (Func<object, object>)(row => Enumerable.Range(0, 2).Select(i =>
        {
            GameObject slot = Child(((Component)row).gameObject, "Slot" + i);
            slot.AddComponent<RectTransform>().anchoredPosition = new Vector2(100f * i, 0f);
            Child(slot, "Picture").AddComponent<UnityEngine.UI.Image>();
            FillFields(slot.AddComponent<EquipmentChoiceUI>(), slot);
            return slot.AddComponent<CanvasGroup>();
        }).ToList()),
        // A trait takes its type again from typeSetter when a worker starts with it (Initialize).
        [(typeof(GameHandler), "traits")] = (Enum.GetValues(typeof(TraitsType)).Length, "type,typeSetter"),
        [(typeof(SmithScript), "skillLevels")] = ((int)SkillType.LOGS + 1, "type"),   // IRON names SMITH again
        // A worker's icons: a trait's by its type (a random trait is drawn from their count), a modifier's by its
        // typeSetter, an emotion's by the numbers SmithScript.SetEmotions is given (0-11).
        [(typeof(TraitsTextures), "textures")] = Enum.GetValues(typeof(TraitsType)).Length,
        [(typeof(ModifiersTextures), "textures")] = Enum.GetValues(typeof(ModifiersType)).Length,
        [(typeof(EmotionsUI), "emotionSprites")] = 12,
        // The spells' own pictures: a new game numbers each spell by its picture's place here, a loaded one looks it up.
        [(typeof(SpellsHandler), "pictures")] = (Func<object, object>)(handler =>
            ((SpellsHandler)handler).factionSpells.Values.SelectMany(spells => spells).Select(spell => spell.picture).ToList()),
        // The equipment panel's worker rows, one under another (InterfaceHandler.UpdateWorkers: three at a time), each a UI
        // object, the list on the screen's middle.
        [(typeof(InterfaceHandler), "workersList")] = (Func<object, object>)(ui =>
        {
            GameObject list = Child(((Component)ui).gameObject, "workersList");
            list.AddComponent<UnityEngine.UI.VerticalLayoutGroup>();
            list.transform.position = new Vector3(960f, 640f, 0f);
            return list.transform;
        }),
        [(typeof(InterfaceHandler), "filterButtons")] = 4, [(typeof(InterfaceHandler), "openFilterButtons")] = 4,   // by OrderFilter
        // A customer's order picks the item's small picture by the item's place in its item file (one item).
        [(typeof(NPCScript), "portraits")] = 18,
        [(typeof(NPCScript), "emotionsTextures")] = (int)CustomerEmotions.NONE + 1,
        [(typeof(NPCScript), "pleasedSounds")] = 1, [(typeof(NPCScript), "displeasedSounds")] = 1,
        // The trading house's goods, by the faction name and tier GlobalOrder keys them with ("England1" to "Witches3"): an
        // iron item each, named with its faction as the order finds it on load, valued as the customers' items.
        [(typeof(GlobalOrdersHandler), "items")] = (Func<object>)(() =>
            new[] { "England", "France", "Bandits", "Church", "Witches" }.SelectMany(f => Enumerable.Range(1, 3).Select(tier => (f, tier)))
                .ToDictionary(k => k.f + k.tier, k => new List<Item> { new Item { name = "IronItems (" + k.f + ")", minValue = 1, maxValue = 1,
                    minCost = 10, maxCost = 10, minTrade = 1, maxTrade = 1, time = 10 } })),
    };

    /// <summary>Fields a scene leaves empty: the game sets them as it plays (the furniture a worker works at).</summary>
    static readonly HashSet<(Type, string)> Empty = new HashSet<(Type, string)>
    {
        (typeof(SmithScript), "workObject"),
        // What the player picks to build, restyle, sell or throw away.
        (typeof(GameHandler), "roomToBuild"), (typeof(GameHandler), "roomToCustomize"), (typeof(GameHandler), "bookshelfToFill"),
        (typeof(GameHandler), "itemToSell"), (typeof(GameHandler), "foodToThrow"), (typeof(GameHandler), "candleToThrow"),
        // A worker's pay or a ruler's tax being asked, the beggar sitting by the smithy, and what a thief goes for.
        (typeof(FactionScript), "scotSmith"), (typeof(FactionScript), "currentBeggar"),
        (typeof(BanditScript), "furniture"), (typeof(BanditScript), "exit"), (typeof(BanditScript), "ladder"),
    };

    /// <summary>A child a template carries, with these components (a button's label, a worker's emotion bubble).</summary>
    static readonly Dictionary<Type, Type[]> TemplateChildren = new Dictionary<Type, Type[]>
    {
        [typeof(SaveButtonScript)] = new[] { typeof(TMPro.TextMeshProUGUI) },
        [typeof(AnchorUI)] = new[] { typeof(EmotionsUI), typeof(RectTransform) },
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
        var ui = new GameObject("ResourcesCanvas");
        ui.AddComponent<Canvas>();
        ui.AddComponent<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight = 1f;   // on height; the options match a narrow screen on width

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
        foreach (Action<Scene> after in AfterFill) after(scene);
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
                if (Empty.Contains((t, f.Name))) continue;
                if (SceneData.TryGetValue((t, f.Name), out object data))
                {
                    f.SetValue(target, data is int count ? Blanks(f.FieldType, count, null, owner, depth)
                        : data is ValueTuple<int, string> numbered ? Blanks(f.FieldType, numbered.Item1, numbered.Item2, owner, depth)
                        : data is Func<object, object> of ? of(target)
                        : ((Func<object>)data)());
                    continue;
                }
                if (f.GetValue(target) is object current && !(current is Object o && o == null)) continue;
                if (Prefabs.TryGetValue((t, f.Name), out Type[] parts))
                {
                    f.SetValue(target, Prefab(f.Name, parts, depth));
                    continue;
                }
                if (OwnChildren.TryGetValue((t, f.Name), out Type[] own))
                {
                    GameObject child = Child(owner, f.Name);
                    foreach (Type part in own) child.AddComponent(part);
                    f.SetValue(target, child.GetComponent(f.FieldType));
                    continue;
                }
                object value = Placeholder(f.FieldType, f.Name, owner, depth);
                if (value == null) continue;
                f.SetValue(target, value);
                if (value is Component c && Carries.TryGetValue((t, f.Name), out Type[] extra))
                    foreach (Type e in extra) if (c.gameObject.GetComponent(e) == null) c.gameObject.AddComponent(e);
                if (Closed.Contains((t, f.Name))) (value as GameObject ?? ((Component)value).gameObject).SetActive(false);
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
        {
            if (type.IsAbstract) return null;
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
        if (!type.IsValueType && !type.IsAbstract && !type.IsInterface && type.IsDefined(typeof(SerializableAttribute), false)
            && type.GetConstructor(Type.EmptyTypes) != null)
        {
            object value = Activator.CreateInstance(type);
            FillFields(value, owner, depth + 1);
            return value;
        }
        return null;
    }

    /// <summary>A list or array of that many blank entries of its element type, the key fields (if any, comma-separated)
    /// of each numbered by its place.</summary>
    static object Blanks(Type type, int count, string key, GameObject owner, int depth)
    {
        Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
        var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
        for (int i = 0; i < count; i++)
        {
            object entry = Placeholder(element, element.Name, owner, depth) ?? (element.IsValueType ? Activator.CreateInstance(element) : null);
            foreach (FieldInfo field in (key ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(element.GetField))
                field.SetValue(entry, field.FieldType.IsEnum ? Enum.ToObject(field.FieldType, i) : i);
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

    static readonly Dictionary<string, GameObject> prefabObjects = new Dictionary<string, GameObject>();

    /// <summary>A prefab-like template carrying these components, named after the field.</summary>
    static GameObject Prefab(string name, Type[] parts, int depth)
    {
        if (prefabObjects.TryGetValue(name, out GameObject go) && go != null) return go;
        go = new GameObject(name);
        EngineHost.MakePrefab(go);
        prefabObjects[name] = go;
        if (Tags.TryGetValue(parts[0], out string tag)) go.tag = tag;
        foreach (Type part in parts) go.AddComponent(part);
        foreach (Type part in parts) FillFields(go.GetComponent(part), go, depth + 1);
        return go;
    }

    /// <summary>A prefab-like template carrying one project component (kept out of the scene; Instantiate copies it).</summary>
    static GameObject Template(Type type, int depth)
    {
        if (prefabs.TryGetValue(type, out GameObject go) && go != null) return go;
        go = new GameObject(type.Name);
        EngineHost.MakePrefab(go);
        prefabs[type] = go;
        if (TemplateChildren.TryGetValue(type, out Type[] children))
        {
            GameObject child = Child(go, children[0].Name);
            foreach (Type c in children) child.AddComponent(c);
            foreach (Type c in children) if (c.Assembly != typeof(Object).Assembly) FillFields(child.GetComponent(c), child, depth + 1);
        }
        FillFields(go.AddComponent(type), go, depth + 1);
        return go;
    }
}
