// Stand-in for the Unity engine (UnityEngine): the base object with Unity's null rule, Instantiate, Destroy and the Find calls.
// Written from the scripts' calls; draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>True once the object is really gone (end of the frame Destroy was called in).</summary>
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value ?? ""; }

        // Unity's null rule: a destroyed object equals null and converts to false.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null, bNull = b is null;
            if (aNull && bNull) return true;
            if (bNull) return a.destroyed;
            if (aNull) return b.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // ---- Instantiate: copies a GameObject with its children and components (a component copies its whole object).
        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Clone(original, null, true, position, rotation);

        static T Clone<T>(T original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original == null) throw new ArgumentException("Instantiate: the original is null");
            GameObject sourceObject = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceObject == null)
            {   // a plain asset (sprite, material, ...): a shallow copy
                // The copy shares every list, array and class field with the original, whereas
                // Unity gives the copy its own serialized data.
                var copy = (T)((Object)original).MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject clone;
            var map = new Dictionary<Object, Object>();
            EngineHost.deferActivation++;
            try
            {
                clone = Cloner.CloneTree(sourceObject, map);
                clone.name = sourceObject.name + "(Clone)";
                if (parent != null) clone.transform.SetParentSilently(parent, worldStays);
                if (position.HasValue) clone.transform.position = position.Value;
                if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            }
            finally { EngineHost.deferActivation--; }
            EngineHost.ActivateTree(clone);
            return (T)map[original];
        }

        // ---- Destroy: takes effect at the end of the frame (or after t seconds of game time).
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            EngineHost.QueueDestroy(obj, t);
        }

        // ---- Find: active objects only, in creation order.
        public static T FindObjectOfType<T>() where T : Object => (T)FindAll(typeof(T)).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindAll(typeof(T)).Cast<T>().ToArray();

        static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in EngineHost.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (Component c in go.components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
            }
        }
    }

    /// <summary>Copies a GameObject tree as Unity's Instantiate does: serialized fields copied (lists, arrays and
    /// [Serializable] classes deep), references into the copied tree pointed at the copies.</summary>
    internal static class Cloner
    {
        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var pairs = new List<(Component from, Component to)>();
            GameObject root = CloneObject(source, null, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            return root;
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.name, source.transform is RectTransform);
            go.activeSelfValue = source.activeSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyLocalFrom(source.transform);
            if (parent != null) go.transform.SetParentSilently(parent, false);
            foreach (Component c in source.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = go.CreateComponent(c.GetType());
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in source.transform.children.ToArray())
                CloneObject(child.gameObject, go.transform, map, pairs);
            return go;
        }

        static readonly Assembly engine = typeof(Object).Assembly;

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabledValue = fb.enabledValue;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsCopied(f, t.Assembly == engine))
                        f.SetValue(to, CloneValue(f.GetValue(from), map, 0));
        }

        /// <summary>Engine types keep all their state; script types only what Unity serializes.</summary>
        internal static bool IsCopied(FieldInfo f, bool engineType)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            return engineType || f.IsPublic || f.CustomAttributes.Any(a => a.AttributeType.Name == "SerializeField");
        }

        static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: case Delegate _: return value;
            }
            Type t = value.GetType();
            if (t.IsValueType || depth > 10) return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(CloneValue(item, map, depth + 1));
                return list;
            }
            // Dictionaries are copied here, though Unity's serializer does not keep them, so in
            // Unity the copy holds whatever its own field initializer gives.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var dict = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in (IDictionary)value) dict[CloneValue(e.Key, map, depth + 1)] = CloneValue(e.Value, map, depth + 1);
                return dict;
            }
            if ((t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract)
            {
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (IsCopied(f, bt.Assembly == engine)) f.SetValue(copy, CloneValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            // A field of any other type that Unity does not serialize, such as a plain delegate,
            // keeps the original's reference here; in Unity the copy keeps its own initializer
            // value.
            return value;
        }
    }
}
