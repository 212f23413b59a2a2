/*
 * Debug overlay that toggles AppConfig.TEST and stores the choice in player prefs under "test". It
 * sends one analytics app-view hit on start and persists across scene loads. Its button flips the
 * mode, unlocks every level with score 0 and saves.
 */
using UnityEngine;
using Studio;

public class TestButton : MonoBehaviour {
    private bool isTest;
	// Use this for initialization
	void Start () 
    {
        SendCampaignHit();
        // isTest is still false here, so real mode is the default when nothing is stored.
        isTest = (StudioPlayerPrefs.GetBool("test", isTest));
        GameObject.DontDestroyOnLoad(gameObject);
        Refresh();
	}

    private void SendCampaignHit()
    {
        SA.Analytics.Google.Manager.Client.CreateHit(SA.Analytics.Google.HitType.APPVIEW); 
        SA.Analytics.Google.Manager.Client.SetCampaignSource("source"); 
        SA.Analytics.Google.Manager.Client.SetCampaignName("campaign"); 
        SA.Analytics.Google.Manager.Client.Send(); 
        
    }

    private void UrlParamTest()
    {
        var tmp = StudioStringLib.RandomizeDaily("http://photos.example?hello=1243&apple=sample.example");
        var another = StudioStringLib.RandomizeDaily("http://photos.example?hello&");
        var mytest = StudioStringLib.RandomizeDaily("http://game.example/ref/configV2.txt");
    }
	
	void Refresh()
    {
        AppConfig.TEST = isTest;
        StudioPlayerPrefs.SetBool("test", isTest);
    }

    void UnlockAllLevels(int max = LevelSelectController.MAXLEVEL)
    {
        // The loop is inclusive, so it covers levels 0 through max, which is max + 1 entries.
        for (int i = 0; i <= max; i++)
        {
            LevelPlayerPrefs.SetScore(i, 0);
            LevelPlayerPrefs.SetUnlock(i);
        }
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(10,10,Screen.width / 8f, Screen.height / 16f), isTest ? "TEST" : "REAL"))
        {
            isTest = !isTest;
            UnlockAllLevels();
            Refresh();
        }
    }
}
