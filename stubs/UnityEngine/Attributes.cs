// Stand-in for the Unity engine (UnityEngine, UnityEngine.Scripting): the inspector and build attributes the
// scripts carry. They only mark code; nothing reads them here.
using System;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute { }   // no AttributeUsage, as in Unity: one script puts it on an enum
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteAlways : Attribute { }
    public abstract class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }
}

namespace UnityEngine.Scripting
{
    public class PreserveAttribute : Attribute { }
}
