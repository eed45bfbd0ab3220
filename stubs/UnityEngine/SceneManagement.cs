// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes from a build list the host sets.
// A load happens at the end of the frame: objects not kept are destroyed, the host fills the new scene, sceneLoaded is raised.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
        public bool isLoaded => buildIndex >= 0;
        public bool IsValid() => buildIndex >= 0;
        public override string ToString() => name;
    }

    public static class SceneManager
    {
        internal static readonly List<string> buildList = new List<string>();
        internal static Scene active = new Scene("", -1);
        internal static int pendingLoad = -1;
        internal static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static int sceneCountInBuildSettings => buildList.Count;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadScene(IndexOf(sceneName));
        public static void LoadScene(int sceneBuildIndex) => Request(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(IndexOf(sceneName));
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (!Request(sceneBuildIndex)) return null;
            var op = new AsyncOperation();
            pendingOps.Add(op);
            return op;
        }

        static int IndexOf(string sceneName)
        {
            int i = buildList.IndexOf(sceneName);
            if (i < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            return i < 0 ? -2 : i;
        }

        static bool Request(int index)
        {
            if (index == -2) return false;
            if (index < 0 || index >= buildList.Count)
            {
                Debug.LogError("Cannot load scene: Invalid scene index " + index + ".");
                return false;
            }
            pendingLoad = index;
            return true;
        }

        internal static void RaiseLoaded(Scene s) => sceneLoaded?.Invoke(s, LoadSceneMode.Single);
        internal static void Reset()
        {
            buildList.Clear(); active = new Scene("", -1); pendingLoad = -1; pendingOps.Clear(); sceneLoaded = null;
        }
    }
}

namespace UnityEngine
{
    /// <summary>A scene load in progress; done at the end of the frame it was asked in (or once allowSceneActivation is set back to true).</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1f : allowSceneActivation ? 0f : 0.9f;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; completed?.Invoke(this); }
    }
}
