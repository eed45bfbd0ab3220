using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The saved data of one ISaloObject: the writer handed to its Save, then the reader handed to
/// its Load and Initialize. DefaultSaveComponent keeps the object's fields by name as they are at
/// that moment. A GameObject or ISaloObject a field points to is kept as its GUID (a GameObject
/// without a SaloGUID by its name) and is only turned back into the object by GetField,
/// GetSaloField and ReadSaloListField, so that every object can be loaded before references are
/// resolved. Other engine objects (components, sprites, clips) belong to the scene and are not
/// saved.
/// </summary>
public class SaloHelper
{
    private ISaloObject target;

    private readonly Dictionary<string, object> fields = new Dictionary<string, object>();

    private readonly Dictionary<string, string> customData = new Dictionary<string, string>();

    private bool hasComponent;

    /// <summary>
    /// The GUID of the object that was saved; a loaded object takes it over as its own.
    /// </summary>
    public SerializableGUID RootGUID { get; private set; }

    public void DefaultSaveComponent()
    {
        fields.Clear();
        foreach (FieldInfo field in SavedFields(target.GetType()))
        {
            fields[field.Name] = ToSaved(field.FieldType, field.GetValue(target));
        }
        hasComponent = true;
    }

    /// <summary>
    /// Writes the saved values back into the object, all but the references. Returns false when
    /// DefaultSaveComponent never ran for this data.
    /// </summary>
    public bool DefaultLoadComponent()
    {
        if (!hasComponent)
            return false;

        foreach (FieldInfo field in SavedFields(target.GetType()))
        {
            if (IsReference(field.FieldType) || IsReference(ElementType(field.FieldType)) || !fields.TryGetValue(field.Name, out object value))
                continue;

            if (value == null ? field.FieldType.IsValueType : !field.FieldType.IsInstanceOfType(value))
            {
                Debug.LogWarning(target.ClassSaveName + ": saved " + field.Name + " does not fit the field");
                continue;
            }
            field.SetValue(target, Copy(value));
        }
        return true;
    }

    public void AddCustomData(string key, string value)
    {
        customData[key] = value;
    }

    /// <summary>
    /// Returns null when nothing was added under the key.
    /// </summary>
    public string GetCustomData(string key)
    {
        customData.TryGetValue(key, out string value);
        return value;
    }

    /// <summary>
    /// Sets value to the saved GameObject; leaves it as it is when that object is not found.
    /// </summary>
    public void GetField(string name, ref GameObject value)
    {
        if (TryGetSaved(name, out object saved) && TryFindGameObject(saved, out GameObject found))
            value = found;
    }

    /// <summary>
    /// Sets value to the saved ISaloObject, found by its GUID among the registered objects;
    /// leaves it as it is when that object is not registered or is not a T.
    /// </summary>
    public void GetSaloField<T>(string name, ref T value)
    {
        if (TryGetSaved(name, out object saved) && TryFindSalo(saved, out T found))
            value = found;
    }

    /// <summary>
    /// Replaces list with the saved objects that are registered; the others are left out.
    /// </summary>
    public void ReadSaloListField<T>(string name, ref List<T> list)
    {
        if (!TryGetSaved(name, out object saved))
            return;

        List<T> loaded = null;
        if (saved is IList items)
        {
            loaded = new List<T>();
            foreach (object item in items)
            {
                if (TryFindSalo(item, out T found))
                    loaded.Add(found);
            }
        }
        list = loaded;
    }

    internal bool TryGetSaved(string name, out object saved)
    {
        if (!fields.TryGetValue(name, out saved))
        {
            Debug.LogWarning(target.ClassSaveName + ": nothing saved as " + name);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Finds the GameObject a saved reference names; a saved null is found as null.
    /// </summary>
    internal static bool TryFindGameObject(object saved, out GameObject found)
    {
        found = null;
        if (saved is SerializableGUID guid)
        {
            foreach (SaloGUID id in Object.FindObjectsOfType<SaloGUID>())
            {
                if (id.GUID == guid)
                    found = id.gameObject;
            }
        }
        else if (saved is string name)
        {
            found = GameObject.Find(name);
        }

        if (saved != null && found == null)
        {
            Debug.LogWarning("No GameObject found for " + saved);
            return false;
        }
        return true;
    }

    private static bool TryFindSalo<T>(object saved, out T found)
    {
        found = default(T);
        if (saved == null)
            return true;

        if (saved is SerializableGUID guid && SaloGUIDManager.Find(guid) is T registered)
        {
            found = registered;
            return true;
        }
        Debug.LogWarning("No " + typeof(T).Name + " registered as " + saved);
        return false;
    }

    /// <summary>
    /// The object's own fields and those of its project base classes, less ignorable ones, the
    /// GUID (it travels as RootGUID), delegates and engine objects other than GameObjects.
    /// </summary>
    private static IEnumerable<FieldInfo> SavedFields(Type type)
    {
        var names = new HashSet<string>();
        for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (field.IsNotSerialized || field.IsDefined(typeof(SaLoIgnorable), true) || field.IsDefined(typeof(ES3NonSerializable), true)
                    || field.FieldType == typeof(SerializableGUID) || typeof(Delegate).IsAssignableFrom(field.FieldType)
                    || IsSceneObject(field.FieldType) || IsSceneObject(ElementType(field.FieldType)) || !names.Add(field.Name))
                    continue;

                yield return field;
            }
        }
    }

    private static bool IsReference(Type type)
    {
        return type != null && (type == typeof(GameObject) || typeof(ISaloObject).IsAssignableFrom(type));
    }

    private static bool IsSceneObject(Type type)
    {
        return type != null && typeof(Object).IsAssignableFrom(type) && !IsReference(type);
    }

    private static Type ElementType(Type type)
    {
        if (type.IsArray)
            return type.GetElementType();
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            return type.GetGenericArguments()[0];
        return null;
    }

    private static object ToSaved(Type type, object value)
    {
        if (value == null || value is Object engineObject && engineObject == null)
            return null;

        if (IsReference(type))
            return ToReference(value);

        if (IsReference(ElementType(type)))
        {
            var references = new List<object>();
            foreach (object item in (IEnumerable)value)
            {
                references.Add(item == null || item is Object engineItem && engineItem == null ? null : ToReference(item));
            }
            return references;
        }
        return Copy(value);
    }

    private static object ToReference(object value)
    {
        if (value is GameObject gameObject)
        {
            SaloGUID id = gameObject.GetComponent<SaloGUID>();
            return id != null ? id.GUID : gameObject.name;
        }
        return ((ISaloObject)value).GUID;
    }

    /// <summary>
    /// Arrays and lists are copied, so that neither the saved data nor a loaded object shares
    /// them with the other; their items and other values are kept as they are.
    /// </summary>
    private static object Copy(object value)
    {
        if (value is Array array)
            return array.Clone();
        if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            return Activator.CreateInstance(value.GetType(), value);
        return value;
    }
}
