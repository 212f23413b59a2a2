using System;
using SA.Common.Pattern;
using Studio;

/// <summary>
/// Gems and lives sent between Facebook friends as app requests with a gift object.
/// </summary>
public class FbGiftManager : StudioSingleton<FbGiftManager>
{
    public enum Item
    {
        GEMS,
        LIVES
    }

    public const string GEM_GIFT_OBJECT_ID = "YOUR_FB_GEM_GIFT_OBJECT_ID";
    public const string LIFE_GIFT_OBJECT_ID = "YOUR_FB_LIFE_GIFT_OBJECT_ID";

    /// <summary>
    /// Asks every friend for the item: each is asked to SEND it, as the friend's gift list reads.
    /// </summary>
    public void AskGift(Item item)
    {
        var friends = Singleton<SPFacebook>.Instance.friendsIds.ToArray();
        Request(item == Item.GEMS ? GEM_GIFT_OBJECT_ID : LIFE_GIFT_OBJECT_ID, friends, FB_RequestActionType.SEND, null);
    }

    public void SendGift(string objectId, string toId, Action<FB_Result> done)
    {
        SendGift(objectId, new[] { toId }, done);
    }

    /// <summary>
    /// Sends the item: the friends find it to ACCEPT in their gift list.
    /// </summary>
    public void SendGift(string objectId, string[] to, Action<FB_Result> done)
    {
        Request(objectId, to, FB_RequestActionType.ACCEPT, done);
    }

    void Request(string objectId, string[] to, FB_RequestActionType action, Action<FB_Result> done)
    {
        Singleton<SPFacebook>.Instance.SendAppRequest(TextStrings.Get(Google2u.Localization.rowIds.ID_GIFT), to, objectId, action, result =>
        {
            if (done != null)
            {
                done(result);
            }
        });
    }
}
