// Stand-in for the UniRate asset (the rate-this-app prompt): it keeps its flags; the store page is not opened.
using UnityEngine;

public class UniRate : MonoBehaviour
{
    static UniRate instance;

    public string applicationVersion = "1.0";
    public bool ratedThisVersion;
    public bool waitingByRemindLater;

    public static UniRate Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("UniRateManager").AddComponent<UniRate>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public void UniRateUserWantRemind() { waitingByRemindLater = true; }

    public void UniRateUserWantToRate() { ratedThisVersion = true; waitingByRemindLater = false; }
}
