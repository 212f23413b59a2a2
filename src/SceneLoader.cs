/*
 * Loads scene 3 asynchronously and mirrors its load progress into the image's fill amount. The
 * progress loop stops early if the image is missing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SceneLoader : MonoBehaviour
{
    const int LEVEL_INDEX = 3;

    public Image progressImg;
    void Start()
    {
        StartCoroutine(SceneLoadCor());
    }

    IEnumerator SceneLoadCor()
    {
        if (progressImg != null)
        {
            progressImg.fillAmount = 0;
        }
        var levelLoading = Studio.StudioSceneManager.LoadSceneAsync(LEVEL_INDEX); 
        while (!levelLoading.isDone && progressImg != null)
        {
            yield return null;
            progressImg.fillAmount = levelLoading.progress;
        }
    }
}
