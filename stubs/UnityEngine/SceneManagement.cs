// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are loaded by build index or name,
// Single or Additive, the frame after the call; what a scene holds comes from the builder that the host
// registered through StandIn.Engine (a scene with no builder loads empty).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        internal int buildIndex = -1;
        internal string name = "";
        internal bool isLoaded = true;
        internal readonly List<GameObject> roots = new List<GameObject>();

        internal static SceneData active, loading;
        internal static readonly SceneData DontDestroy = new SceneData { name = "DontDestroyOnLoad" };
        internal static readonly List<SceneData> loaded = new List<SceneData>();
        internal static readonly List<SceneData> registry = new List<SceneData>();
        internal Action build;
        static readonly List<Action> pending = new List<Action>();

        internal static void Reset()
        {
            DontDestroy.roots.Clear();
            loaded.Clear();
            registry.Clear();
            pending.Clear();
            loading = null;
            active = new SceneData { name = "Untitled" };
            loaded.Add(active);
        }

        internal static AsyncOperation Queue(int buildIndex, string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            Action build = null;
            foreach (SceneData entry in registry)
                if (sceneName == null ? entry.buildIndex == buildIndex : entry.name == sceneName)
                {
                    buildIndex = entry.buildIndex; sceneName = entry.name; build = entry.build;
                }
            if (sceneName == null) sceneName = "Scene" + buildIndex;
            pending.Add(() => Load(buildIndex, sceneName, mode, build, op));
            return op;
        }

        internal static void ProcessLoads()
        {
            Action[] loads = pending.ToArray();
            pending.Clear();
            foreach (Action load in loads) load();
        }

        static void Load(int buildIndex, string sceneName, LoadSceneMode mode, Action build, AsyncOperation op)
        {
            if (mode == LoadSceneMode.Single)
                foreach (SceneData old in loaded.ToArray()) Unload(old);
            var scene = new SceneData { buildIndex = buildIndex, name = sceneName };
            loaded.Add(scene);
            if (mode == LoadSceneMode.Single) active = scene;
            SceneData previous = loading;
            loading = scene;
            Runtime.BeginDefer();
            try { if (build != null) build(); }
            finally { Runtime.EndDefer(); loading = previous; }
            SceneManager.RaiseLoaded(new Scene(scene), mode);
            op.Complete();
        }

        internal static void Unload(SceneData scene)
        {
            foreach (GameObject root in scene.roots.ToArray()) root.DestroyNow();
            scene.isLoaded = false;
            loaded.Remove(scene);
            if (active == scene) active = loaded.Count > 0 ? loaded[0] : new SceneData { name = "Untitled" };
        }
    }

    public struct Scene
    {
        readonly SceneData data;

        internal Scene(SceneData data) { this.data = data; }

        public int buildIndex { get { return data != null ? data.buildIndex : -1; } }

        public string name { get { return data != null ? data.name : null; } }

        public bool isLoaded { get { return data != null && data.isLoaded; } }

        public bool IsValid() { return data != null; }

        public GameObject[] GetRootGameObjects() { return data != null ? data.roots.ToArray() : new GameObject[0]; }

        public override string ToString() { return name; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode)
        {
            if (sceneLoaded != null) sceneLoaded(scene, mode);
        }

        internal static void ClearEvents() { sceneLoaded = null; }

        public static Scene GetActiveScene() { return new Scene(SceneData.active); }

        public static Scene GetSceneByName(string name)
        {
            foreach (SceneData s in SceneData.loaded) if (s.name == name) return new Scene(s);
            return new Scene(null);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return SceneData.Queue(sceneBuildIndex, null, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return SceneData.Queue(sceneBuildIndex, null, mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return SceneData.Queue(-1, sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return SceneData.Queue(-1, sceneName, mode); }

        [Obsolete("Use SceneManager.UnloadSceneAsync.")]
        public static bool UnloadScene(string sceneName)
        {
            foreach (SceneData s in SceneData.loaded.ToArray())
                if (s.name == sceneName) { SceneData.Unload(s); return true; }
            return false;
        }
    }
}
