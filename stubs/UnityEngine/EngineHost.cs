// Stand-in for the Unity engine (UnityEngine): the player's side — the object registry, the messages sent to scripts,
// the frame loop and the small API the console player and the tests drive it with. Not part of Unity's API; draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float DefaultStep = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();          // live, creation order
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(); // live, creation order
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        /// <summary>While above zero, Awake/OnEnable wait (a scene being filled, an object being copied).</summary>
        internal static int deferActivation;

        // ---------------------------------------------------------------- host API

        /// <summary>Fills a scene as it loads; Awake/OnEnable of what it creates run after it returns, in creation order.</summary>
        public static Action<Scene> SceneFiller;
        /// <summary>Raised each frame after coroutines, before LateUpdate (plug-ins such as tweens hook here).</summary>
        public static event Action FrameUpdate;
        /// <summary>Raised at the end of <see cref="Reset"/> so plug-ins can drop their own state.</summary>
        public static event Action Resetting;
        /// <summary>Every Debug line: level ("Log", "Warning", "Error", "Exception") and text.</summary>
        public static event Action<string, string> Logged;

        public static bool QuitRequested { get; internal set; }
        public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;
        public static string PersistentDataPath { get => Application.persistentDataPath; set => Application.SetPersistentDataPath(value); }

        /// <summary>Live scene objects (not destroyed, inactive included, prefabs left out), in creation order.</summary>
        public static IEnumerable<GameObject> AllObjects => objects.Where(go => !go.destroyed && !go.transform.root.gameObject.isPrefab).ToArray();

        /// <summary>Turns a root object into a prefab-like template: it stays out of the scene (no messages, not found,
        /// kept across scene loads) while Instantiate makes live, active copies of it.</summary>
        public static void MakePrefab(GameObject go)
        {
            if (go.transform.parent != null) throw new ArgumentException("Only a root object can be a prefab.");
            bool was = go.activeInHierarchy;
            go.isPrefab = true;
            HierarchyChanged(go, was);
        }

        public static void SetBuildList(params string[] sceneNames)
        {
            SceneManager.buildList.Clear();
            SceneManager.buildList.AddRange(sceneNames);
        }

        /// <summary>Loads a scene now (outside a frame), e.g. the first one.</summary>
        public static void LoadScene(string name)
        {
            int index = SceneManager.buildList.IndexOf(name);
            if (index < 0) throw new ArgumentException("Scene '" + name + "' is not in the build list.");
            LoadScene(index);
        }
        public static void LoadScene(int index)
        {
            if (index < 0 || index >= SceneManager.buildList.Count) throw new ArgumentOutOfRangeException(nameof(index));
            PerformLoad(index);
            ProcessDestroys();
        }

        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Step(DefaultStep); }
        public static void Step() => Step(DefaultStep);

        /// <summary>One frame: time → Start → Update → Invoke → coroutines → FrameUpdate → LateUpdate → OnGUI →
        /// end-of-frame coroutines → destroys → pending scene load.</summary>
        public static void Step(float dt)
        {
            Time.Advance(dt);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.awoken && !mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator routine && !mb.destroyed && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
                }
            SendMouseEvents();
            Send("Update");
            RunInvokes();
            RunCoroutines(false);
            if (FrameUpdate != null)
                foreach (Action hook in FrameUpdate.GetInvocationList())
                    try { hook(); } catch (Exception e) { Debug.LogException(e); }
            Send("LateUpdate");
            Send("OnGUI");
            RunCoroutines(true);
            ProcessDestroys();
            if (SceneManager.pendingLoad >= 0)
            {
                PerformLoad(SceneManager.pendingLoad);
                ProcessDestroys();
            }
            Input.EndFrame();
        }

        /// <summary>Destroys every object at once (no messages) and clears scenes, SceneFiller, Logged handlers, time, input,
        /// invokes, coroutines, the PlayerPrefs cache and Random (seed 0), so each test starts clean. FrameUpdate and
        /// Resetting handlers (plug-ins) stay.</summary>
        public static void Reset(string persistentDataPath)
        {
            foreach (GameObject go in objects.ToArray()) Forget(go);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            deferActivation = 0;
            SceneManager.Reset();
            SceneFiller = null;
            Logged = null;
            Time.Reset(); Input.Reset(); Screen.Reset();
            Random.InitState(0);
            QuitRequested = false;
            pointed = mouseOver = null;
            mouseOnScreen = false;
            SystemLanguage = SystemLanguage.English;
            Application.SetPersistentDataPath(persistentDataPath);
            PlayerPrefs.Reset();
            Resetting?.Invoke();
        }

        /// <summary>Puts the mouse at a screen point (origin bottom left) over that object, or, with none named, over the
        /// object whose box collider lies under the point.</summary>
        public static void HostPoint(Vector3 screenPoint, GameObject over)
        {
            Input.HostSetMousePosition(screenPoint);
            (pointed, mouseOnScreen) = (over, true);
        }

        static GameObject pointed, mouseOver;
        static bool mouseOnScreen;   // the host has put the mouse somewhere
        /// <summary>The object under the mouse in the last frame.</summary>
        public static GameObject MouseOver => mouseOver ? mouseOver : null;

        static GameObject ObjectAt(Vector3 screenPoint)
        {
            Camera cam = Camera.main;
            if (!cam) return null;
            Vector3 p = cam.ScreenToWorldPoint(screenPoint);
            return AllObjects.LastOrDefault(go => go.activeInHierarchy && go.GetComponent<BoxCollider2D>() is BoxCollider2D box && box.enabled
                && Mathf.Abs(p.x - go.transform.position.x - box.offset.x * go.transform.lossyScale.x) <= box.size.x * Mathf.Abs(go.transform.lossyScale.x) / 2f
                && Mathf.Abs(p.y - go.transform.position.y - box.offset.y * go.transform.lossyScale.y) <= box.size.y * Mathf.Abs(go.transform.lossyScale.y) / 2f);
        }

        /// <summary>As in Unity, before Update: the object under the mouse gets OnMouseEnter when the mouse comes onto it,
        /// OnMouseDown and OnMouseUp in the frames the left button goes down and up, OnMouseOver every frame, and
        /// OnMouseExit when the mouse leaves it.</summary>
        static void SendMouseEvents()
        {
            if (!mouseOnScreen) return;
            GameObject over = pointed ? (pointed.activeInHierarchy ? pointed : null) : ObjectAt(Input.mousePosition);
            if (over != mouseOver)
            {
                if (mouseOver) SendMouse(mouseOver, "OnMouseExit");
                mouseOver = over;
                if (over) SendMouse(over, "OnMouseEnter");
            }
            if (!over) return;
            if (Input.GetMouseButtonDown(0)) SendMouse(over, "OnMouseDown");
            SendMouse(over, "OnMouseOver");
            if (Input.GetMouseButtonUp(0)) SendMouse(over, "OnMouseUp");
        }

        /// <summary>Sends OnMouseDown / OnMouseOver / OnMouseExit / OnMouseUp (or any parameterless message) to the object's enabled behaviours.</summary>
        public static void SendMouse(GameObject go, string message)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled && Call(mb, message) is IEnumerator routine) mb.StartCoroutine(routine);
        }

        /// <summary>Calls a method by name (any visibility) with arguments converted from strings to the parameter types
        /// (numbers, bools, enums by name, objects by GameObject name). An IEnumerator result is started as a coroutine.
        /// Exceptions thrown by the method are logged, as for a UI button.</summary>
        public static object SendMessage(Component target, string method, params object[] args)
        {
            args = args ?? new object[0];
            MethodInfo m = null;
            for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                     .FirstOrDefault(x => x.Name == method && !x.IsGenericMethodDefinition && x.GetParameters().Length >= args.Length
                                          && x.GetParameters().Skip(args.Length).All(p => p.IsOptional));
            if (m == null) throw new MissingMethodException(target.GetType().Name, method);
            ParameterInfo[] ps = m.GetParameters();
            object[] call = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++) call[i] = i < args.Length ? ConvertArg(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
            try
            {
                object result = m.Invoke(m.IsStatic ? null : target, call);
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        static object ConvertArg(object a, Type t)
        {
            if (a == null || t.IsInstanceOfType(a)) return a;
            if (a is string s)
            {
                if (t.IsEnum) return Enum.Parse(t, s, true);
                if (t == typeof(GameObject)) return GameObject.Find(s);
                if (typeof(Component).IsAssignableFrom(t)) return GameObject.Find(s)?.GetComponent(t);
            }
            return Convert.ChangeType(a, t, CultureInfo.InvariantCulture);
        }

        // ---------------------------------------------------------------- messages

        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The parameterless instance method of that name, any visibility, the most derived first.</summary>
        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (messageCache.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return messageCache[(type, name)] = m;
        }

        /// <summary>Sends a message; an exception is logged and the caller goes on, as in Unity.</summary>
        internal static object Call(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMessage(mb.GetType(), message);
            if (m == null) return null;
            try { return m.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Call(mb, message);
        }

        internal static void RaiseLogged(string level, string text) => Logged?.Invoke(level, text);

        // ---------------------------------------------------------------- activation

        /// <summary>Awake (once) and OnEnable, if the object is active and nothing defers it.</summary>
        internal static void Activate(MonoBehaviour mb)
        {
            if (deferActivation > 0 || mb.destroyed || mb.gameObject == null || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabledValue && !mb.onEnableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableSent = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnableSent) return;
            mb.onEnableSent = false;
            Call(mb, "OnDisable");
        }

        internal static void ActivateTree(GameObject go)
        {
            if (deferActivation > 0 || go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb) Activate(mb);
            foreach (Transform child in go.transform.children.ToArray()) if (child.gameObject.activeSelf) ActivateTree(child.gameObject);
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) { Disable(mb); StopCoroutines(mb); }
            foreach (Transform child in go.transform.children.ToArray()) if (child.gameObject.activeSelf) DeactivateTree(child.gameObject);
        }

        /// <summary>After SetActive or a re-parent: sends the messages if activeInHierarchy changed.</summary>
        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (wasActive == now) return;
            if (now) ActivateTree(go); else DeactivateTree(go);
        }

        static void ActivateAll() { foreach (MonoBehaviour mb in behaviours.ToArray()) Activate(mb); }

        internal static int RootIndex(Transform t) =>
            objects.Where(go => !go.destroyed && go.transform.parentTransform == null).Select(go => go.transform).ToList().IndexOf(t);

        // ---------------------------------------------------------------- destroy

        internal static void QueueDestroy(Object obj, float t) => destroyQueue.Add((obj, Time.gameTime + t));

        /// <summary>Destroys what is due: Destroy(obj) at the end of its frame, Destroy(obj, t) once t seconds of game time passed.</summary>
        static void ProcessDestroys()
        {
            var due = destroyQueue.Where(d => d.due <= Time.gameTime + 1e-6).ToList();
            if (due.Count == 0) return;
            destroyQueue.RemoveAll(due.Contains);
            foreach (var d in due) DestroyNow(d.obj, true, false);
            Purge();
        }

        internal static void DestroyNow(Object obj, bool messages, bool purge = true)
        {
            if (obj is null || obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    var tree = new List<GameObject>();
                    Collect(go, tree);
                    if (messages)
                    {
                        if (go.activeInHierarchy) DeactivateTree(go);
                        foreach (GameObject g in tree)
                            foreach (Component c in g.components.ToArray())
                                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
                    }
                    go.transform.parentTransform?.children.Remove(go.transform);
                    go.transform.parentTransform = null;
                    foreach (GameObject g in tree) Forget(g);
                    break;
                case Transform t:
                    Debug.LogError("A Transform is not destroyed alone: " + t.name);
                    return;
                case Component c:
                    if (c is MonoBehaviour b && messages)
                    {
                        Disable(b);
                        if (b.awoken) Call(b, "OnDestroy");
                    }
                    c.gameObject?.components.Remove(c);
                    ForgetComponent(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
            if (purge) Purge();
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, into);
        }

        static void Forget(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) ForgetComponent(c);
        }

        static void ForgetComponent(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) StopCoroutines(mb);
        }

        static void Purge()
        {
            objects.RemoveAll(go => go.destroyed);
            behaviours.RemoveAll(mb => mb.destroyed);
            coroutines.RemoveAll(co => co.done);
            invokes.RemoveAll(i => i.target.destroyed);
        }

        // ---------------------------------------------------------------- scenes

        static void PerformLoad(int index)
        {
            SceneManager.pendingLoad = -1;
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentTransform == null && !go.isPrefab) DestroyNow(go, true, false);
            Purge();
            var scene = new Scene(SceneManager.buildList[index], index);
            SceneManager.active = scene;
            deferActivation++;
            try { SceneFiller?.Invoke(scene); }
            catch (Exception e) { Debug.LogException(e); }
            finally { deferActivation--; }
            ActivateAll();
        }

        // ---------------------------------------------------------------- invokes and coroutines

        internal sealed class Invocation
        {
            internal MonoBehaviour target;
            internal string method;
            internal double due;
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time) =>
            invokes.Add(new Invocation { target = mb, method = method, due = Time.gameTime + time });

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.target.destroyed || inv.due > Time.gameTime + 1e-6 || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                MethodInfo m = FindMessage(inv.target.GetType(), inv.method);
                if (m == null) Debug.LogError("Invoke: no method " + inv.target.GetType().Name + "." + inv.method);
                else Call(inv.target, inv.method);
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, mb)) co.Stop();
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.Stop(); continue; }
                if (co.WaitsForEndOfFrame == endOfFrame && co.Ready) co.Resume();
            }
            coroutines.RemoveAll(co => co.done);
        }
    }
}
