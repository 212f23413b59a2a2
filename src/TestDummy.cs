/*
 * Logs the app's storage paths at start, then prompts the rate dialog after one second and again
 * five seconds after each prompt.
 */
using UnityEngine;
using Studio;

public class TestDummy : MonoBehaviour {
	// Use this for initialization
    void Start()
    {
        Debug.Log("persistentDataPath= " + Application.persistentDataPath);
        Debug.Log("temporaryCachePath= " + Application.temporaryCachePath);
        Debug.Log("temporaryCachePath= " + Application.dataPath);

        Invoke("ShowRate", 1);
    }

    void ShowRate()
    {
        StudioSingletonSafe<RateDialog>.Instance.Prompt();
        Invoke("ShowRate", 5);

    }
	
}
