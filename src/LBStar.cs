/*
 * Shows one leaderboard star. It either displays a level number in the child text, or, when the
 * value is empty, hides the text and shows the message image on the second child. Components are
 * looked up lazily through Awake, so Set and Reset also work when called before Unity runs Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using Studio;

[RequireComponent(typeof(Image))]
public class LBStar : MonoBehaviour
{
    StudioText myLevelText;
    Image img;
    Sprite defaultSprite;
    Image messageImg;


    void Awake()
    {
        if (img == null) {
            img = GetComponent<Image>();
            defaultSprite = img.sprite;
        }

        if (myLevelText == null) {
            myLevelText = GetComponentInChildren<StudioText>();
        }
        if (messageImg == null) {
            // The message image must sit on the transform's second child (index 1).
            messageImg = transform.GetChild(1).GetComponent<Image>();
        }
    }

    public void Reset()
    {
        // Calling Awake first makes sure the cached components and the default sprite exist before
        // they are used.
        Awake();
        img.sprite = defaultSprite;
        myLevelText.Set(string.Empty);
    }

    /// <summary>
    /// Shows the friend's highest level; an invitable friend has none, so the message image shows.
    /// </summary>
    public void Initialize(StudiosLBFriend user)
    {
        Set(null, user.IsInvitable ? string.Empty : user.GetMaxLevel().ToString());
    }

    public void Set(Sprite sr = null, string value = "", bool setChildImage = false)
    {
        Awake();

        // A non-null sprite replaces the star's own sprite, or the message sprite when
        // setChildImage is true; null leaves both unchanged.
        if (sr != null) {
            (setChildImage ? messageImg : img).sprite = sr;
        }
        myLevelText.Set(value);

        myLevelText.gameObject.SetActive(!string.IsNullOrEmpty(value));
        messageImg.gameObject.SetActive(string.IsNullOrEmpty(value));
    }
}
