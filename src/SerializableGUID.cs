using System;
using UnityEngine;

/// <summary>
/// A GUID kept as its text, so Easy Save and Unity can store it as a plain field. The default
/// value is the empty GUID; two values are equal when their text is.
/// </summary>
[Serializable]
public struct SerializableGUID : IEquatable<SerializableGUID>
{
    [SerializeField]
    private string value;

    public static SerializableGUID NewGuid()
    {
        return new SerializableGUID { value = Guid.NewGuid().ToString() };
    }

    private string Value => value ?? string.Empty;

    public bool Equals(SerializableGUID other)
    {
        return string.Equals(Value, other.Value, StringComparison.Ordinal);
    }

    public override bool Equals(object obj)
    {
        return obj is SerializableGUID other && Equals(other);
    }

    public override int GetHashCode()
    {
        return Value.GetHashCode();
    }

    public static bool operator ==(SerializableGUID a, SerializableGUID b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(SerializableGUID a, SerializableGUID b)
    {
        return !a.Equals(b);
    }

    public override string ToString()
    {
        return Value;
    }
}
