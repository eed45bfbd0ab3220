// Stand-in for the Unity engine (UnityEngine): Debug logging. Writes to the console; warnings and errors are prefixed.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write("Log", message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Write("Warning", message?.ToString() ?? "Null");
        public static void LogError(object message) => Write("Error", message?.ToString() ?? "Null");
        public static void LogException(Exception exception) => Write("Exception", exception?.ToString() ?? "Null");

        static void Write(string level, string text)
        {
            Console.Out.WriteLine(level == "Log" ? text : level + ": " + text);
            EngineHost.RaiseLogged(level, text);
        }
    }
}
