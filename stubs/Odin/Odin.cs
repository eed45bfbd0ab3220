// Stand-in for Odin Inspector / Odin Serializer (Sirenix): SerializedMonoBehaviour is a plain
// MonoBehaviour that carries the private `serializationData` field the Easy Save converters
// read and write by name.
using System;
using UnityEngine;

namespace Sirenix.Serialization
{
    [Serializable]
    public struct SerializationData { }
}

namespace Sirenix.OdinInspector
{
    public abstract class SerializedMonoBehaviour : MonoBehaviour
    {
        [SerializeField, HideInInspector]
        private Sirenix.Serialization.SerializationData serializationData;
    }
}
