// Stand-in for Easy Save 3's types (ES3Type and its kinds): an ES3Type writes a value of its type
// into JSON and reads it back. Primitives, strings and enums (by name) are JSON values; objects are
// JSON objects of named properties; arrays, lists and other collections are JSON arrays; a
// dictionary is an array of [key, value] pairs. Engine objects (UnityEngine.Object) inside a value
// are written by reference (see ES3Refs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ES3Internal;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public abstract class ES3Type
{
    public Type type;
    public int priority;

    protected ES3Type(Type type) { this.type = type; }

    /// <summary>As a plain value: an engine object by reference, an enum by name, else a JSON value.</summary>
    public virtual void Write(object obj, ES3Writer writer) =>
        writer.token = obj is UnityEngine.Object o ? ES3Refs.ToToken(o) : obj is Enum ? new JValue(obj.ToString()) : JToken.FromObject(obj);

    public virtual object Read<T>(ES3Reader reader)
    {
        JToken token = reader.token;
        if (typeof(UnityEngine.Object).IsAssignableFrom(type)) return ES3Refs.Resolve(token, type);
        if (type.IsEnum) return token.Type == JTokenType.String ? Enum.Parse(type, (string)token) : Enum.ToObject(type, (long)token);
        return token.ToObject(type);
    }

    public virtual void ReadInto<T>(ES3Reader reader, object obj) =>
        throw new NotSupportedException("Easy Save cannot load into an existing " + type.Name + ".");
}

// The built-in types the converters name.
public sealed class ES3Type_int : ES3Type { public static ES3Type Instance = new ES3Type_int(); ES3Type_int() : base(typeof(int)) { } }
public sealed class ES3Type_string : ES3Type { public static ES3Type Instance = new ES3Type_string(); ES3Type_string() : base(typeof(string)) { } }
public sealed class ES3Type_bool : ES3Type { public static ES3Type Instance = new ES3Type_bool(); ES3Type_bool() : base(typeof(bool)) { } }
public sealed class ES3Type_float : ES3Type { public static ES3Type Instance = new ES3Type_float(); ES3Type_float() : base(typeof(float)) { } }
/// <summary>Any enum; reading takes the enum type from Read&lt;T&gt;.</summary>
public sealed class ES3Type_enum : ES3Type { public static ES3Type Instance = new ES3Type_enum(); ES3Type_enum() : base(typeof(Enum)) { } }
public sealed class ES3Type_Image : ES3Type { public static ES3Type Instance = new ES3Type_Image(); ES3Type_Image() : base(typeof(Image)) { } }
public sealed class ES3Type_Texture2D : ES3Type { public static ES3Type Instance = new ES3Type_Texture2D(); ES3Type_Texture2D() : base(typeof(Texture2D)) { } }
public sealed class ES3Type_Material : ES3Type { public static ES3Type Instance = new ES3Type_Material(); ES3Type_Material() : base(typeof(Material)) { } }
public sealed class ES3Type_Sprite : ES3Type { public static ES3Type Instance = new ES3Type_Sprite(); ES3Type_Sprite() : base(typeof(Sprite)) { } }
public sealed class ES3Type_SpriteRenderer : ES3Type { public static ES3Type Instance = new ES3Type_SpriteRenderer(); ES3Type_SpriteRenderer() : base(typeof(SpriteRenderer)) { } }

/// <summary>Base of the generated converters for plain classes.</summary>
public abstract class ES3ObjectType : ES3Type
{
    protected ES3ObjectType(Type type) : base(type) { }
    protected abstract void WriteObject(object obj, ES3Writer writer);
    protected abstract object ReadObject<T>(ES3Reader reader);
    protected abstract void ReadObject<T>(ES3Reader reader, object obj);

    public override void Write(object obj, ES3Writer writer) => WriteObject(obj, writer);
    public override object Read<T>(ES3Reader reader) => ReadObject<T>(reader);
    public override void ReadInto<T>(ES3Reader reader, object obj) => ReadObject<T>(reader, obj);
}

/// <summary>Base of the generated converters for components: written by value when saved
/// themselves, loaded into a live component; a component read as a value is the live one its
/// reference names.</summary>
public abstract class ES3ComponentType : ES3Type
{
    protected ES3ComponentType(Type type) : base(type) { }
    protected abstract void WriteComponent(object obj, ES3Writer writer);
    protected abstract void ReadComponent<T>(ES3Reader reader, object obj);

    public override void Write(object obj, ES3Writer writer) => WriteComponent(obj, writer);
    public override object Read<T>(ES3Reader reader) => ES3Refs.Resolve(reader.token, type);
    public override void ReadInto<T>(ES3Reader reader, object obj) => ReadComponent<T>(reader, obj);
}

public class ES3ArrayType : ES3Type
{
    readonly ES3Type elementType;

    public ES3ArrayType(Type type, ES3Type elementType) : base(type) { this.elementType = elementType; }

    ES3Type Element => elementType ?? ES3TypeMgr.GetOrCreateES3Type(type.GetElementType());

    public override void Write(object obj, ES3Writer writer) =>
        writer.token = new JArray(((Array)obj).Cast<object>().Select(e => writer.ToToken(e, Element)));

    public override object Read<T>(ES3Reader reader)
    {
        var items = ((JArray)reader.token).Select(e => ES3Reader.ReadToken(e, Element, type.GetElementType())).ToList();
        Array array = Array.CreateInstance(type.GetElementType(), items.Count);
        for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
        return array;
    }
}

/// <summary>Primitives, strings and enums.</summary>
internal sealed class ES3ValueType : ES3Type
{
    internal ES3ValueType(Type type) : base(type) { }
}

/// <summary>Lists and other collections with Add (List&lt;T&gt;, HashSet&lt;T&gt;).</summary>
internal sealed class ES3CollectionType : ES3Type
{
    readonly Type elementType;
    readonly MethodInfo add;

    internal ES3CollectionType(Type type, Type elementType) : base(type)
    {
        this.elementType = elementType;
        add = typeof(ICollection<>).MakeGenericType(elementType).GetMethod("Add");
    }

    public override void Write(object obj, ES3Writer writer)
    {
        ES3Type element = ES3TypeMgr.GetOrCreateES3Type(elementType);
        writer.token = new JArray(((IEnumerable)obj).Cast<object>().Select(e => writer.ToToken(e, element)));
    }

    public override object Read<T>(ES3Reader reader)
    {
        ES3Type element = ES3TypeMgr.GetOrCreateES3Type(elementType);
        object collection = Activator.CreateInstance(type);
        foreach (JToken e in (JArray)reader.token) add.Invoke(collection, new[] { ES3Reader.ReadToken(e, element, elementType) });
        return collection;
    }
}

/// <summary>Dictionaries, as an array of [key, value] pairs.</summary>
internal sealed class ES3DictionaryType : ES3Type
{
    readonly Type keyType, valueType;

    internal ES3DictionaryType(Type type, Type keyType, Type valueType) : base(type)
    {
        this.keyType = keyType;
        this.valueType = valueType;
    }

    public override void Write(object obj, ES3Writer writer)
    {
        ES3Type key = ES3TypeMgr.GetOrCreateES3Type(keyType), value = ES3TypeMgr.GetOrCreateES3Type(valueType);
        var dictionary = (IDictionary)obj;
        writer.token = new JArray(dictionary.Keys.Cast<object>()
            .Select(k => new JArray(writer.ToToken(k, key), writer.ToToken(dictionary[k], value))));
    }

    public override object Read<T>(ES3Reader reader)
    {
        ES3Type key = ES3TypeMgr.GetOrCreateES3Type(keyType), value = ES3TypeMgr.GetOrCreateES3Type(valueType);
        var dictionary = (IDictionary)Activator.CreateInstance(type);
        foreach (JArray pair in (JArray)reader.token)
        {
            object k = ES3Reader.ReadToken(pair[0], key, keyType);
            if (k != null) dictionary[k] = ES3Reader.ReadToken(pair[1], value, valueType);
        }
        return dictionary;
    }
}

/// <summary>Any other class or struct, by its saved fields: public ones and [SerializeField] or
/// [ES3Serializable] private ones, less [ES3NonSerializable] ones. Engine objects are only ever
/// loaded into, never created.</summary>
internal sealed class ES3ReflectedType : ES3Type
{
    FieldInfo[] fields;

    internal ES3ReflectedType(Type type) : base(type) { }

    FieldInfo[] Fields => fields ??= ES3Reflection.SavedFields(type);

    public override void Write(object obj, ES3Writer writer)
    {
        foreach (FieldInfo f in Fields)
            writer.WriteProperty(f.Name, f.GetValue(obj), ES3TypeMgr.GetOrCreateES3Type(f.FieldType));
        writer.token ??= new JObject();
    }

    public override object Read<T>(ES3Reader reader)
    {
        if (typeof(UnityEngine.Object).IsAssignableFrom(type)) return null;
        object obj = ES3Reflection.Create(type);
        ReadInto<T>(reader, obj);
        return obj;
    }

    /// <summary>Sets each saved field the type still has; unknown and unreadable properties, and
    /// engine objects that cannot be found here, leave the field as it is.</summary>
    public override void ReadInto<T>(ES3Reader reader, object obj)
    {
        foreach (string name in reader.Properties)
        {
            FieldInfo f = Array.Find(Fields, x => x.Name == name);
            if (f == null) continue;
            try
            {
                object value = ES3Reader.ReadToken(reader.current, ES3TypeMgr.GetOrCreateES3Type(f.FieldType), f.FieldType);
                if (value == null && (f.FieldType.IsValueType || ES3Refs.IsRef(reader.current))) continue;
                f.SetValue(obj, value);
            }
            catch (Exception e) { Debug.LogWarning("Easy Save: could not load " + type.Name + "." + name + ": " + e.Message); }
        }
    }
}
