using System;
using System.Collections.Generic;
using SA.Common.Pattern;
using Studio;
using UnityEngine;

/// <summary>
/// Sends the player's Facebook requests: invites to friends who don't play yet, pokes to friends
/// who do, and shares of the game on the player's feed.
/// </summary>
public class FbAppRequestManager : StudioSingleton<FbAppRequestManager>
{
    const string PP_KEY_LAST_INVITE = "FbAppRequestManager.LastInvite";

    /// <summary>
    /// The invitable friends' request tokens (invited ones too unless excludeInvited).
    /// </summary>
    public string[] ToFbArray(bool excludeInvited)
    {
        var ids = new List<string>();
        foreach (FB_UserInfo friend in StudioSingleton<StudioSPFacebook>.Instance.StudioInvitableFriendsList)
        {
            if (!excludeInvited || !PlayerPrefs.HasKey(InviteKey(friend.Id)))
            {
                ids.Add(friend.Id);
            }
        }
        return ids.ToArray();
    }

    /// <summary>
    /// True when the last invite to all was sent more than the given hours ago, or never.
    /// </summary>
    public bool LastInvitedHoursGap(int hours)
    {
        return DateTime.UtcNow.Subtract(StudioPlayerPrefs.GetDate(PP_KEY_LAST_INVITE, DateTime.MinValue)).TotalHours > hours;
    }

    public void InviteAll(Action<bool> done = null)
    {
        string[] friends = ToFbArray(false);
        Send(Communicator.GetSharingText(), friends, FB_RequestActionType.Send, result =>
        {
            if (result)
            {
                StudioPlayerPrefs.SetDate(PP_KEY_LAST_INVITE, DateTime.UtcNow);
                foreach (string id in friends)
                {
                    PlayerPrefs.SetInt(InviteKey(id), 1);
                }
            }
            if (done != null)
            {
                done(result);
            }
        });
    }

    public void SendInvite(string fbId)
    {
        Send(Communicator.GetSharingText(), new[] { fbId }, FB_RequestActionType.Send, result =>
        {
            if (result)
            {
                PlayerPrefs.SetInt(InviteKey(fbId), 1);
            }
        });
    }

    /// <summary>
    /// Checks that the friend can be poked. A caller with a callback sends the poke from it;
    /// otherwise the poke goes here, with the message or the chase for the current level.
    /// </summary>
    public void Poke(string fbId, Action<bool> done = null, string message = null)
    {
        bool canPoke = StudioSingleton<FacebookManager>.Instance.IsLoggedIn && !string.IsNullOrEmpty(fbId);
        if ((message != null || done == null) && canPoke)
        {
            SendPokeRequestByFbId(fbId, message ?? Communicator.GetChasingMessage(GlobalData.GetCurrentLevel()));
        }
        if (done != null)
        {
            done(canPoke);
        }
    }

    public void SendPokeRequestByFbId(string fbId, string message)
    {
        Send(message, new[] { fbId }, FB_RequestActionType.Send, null);
    }

    public void ShareMe(Action<bool> done = null)
    {
        if (!StudioSingleton<FacebookManager>.Instance.IsLoggedIn)
        {
            if (done != null)
            {
                done(false);
            }
            return;
        }
        Singleton<SPFacebook>.Instance.FeedShare(Communicator.GetSharingText(), result =>
        {
            if (done != null)
            {
                done(result.IsSucceeded);
            }
        });
    }

    void Send(string message, string[] to, FB_RequestActionType action, Action<bool> done)
    {
        if (!StudioSingleton<FacebookManager>.Instance.IsLoggedIn || to.Length == 0)
        {
            if (done != null)
            {
                done(false);
            }
            return;
        }
        Singleton<SPFacebook>.Instance.SendAppRequest(message, to, null, action, result =>
        {
            if (done != null)
            {
                done(result.IsSucceeded);
            }
        });
    }

    static string InviteKey(string fbId)
    {
        return "FbAppRequestManager.Invited." + fbId;
    }
}
