// Stand-in for the Unity engine (UnityEngine): game objects — components, activation, tags and the static Find calls.
// Written from the scripts' calls; draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>Components in order; index 0 is always the Transform (or RectTransform).</summary>
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        /// <summary>A template outside the scene (EngineHost.MakePrefab): never active, never found, kept across loads.</summary>
        internal bool isPrefab;

        public GameObject() : this("GameObject") { }   // Singleton names its new object itself
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool rectTransform)
        {
            this.name = name;
            Transform t = rectTransform ? new RectTransform() : new Transform();
            t.gameObject = this;
            components.Add(t);
            EngineHost.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeInTree && !transform.root.gameObject.isPrefab;
        internal bool activeInTree => activeSelfValue && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInTree);

        /// <summary>Activating calls Awake/OnEnable (children follow activeInHierarchy); deactivating calls OnDisable and stops coroutines.</summary>
        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            EngineHost.HierarchyChanged(this, was);
        }

        // ---- components
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType.IsInterface)
            {
                Debug.LogError("AddComponent: not a component type: " + componentType);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {   // a RectTransform replaces the Transform, keeping the hierarchy; a second Transform is refused
                if (componentType.IsInstanceOfType(transform)) return transform;
                if (componentType != typeof(RectTransform)) return null;
                var rt = new RectTransform { gameObject = this };
                rt.TakeOver(transform);
                components[0] = rt;
                return rt;
            }
            Component c = CreateComponent(componentType);
            if (c is MonoBehaviour mb) EngineHost.Activate(mb);
            return c;
        }

        /// <summary>Creates and attaches a component without any messages.</summary>
        internal Component CreateComponent(Type type)
        {
            Component.constructingOwner = this;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            finally { Component.constructingOwner = null; }
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) EngineHost.behaviours.Add(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => InChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => InChildren<T>().ToArray();

        IEnumerable<T> InChildren<T>()
        {   // depth first, self first; active objects only
            if (activeInTree)
                foreach (Component c in components.ToArray()) if (c is T t) yield return t;
            foreach (Transform child in transform.children.ToArray())
                foreach (T t in child.gameObject.InChildren<T>()) yield return t;
        }

        // ---- static lookups: active objects only, in creation order
        static IEnumerable<GameObject> Active => EngineHost.objects.Where(go => !go.destroyed && go.activeInHierarchy);

        /// <summary>By name, or by path "a/b/c" ("/a/b" anchors at a root object).</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Active.ToArray())
            {
                Transform t = go.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.gameObject.name == parts[i]) { t = t.parentTransform; i--; }
                if (i < 0 && (!rooted || t == null)) return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) => Active.FirstOrDefault(go => go.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Active.Where(go => go.tag == tag).ToArray();
    }
}
