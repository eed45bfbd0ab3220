// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes from a build list the host sets.
// A load happens at the end of the frame: objects are destroyed and the host fills the new scene.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        internal static readonly List<string> buildList = new List<string>();
        internal static Scene active = new Scene("", -1);
        internal static int pendingLoad = -1;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => Load(buildList.IndexOf(sceneName), sceneName);
        public static void LoadScene(int sceneBuildIndex) => Load(sceneBuildIndex, sceneBuildIndex);
        /// <summary>As LoadScene; the callers keep no handle on the load.</summary>
        public static void LoadSceneAsync(string sceneName) => LoadScene(sceneName);

        static void Load(int index, object asked)
        {
            if (index < 0 || index >= buildList.Count) Debug.LogError("No scene " + asked + " in the build list.");
            else pendingLoad = index;
        }

        internal static void Reset()
        {
            buildList.Clear(); active = new Scene("", -1); pendingLoad = -1;
        }
    }
}
