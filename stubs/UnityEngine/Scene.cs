// Stand-in for UnityEngine.SceneManagement: scenes are builders registered by the host (Unity engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, (string name, Action build)> s_scenes = new Dictionary<int, (string, Action)>();
        static Scene s_active = new Scene { buildIndex = -1, name = "" };
        static int s_pending = -1;
        static AsyncOperation s_op;

        internal static void Reset() { s_active = new Scene { buildIndex = -1, name = "" }; s_pending = -1; s_op = null; }
        public static void Register(int buildIndex, string name, Action build) => s_scenes[buildIndex] = (name, build);
        public static Scene GetActiveScene() => s_active;
        /// <summary>
        /// This stub has no LoadSceneMode overload. Every load replaces the scene, as Unity's
        /// default single mode does.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { LoadSceneAsync(sceneBuildIndex); }
        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // Only an exact registered name matches here; Unity also accepts a scene path.
            foreach (var kv in s_scenes) if (kv.Value.name == sceneName) return LoadSceneAsync(kv.Key);
            Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
            return null;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (!s_scenes.ContainsKey(sceneBuildIndex)) { Debug.LogError($"Cannot load scene: Invalid scene with build index: {sceneBuildIndex}"); return null; }
            s_pending = sceneBuildIndex;
            return s_op = new AsyncOperation();
        }

        // End of frame: unload every root object not kept by DontDestroyOnLoad, then build the scene.
        internal static void ProcessPending()
        {
            if (s_pending < 0) return;
            int index = s_pending; var op = s_op;
            s_pending = -1; s_op = null;
            foreach (var go in Engine.SceneRoots()) if (!go.m_dontDestroy) Engine.DestroyNow(go);
            var (name, build) = s_scenes[index];
            s_active = new Scene { name = name, buildIndex = index };
            Engine.Build(build);
            op.m_done = true;
        }
    }
}
