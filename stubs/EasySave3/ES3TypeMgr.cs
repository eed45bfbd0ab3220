// Stand-in for Easy Save 3's type manager (ES3Internal.ES3TypeMgr) and its reference handling.
// As Easy Save does, the converters (ES3Type subclasses with a parameterless constructor, the
// ES3UserType_X classes) are found by reflection over the loaded assemblies and each is made once,
// which also sets its static Instance; the one with the highest priority serves its type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace ES3Internal
{
    public static class ES3TypeMgr
    {
        static readonly Dictionary<Type, ES3Type> converters = new Dictionary<Type, ES3Type>();
        static readonly Dictionary<Type, ES3Type> made = new Dictionary<Type, ES3Type>();
        static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();
        static bool assembliesChanged = true;

        static ES3TypeMgr()
        {
            AppDomain.CurrentDomain.AssemblyLoad += (sender, args) => assembliesChanged = true;
            foreach (ES3Type builtIn in new[] { ES3Type_int.Instance, ES3Type_string.Instance, ES3Type_bool.Instance, ES3Type_float.Instance,
                ES3Type_Image.Instance, ES3Type_Texture2D.Instance, ES3Type_Material.Instance, ES3Type_Sprite.Instance, ES3Type_SpriteRenderer.Instance })
                converters[builtIn.type] = builtIn;
        }

        /// <summary>
        /// The throwException argument is ignored in this stub, so a type without a converter of
        /// its own always gets one made for it, falling back to ES3ReflectedType; Easy Save itself
        /// can throw when asked for a type it cannot serialize and throwException is true.
        /// </summary>
        public static ES3Type GetOrCreateES3Type(Type type, bool throwException = true)
        {
            if (assembliesChanged) FindConverters();
            if (converters.TryGetValue(type, out ES3Type es3Type) || made.TryGetValue(type, out es3Type)) return es3Type;
            return made[type] = Create(type);
        }

        static ES3Type Create(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)) return new ES3ValueType(type);
            if (type.IsArray) return new ES3ArrayType(type, GetOrCreateES3Type(type.GetElementType()));
            if (type.GetConstructor(Type.EmptyTypes) != null)
            {
                Type dictionary = Generic(type, typeof(IDictionary<,>)), collection = Generic(type, typeof(ICollection<>));
                if (dictionary != null && typeof(IDictionary).IsAssignableFrom(type))
                    return new ES3DictionaryType(type, dictionary.GetGenericArguments()[0], dictionary.GetGenericArguments()[1]);
                if (collection != null) return new ES3CollectionType(type, collection.GetGenericArguments()[0]);
            }
            return new ES3ReflectedType(type);
        }

        static Type Generic(Type type, Type definition) =>
            type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == definition);

        /// <summary>Makes each converter in the newly loaded assemblies that use Easy Save, element converters before array ones.</summary>
        static void FindConverters()
        {
            assembliesChanged = false;
            string stubs = typeof(ES3Type).Assembly.GetName().Name;
            var found = new List<Type>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!scanned.Add(assembly) || assembly.IsDynamic || !assembly.GetReferencedAssemblies().Any(a => a.Name == stubs)) continue;
                try { found.AddRange(assembly.GetTypes()); }
                catch (ReflectionTypeLoadException e) { found.AddRange(e.Types.Where(t => t != null)); }
            }
            found.RemoveAll(t => !typeof(ES3Type).IsAssignableFrom(t) || t.IsAbstract || t.ContainsGenericParameters || t.GetConstructor(Type.EmptyTypes) == null);
            if (found.Count == 0) return;
            made.Clear();
            foreach (Type t in found.OrderBy(t => typeof(ES3ArrayType).IsAssignableFrom(t) ? 1 : 0))
            {
                try
                {
                    var converter = (ES3Type)Activator.CreateInstance(t);
                    if (!converters.TryGetValue(converter.type, out ES3Type old) || converter.priority >= old.priority) converters[converter.type] = converter;
                }
                catch (Exception e) { Debug.LogWarning("Easy Save: could not make " + t.Name + ": " + e.Message); }
            }
        }
    }
}

/// <summary>References to engine objects: {"__ref": id, "name": name}. An id names the object while
/// this process runs; later, or once that object is destroyed, a reference finds the live game
/// object of that name (or its component of the wanted type), else nothing.</summary>
internal static class ES3Refs
{
    static readonly string session = Guid.NewGuid().ToString("N").Substring(0, 8);
    static readonly ConditionalWeakTable<UnityEngine.Object, string> ids = new ConditionalWeakTable<UnityEngine.Object, string>();
    static readonly Dictionary<string, WeakReference<UnityEngine.Object>> objects = new Dictionary<string, WeakReference<UnityEngine.Object>>();
    static long next;

    internal static JToken ToToken(UnityEngine.Object obj)
    {
        if (obj == null) return JValue.CreateNull();
        string id = ids.GetValue(obj, o =>
        {
            string newId = session + ":" + ++next;
            objects[newId] = new WeakReference<UnityEngine.Object>(o);
            return newId;
        });
        return new JObject { ["__ref"] = id, ["name"] = obj.name };
    }

    /// <summary>An object made again on load answers to the id it was saved under.</summary>
    internal static void Register(string id, UnityEngine.Object obj)
    {
        ids.AddOrUpdate(obj, id);
        objects[id] = new WeakReference<UnityEngine.Object>(obj);
    }

    internal static bool IsRef(JToken token) => token is JObject obj && obj["__ref"] != null;

    internal static UnityEngine.Object Resolve(JToken token, Type type)
    {
        if (!IsRef(token)) return null;
        if (objects.TryGetValue((string)token["__ref"], out var weak) && weak.TryGetTarget(out UnityEngine.Object obj) && obj != null && type.IsInstanceOfType(obj))
            return obj;
        bool isGameObject = type == typeof(GameObject);
        if (!isGameObject && !typeof(Component).IsAssignableFrom(type)) return null;
        string name = (string)token["name"];
        foreach (GameObject go in EngineHost.AllObjects)
        {
            if (go == null || go.name != name) continue;
            UnityEngine.Object found = isGameObject ? go : go.GetComponent(type);
            if (found != null) return found;
        }
        return null;
    }
}

internal static class ES3Reflection
{
    const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>A field by name, public or private, declared by the type or a base type.</summary>
    internal static FieldInfo Field(Type type, string name)
    {
        for (; type != null; type = type.BaseType)
            if (type.GetField(name, Declared) is FieldInfo f) return f;
        return null;
    }

    /// <summary>The fields saved by value, base classes first; the engine's own classes hold none.</summary>
    internal static FieldInfo[] SavedFields(Type type)
    {
        var fields = new List<FieldInfo>();
        for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
        {
            if (t != type && t.Assembly == typeof(ES3Type).Assembly && typeof(UnityEngine.Object).IsAssignableFrom(t)) break;
            fields.InsertRange(0, t.GetFields(Declared).Where(f =>
                !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.FieldType.IsPointer && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                && !f.IsDefined(typeof(ES3NonSerializable)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.IsDefined(typeof(ES3Serializable)))));
        }
        return fields.ToArray();
    }

    internal static object Create(Type type) =>
        type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
            ? RuntimeHelpers.GetUninitializedObject(type)
            : Activator.CreateInstance(type, nonPublic: true);

    internal static string Name(Type type) => type.FullName + ", " + type.Assembly.GetName().Name;

    internal static Type Find(string name)
    {
        Type type = Type.GetType(name, throwOnError: false);
        if (type != null) return type;
        string fullName = name.Substring(0, name.LastIndexOf(", ", StringComparison.Ordinal) is int i && i > 0 ? i : name.Length);
        return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName, false)).FirstOrDefault(t => t != null);
    }
}
