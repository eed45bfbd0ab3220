// Stand-in for the Unity engine (UnityEngine): Application — the data folder (set by the host), language, quitting and
// the old LoadLevel calls.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9, English = 10, Finnish = 13, French = 14,
        German = 15, Italian = 21, Japanese = 22, Korean = 23, Polish = 27, Portuguese = 28, Russian = 30, Spanish = 34,
        Swedish = 35, Turkish = 37, Ukrainian = 38, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    public static class Application
    {
        static string dataPath;

        /// <summary>A folder the host sets (EngineHost.Reset / EngineHost.PersistentDataPath); created when first asked for.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null) SetPersistentDataPath(null);
                return dataPath;
            }
        }
        internal static void SetPersistentDataPath(string path)
        {
            dataPath = path ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn");
            Directory.CreateDirectory(dataPath);
        }

        public static SystemLanguage systemLanguage => EngineHost.SystemLanguage;
        public static bool isPlaying => true;

        public static void Quit() => EngineHost.QuitRequested = true;
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        public static int loadedLevel => SceneManager.GetActiveScene().buildIndex;
        public static void LoadLevel(int index) => SceneManager.LoadScene(index);
    }
}
