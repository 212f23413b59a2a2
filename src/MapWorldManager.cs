using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Studio;

public class MapWorldManager : StudioSingletonScene<MapWorldManager>
{
    public const float WORLD_Y_SIZE = 15.36004f;

    public Dictionary<int, MapWorld> worlds = new Dictionary<int, MapWorld>();
    List<int> loadingWorlds = new List<int>();

    void OnDisable()
    {
        StopAllCoroutines();
    }

    public bool IsLevelLoaded(int level)
    {
        return IsWorldLoaded(GetWorldIdFromLevel(level));
    }

    public void GetLevelAsync(int level, System.Action<SelectLevel> onLoaded = null)
    {
        int worldId = GetWorldIdFromLevel(level);

        if (IsWorldLoaded(worldId))
        {
            if (onLoaded != null)
                onLoaded(GetWorldFromId(worldId).GetLevel(level));
        }
        else
        {
            GetWorldAsync(worldId, (MapWorld world) =>
            {
                if (onLoaded != null)
                    onLoaded(world.GetLevel(level));
            });
        }
    }

    void GetWorldAsync(int world, System.Action<MapWorld> onWorldLoaded = null)
    {
        StartCoroutine(LoadWorldCor(world, onWorldLoaded));
    }

    IEnumerator LoadWorldCor(int worldId, System.Action<MapWorld> onWorldLoaded)
    {
        // Waits while another request loads the same world, so it is loaded once and never added
        // to the dictionary twice.
        while (loadingWorlds.Contains(worldId))
        {
            yield return null;
        }

        if (!IsWorldLoaded(worldId))
        {
            loadingWorlds.Add(worldId);
            string sceneName = GetSceneNameFromWorld(worldId);

            AsyncOperation worldLoader = StudioSceneManager.LoadSceneAsyncAdditive(sceneName);

            yield return new WaitUntil(() => { return worldLoader.isDone; });

            var rootObjs = SceneManager.GetSceneByName(sceneName).GetRootGameObjects();

            MapWorld newlySpawnedMapWorld = null;
            foreach (var rootObj in rootObjs)
            {
                newlySpawnedMapWorld = rootObj.GetComponentInChildren<MapWorld>(true);

                if (newlySpawnedMapWorld != null)
                {
                    break;
                }
            }
            if (newlySpawnedMapWorld == null)
            {
                Debug.LogError("Cannot find map world in newly spawned scene");
                // Exits with the id still marked as loading, so later requests for this world
                // wait.
                yield break;
            }

            // The world is reparented under this manager before its scene is unloaded, so it
            // survives the unload.
            newlySpawnedMapWorld.SetWorldId(worldId, transform);
            worlds.Add(worldId, newlySpawnedMapWorld);

            loadingWorlds.Remove(worldId);
            SceneManager.UnloadScene(sceneName);
        }

        if (onWorldLoaded != null)
            onWorldLoaded(GetWorldFromId(worldId));
    }

    MapWorld GetWorldFromId(int worldId)
    {
        if (IsWorldLoaded(worldId))
        {
            return worlds[worldId];
        }
        Debug.LogError("Returning null world:" + worldId);
        return null;
    }

    bool IsWorldLoaded(int worldId)
    {
        return worlds.ContainsKey(worldId);
    }

    string GetSceneNameFromWorld(int world)
    {
        // Only ten world scenes exist; ids wrap, e.g. world 11 and world 1 both load MapWorld001.
        world = ((world - 1) % 10) + 1;
        return string.Format("MapWorld" + world.ToString("D3"));
    }

    int GetWorldIdFromLevel(int level)
    {
        // Twenty levels per world: levels 1 to 20 are world 1 and level 21 is world 2.
        return 1 + (level - 1) / 20;
    }
}
