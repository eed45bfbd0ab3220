// Stand-in for Odin Inspector / Odin Serializer (Sirenix): SerializedMonoBehaviour is a plain
// MonoBehaviour that carries the private `serializationData` field the Easy Save converters
// read and write by name; SerializationUtility.CreateCopy copies an object.
using System;
using System.Reflection;
using UnityEngine;

namespace Sirenix.Serialization
{
    [Serializable]
    public struct SerializationData { }

    public static class SerializationUtility
    {
        /// <summary>A copy of the object, field by field; a Unity object it holds stays shared.</summary>
        public static object CreateCopy(object source) =>
            source == null ? null : typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(source, null);
    }
}

namespace Sirenix.OdinInspector
{
    public abstract class SerializedMonoBehaviour : MonoBehaviour
    {
        [SerializeField, HideInInspector]
        private Sirenix.Serialization.SerializationData serializationData;
    }
}
