/*
 * Shows one gift request row. Initialize stores the request and callback, picks the message, icon
 * and background from the action type and gift id, and fills in the sender's name and photo. A
 * friends-loaded event fills the name and photo again. A click disables the button and hands the
 * request plus Accepted to the callback, which shows the completed icon or enables the button
 * again.
 */
using System;
using rowIds = Google2u.Localization.rowIds;
using Studio;
using UnityEngine;
using UnityEngine.UI;

[System.Obsolete("No gifts from BBP onwards. Only is Blossom and BSM")]
public class FbGiftItem : MonoBehaviour
{
    public Image playerPhoto;
    public StudioText playerName;
    public StudioText message;
    public Image actionImage;
    public Image bground;

    public Sprite acceptLife;    
    public Sprite acceptGold;
    /// <summary>
    /// Send icons return the accept sprites, so send and accept rows show the same icon.
    /// </summary>
    Sprite sendLife
    {
        get
        {
            return acceptLife;
        }
    }
    Sprite sendGold
    {
        get
        {
            return acceptGold;
        }
    }
    public Sprite completedSprite;
    public Sprite acceptBg;
    public Sprite giveBg;

    /// <summary>
    /// Receives the request and a completion callback that takes the success result.
    /// </summary>
    System.Action<FB_AppRequest, System.Action<bool>> onAccept;
    FB_AppRequest req;

    void Awake()
    {
        // Subscribed for the row's whole lifetime, so the name and photo update when the friends
        // list arrives after Initialize.
        SPFacebook.OnFriendsDataRequestCompleteAction += FbFriendsLoaded;
    }

    void OnDestroy()
    {
        SPFacebook.OnFriendsDataRequestCompleteAction -= FbFriendsLoaded;
    }

    public void Initialize(FB_AppRequest req, System.Action<FB_AppRequest, System.Action<bool>> onAccept = null)
    {
        // A request without an object is logged and ignored, so the row keeps whatever it showed
        // before.
        if (req.Object == null)
        {
            StudioLog.Error("FbGiftItem. Initialize Exception Request: " + req);
            return;
        }

        if (null != actionImage)
        {
            // Clears a completed icon and disabled button left from an earlier request on this
            // row.
            actionImage.overrideSprite = null;
            actionImage.GetComponent<Button>().interactable = true;
        }
        this.onAccept = onAccept;
        this.req = req;
        SetConfiguration();
        LoadContentFromFb();
    }

    void LoadContentFromFb()
    {
        playerName.Set(req.FromName);
        FB_UserInfo ators = null;
        // The sender's own name stays unless a logged-in user has this sender in the loaded
        // friends list; then the friend's name and photo replace it.
        if (SPFacebook.Instance.IsLoggedIn && SPFacebook.Instance.friends != null && SPFacebook.Instance.friends.TryGetValue(req.FromId, out ators))
        {
            playerName.Set(ators.Name);
            StudioSPFacebook.Instance.LoadFbUserPhoto(ators, SetFriendPhoto, true);
        }
        playerName.GetComponent<TruncateName>().Refresh();
    }

    void SetFriendPhoto(Texture2D photo)
    {
        // The photo arrives later, so the row may already be destroyed or hold an invalid texture.
        if (this != null && null != playerPhoto && DownloadImage.Instance.IsValidTex2D(photo))
        {
            playerPhoto.overrideSprite = StudioUILib.SpriteFromTexture2d(photo);
        }
    }

    void FbFriendsLoaded(FB_Result res)
    {
        LoadContentFromFb();
    }

    void SetConfiguration()
    {
        if (req.ActionType == FB_RequestActionType.SEND)
        {
            // An unknown gift id leaves the message and icon unchanged, though the background is
            // still set.
            if (req.Object.Id == FbGiftManager.GEM_GIFT_OBJECT_ID)
            {
                message.Set(TextStrings.Get(rowIds.ID_NEED_GEMS));
                actionImage.overrideSprite = sendGold;
            }
            else if (req.Object.Id == FbGiftManager.LIFE_GIFT_OBJECT_ID)
            {
                message.Set(TextStrings.Get(rowIds.ID_NEED_LIFE));
                actionImage.overrideSprite = sendLife;
            }
            bground.overrideSprite = giveBg;
        }
        else if (req.ActionType == FB_RequestActionType.ACCEPT)
        {
            if (req.Object.Id == FbGiftManager.GEM_GIFT_OBJECT_ID)
            {
                message.Set(TextStrings.Get(rowIds.ID_SENT_GEMS));
                actionImage.overrideSprite = acceptGold;
            }
            else if (req.Object.Id == FbGiftManager.LIFE_GIFT_OBJECT_ID)
            {
                message.Set(TextStrings.Get(rowIds.ID_SENT_LIFE));
                actionImage.overrideSprite = acceptLife;
            }
            bground.overrideSprite = acceptBg;
        }
    }

    public void ButtonClicked()
    {
        // Disabled before the callback so a second click cannot resend; it stays disabled when no
        // callback is set.
        actionImage.GetComponent<Button>().interactable = false;
        if (null != onAccept)
            onAccept(req, Accepted);
    }

    void Accepted(bool success)
    {
        // Guards against the row being destroyed before the callback returns.
        if (this != null && null != actionImage)
        {
            if (success)
                actionImage.overrideSprite = completedSprite;
            else
                actionImage.GetComponent<Button>().interactable = true;
        }
    }
}
