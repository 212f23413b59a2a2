/*
 * Keeps a persistent object whose content objects are active only while the scene chosen by
 * myLevel is loaded. The object survives scene loads. On every load it compares the new scene's
 * build index with the index that GetLevelNum maps from myLevel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StudioSceneActivator : MonoBehaviour {
	public enum LevelEnum { MENU, MAP, GAME };
	public LevelEnum myLevel;
	public GameObject[] content;
	void Awake(){
        if (content.Length == 0)
        {
            Studio.StudioLog.Error(gameObject.name + " : Please initialized content ");
        }

		DontDestroyOnLoad (gameObject);
		SceneManager.sceneLoaded -= OnLevelWasLoadedNew;
		SceneManager.sceneLoaded += OnLevelWasLoadedNew;
        // Content starts hidden until a scene load with a matching index arrives.
        Show(false);
	}
	void OnDestroy(){
		SceneManager.sceneLoaded -= OnLevelWasLoadedNew;
    }

	void OnLevelWasLoadedNew(Scene scene, LoadSceneMode mode)
    {
        Show(scene.buildIndex == GetLevelNum(myLevel));
    }

    void Show(bool val)
    {
        foreach (GameObject go in content)
        {
            if (go != null)
            {
                go.SetActive(val);
            }
        }
    }

    int GetLevelNum(LevelEnum level)
    {
        switch (level)
        {
            case LevelEnum.MENU:
                // MENU maps to the ANIMATION scene index.
                return (int)GameScenes.ANIMATION;
            case LevelEnum.MAP:
                return (int)GameScenes.MAP;
            case LevelEnum.GAME:
                return (int)GameScenes.GAME;
        }
        return -1;
    }
}
