// Stand-in for Easy Save 3's ES3Writer and ES3Reader: they build and walk the JSON of one value.
// A value whose runtime type is not the type it is saved as is wrapped as
// {"__type": type name, "value": ...}; an engine object inside a value is written by reference.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ES3Internal;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class ES3Writer
{
    internal JToken token;                   // what has been written for this value
    readonly HashSet<object> writing;        // the objects being written, so that a cycle ends in null

    internal ES3Writer(HashSet<object> writing) { this.writing = writing; }

    /// <summary>The JSON of a saved value itself, by the type of the value: an engine object at the root is written by value.</summary>
    internal static JToken Root(object value, ES3Type type = null) =>
        new ES3Writer(new HashSet<object>(ReferenceEqualityComparer.Instance))
            .ToToken(value, type ?? (value == null ? null : ES3TypeMgr.GetOrCreateES3Type(value.GetType())), byRef: false);

    JObject Properties => token as JObject ?? (JObject)(token = new JObject());

    public void WriteProperty(string name, object value, ES3Type type) => Properties[name] = ToToken(value, type);

    public void WritePropertyByRef(string name, UnityEngine.Object value) => Properties[name] = ES3Refs.ToToken(value);

    public void WritePrivateField(string name, object objectContainingField)
    {
        FieldInfo f = ES3Reflection.Field(objectContainingField.GetType(), name);
        if (f != null) WriteProperty(name, f.GetValue(objectContainingField), ES3TypeMgr.GetOrCreateES3Type(f.FieldType));
    }

    public void WritePrivateFieldByRef(string name, object objectContainingField)
    {
        FieldInfo f = ES3Reflection.Field(objectContainingField.GetType(), name);
        if (f != null) WritePropertyByRef(name, f.GetValue(objectContainingField) as UnityEngine.Object);
    }

    internal JToken ToToken(object value, ES3Type type, bool byRef = true)
    {
        if (value == null) return JValue.CreateNull();
        if (byRef && value is UnityEngine.Object o) return ES3Refs.ToToken(o);
        Type runtime = value.GetType();
        if (type.type != runtime && !(type.type == typeof(Enum) && runtime.IsEnum))
            return new JObject { ["__type"] = ES3Reflection.Name(runtime), ["value"] = ToToken(value, ES3TypeMgr.GetOrCreateES3Type(runtime), byRef) };
        bool tracked = !runtime.IsValueType && !(value is string);
        if (tracked && !writing.Add(value)) return JValue.CreateNull();
        try
        {
            var writer = new ES3Writer(writing);
            type.Write(value, writer);
            return writer.token ?? new JObject();
        }
        finally { if (tracked) writing.Remove(value); }
    }
}

public class ES3Reader
{
    internal readonly JToken token;          // the value this reader stands on
    internal JToken current;                 // the property being read
    string currentName;

    internal ES3Reader(JToken token) { this.token = token; }

    /// <summary>The names of the properties of the current object, in file order; Read reads the one reached.</summary>
    public IEnumerable<string> Properties
    {
        get
        {
            if (!(token is JObject obj)) yield break;
            foreach (JProperty p in obj.Properties().ToList())
            {
                current = p.Value;
                currentName = p.Name;
                yield return p.Name;
            }
            current = null;
        }
    }

    public T Read<T>() => Read<T>(ES3TypeMgr.GetOrCreateES3Type(typeof(T)));

    /// <summary>Reads the current property; one that cannot be read gives default(T) and a warning.</summary>
    public T Read<T>(ES3Type type)
    {
        if (type.type == typeof(Enum)) type = ES3TypeMgr.GetOrCreateES3Type(typeof(T));
        try
        {
            object value = ReadToken(current ?? token, type, typeof(T));
            return value == null ? default : (T)value;
        }
        catch (Exception e)
        {
            Debug.LogWarning("Easy Save: could not read " + currentName + " as " + typeof(T).Name + ": " + e.Message);
            return default;
        }
    }

    /// <summary>Nothing to do: reading moves by property, so an unread one is simply passed.</summary>
    public void Skip() { }

    public object SetPrivateField(string name, object value, object objectContainingField)
    {
        FieldInfo f = ES3Reflection.Field(objectContainingField.GetType(), name);
        try { f?.SetValue(objectContainingField, value); }
        catch (ArgumentException e) { Debug.LogWarning("Easy Save: could not set " + name + ": " + e.Message); }
        return objectContainingField;
    }

    internal static object ReadToken(JToken token, ES3Type type, Type declared)
    {
        if (token == null || token.Type == JTokenType.Null) return null;
        if (token is JObject wrapped && wrapped["__type"] != null)
        {
            Type runtime = ES3Reflection.Find((string)wrapped["__type"]);
            return runtime == null || !declared.IsAssignableFrom(runtime) ? null
                : ReadToken(wrapped["value"], ES3TypeMgr.GetOrCreateES3Type(runtime), runtime);
        }
        if (ES3Refs.IsRef(token))
            return ES3Refs.Resolve(token, typeof(UnityEngine.Object).IsAssignableFrom(declared) ? declared : typeof(UnityEngine.Object));
        return type.Read<object>(new ES3Reader(token));
    }
}
