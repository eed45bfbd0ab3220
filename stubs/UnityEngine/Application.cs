// Stand-in for the Unity engine (UnityEngine): Application — the data folder (set by the host), language, quitting and
// the old LoadLevel calls.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SystemLanguage { English, Russian }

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

        public static void Quit() => EngineHost.QuitRequested = true;
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        public static int loadedLevel => SceneManager.GetActiveScene().buildIndex;
        public static void LoadLevel(int index) => SceneManager.LoadScene(index);
    }
}
