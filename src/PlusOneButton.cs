/*
 * Shows a share button built from AN_PlusButton for a fixed store URL and counts its clicks in
 * PlayerPrefs. Awake may deactivate the object at random, before Start runs. Start decides from
 * stored clicks, reachability and session count whether to create the button. OnEnable and
 * OnDisable show and hide it, and each click is stored and reported through the analytics client.
 */
using UnityEngine;
using Studio;

using CodeStage.AntiCheat.ObscuredTypes;
using SA.Analytics.Google;

public class PlusOneButton : MonoBehaviour
{
    const string PP_KEY = "PlusOneIndex";
    static string PlusUrl = "https://market.android.com/details?id=com.brinenix.BubbleIcePop";

    private AN_PlusButton plusButton;
    private int clickIndex;
    TextAnchor anchor = TextAnchor.MiddleRight;

    void Awake()
    {
        if (StudioRandom.getRandomBool())
        {
            // the default for plus is true, so we need to disable it to hide it
            gameObject.SetActive(false);
        }
    }
    // Use this for initialization
    void Start()
    {
        clickIndex = PlayerPrefs.GetInt(PP_KEY, 0);
        // Example: with 3 stored clicks, a reachable network and a session count of 5 the button
        // is built, while a session count of 1 or 20 skips it.
        if (clickIndex < 10 && StudioReachability.Instance.IsReachable && LocalAnalytics.Instance.GetAppSessionCount() >=2 && LocalAnalytics.Instance.GetAppSessionCount() < 20)
        {
            plusButton = new AN_PlusButton(PlusUrl, AN_PlusBtnSize.STANDARD, AN_PlusBtnAnnotation.INLINE);
            plusButton.SetGravity(anchor);
            plusButton.ButtonClicked += ButtonClicked;
            plusButton.Show();
            plusButton.Refresh();
        }
        else
        {
            StudioLog.Warn("Not showing plus one to new or old user: " + clickIndex);
        }

    }

    void OnEnable()
    {
        if (plusButton != null && StudioReachability.Instance.IsReachable)
        {
            plusButton.Show();
        }

    }

    void OnDisable()
    {
        if (plusButton != null)
        {
            plusButton.Hide();
        }
    }

    void ButtonClicked()
    {
        // Once ten clicks are stored, later launches never build the button again.
        clickIndex++;
        PlayerPrefs.SetInt(PP_KEY, clickIndex);
        Manager.Client.SendSocialHit("PlusOne", "Google+", "Button");

    }


}
