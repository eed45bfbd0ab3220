// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour (coroutines and Invoke by name).
// Written from the scripts' calls; the messages (Awake, Start, Update, ...) are sent by the frame loop in EngineHost.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic] internal static GameObject constructingOwner;

        public Component() { gameObject = constructingOwner; }

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        /// <summary>Enabling calls OnEnable, disabling OnDisable (on an active object that has woken).</summary>
        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour mb)
                {
                    if (value) EngineHost.Activate(mb);
                    else EngineHost.Disable(mb);
                }
            }
        }
        public bool isActiveAndEnabled => enabledValue && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        // lifecycle state kept by EngineHost
        internal bool awoken, onEnableSent, started;

        /// <summary>Runs the routine up to its first yield now; it then resumes each frame after Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("StartCoroutine on an inactive object: " + name);
                return null;
            }
            var co = new Coroutine(this, routine);
            EngineHost.coroutines.Add(co);
            co.Resume();
            return co;
        }
        public void StopAllCoroutines() => EngineHost.StopCoroutines(this);

        /// <summary>Calls the parameterless method of that name after <paramref name="time"/> seconds of game time.</summary>
        public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time);
        public void CancelInvoke(string methodName) => EngineHost.invokes.RemoveAll(i => i.target == this && i.method == methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
