/*
 * Static wrappers over Unity's SceneManager: one loads a scene by build index, replacing the
 * current scenes, and the other adds a scene by name on top.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Studio
{
    public class StudioSceneManager : StudioSingleton<StudioSceneManager>
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return SceneManager.LoadSceneAsync(sceneBuildIndex);
        }

        public static AsyncOperation LoadSceneAsyncAdditive(string sceneName)
        {
            return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        }
    }
}
