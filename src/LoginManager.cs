/*
 * Manages sign-in to the platform game service and how often that sign-in is retried
 * automatically. A disconnect counter stored in PlayerPrefs is set to -1 on a successful
 * connection and raised on each disconnect, and CanAutoConnect compares it with a per-platform
 * limit. Connect subscribes the two result handlers, and ConnectionFinished removes them once
 * either one fires. After connecting, the friends list is either fetched after a delay or restored
 * from an ObscuredPrefs cache, depending on an event gate.
 */
using UnityEngine;
using SA.Common.Pattern;
using System;
using Studio;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class LoginManager : StudioSingleton<LoginManager>
{
    private const string DISCONNECT_PP_KEY = "NoLogin";
    private int disconnectCount = 0;

	//getter
	public bool IsEnabled
	{
		get
        {
			if(StudioLibSetting.IsAmazon())
            {
                return false;
            }

			return true;
		}
	}

	public bool IsConnected
	{
		get
		{
			return UM_GameServiceManager.Instance.IsConnected;
		}
	}

	public bool CanAutoConnect()
	{
        // The stored count is read on each call, so the value Initialize logs matches the one just
        // checked.
        disconnectCount = PlayerPrefs.GetInt(DISCONNECT_PP_KEY, 0);

        return IsEnabled && disconnectCount < MaxDisconnectCount();
	}

    private int MaxDisconnectCount()
    {
        // With Android's limit of 0, a fresh install (count 0) does not auto-connect; only a prior
        // successful connection (count -1) allows it. Elsewhere the limit of 2 allows auto-connect
        // until two disconnects are recorded.
        if (Application.platform == RuntimePlatform.Android)
        {
            return 0;
        }
        else
        {
            return 2;
        }
    }
	
	public void Initialize()
	{
        if (LoginManager.Instance.CanAutoConnect())
        {
            LoginManager.Instance.Connect();
        }
        else
        {
            StudioLog.Warn(IsEnabled + " Cannot auto connect, player have declined " + disconnectCount + " times");
        }
	}

	public void Connect()
	{
		//subscribing for events
        StudioLog.Warn("Connecting to game service");

        // Removing before adding keeps each handler subscribed once, even if Connect is called
        // again before the first attempt finishes.
        UM_GameServiceManager.OnPlayerConnected -= OnConnected;
        UM_GameServiceManager.OnPlayerDisconnected -= OnDisconnected;

        UM_GameServiceManager.OnPlayerConnected += OnConnected;
        UM_GameServiceManager.OnPlayerDisconnected += OnDisconnected;

        //connecting to the player
        UM_GameServiceManager.Instance.Connect();
	}

    const string EVENT_LOAD_NATIVE_FRIENDS = "LoginManager.LoadNativeFriends";
    const string PP_KEY_NATIVE_FRIENDS = "LoginManager.NativeFriends";

    private void OnConnected() {
        // -1 marks a successful sign-in, and it passes the check in CanAutoConnect on every
        // platform.
        disconnectCount = -1;
        PlayerPrefs.SetInt(DISCONNECT_PP_KEY, disconnectCount);

        ConnectionFinished();

        StudioLoginReporter.Instance.ReportNativeLogin();

        if(StudioEventManager.Instance.IsReady(EVENT_LOAD_NATIVE_FRIENDS, true))
        {
            // The friends fetch runs 7 seconds later. The this == null check stops it if this
            // Unity object has been destroyed in the meantime.
            LeanTween.delayedCall(7f, () =>
            {
                if (this == null) return;
                UM_GameServiceManager.ActionFriendsListLoaded -= NativeFriendsLoaded;
                UM_GameServiceManager.ActionFriendsListLoaded += NativeFriendsLoaded;
                UM_GameServiceManager.Instance.LoadFriends();
            });
        }
        else
        {
            //load from cache
            UM_GameServiceManager.ActionFriendsListLoaded -= NativeFriendsLoaded;
            // When the gate is not ready, the cached list is handed over instead, or null if
            // nothing was stored.
            UM_GameServiceManager.Instance.FriendsLoadedFromCache(StudioJsonConvert.DeserializeObscuredPrefs<List<string>>(PP_KEY_NATIVE_FRIENDS, null));
        }
    }

    private void NativeFriendsLoaded(UM_Result res)
    {
        UM_GameServiceManager.ActionFriendsListLoaded -= NativeFriendsLoaded;

        if (res.IsSucceeded)
        {
            StudioLog.Warn("Native Friends: " + UM_GameServiceManager.Instance.FriendsList.ToStudioString());

            // Only a successful fetch updates the gate and the cache, so a failed fetch leaves the
            // previous cached list in place.
            StudioEventManager.Instance.ResetRegisterEventHours(EVENT_LOAD_NATIVE_FRIENDS, 12f);

            ObscuredPrefs.SetString(PP_KEY_NATIVE_FRIENDS, StudioJsonConvert.Serialize(UM_GameServiceManager.Instance.FriendsList));
        }
        else
        {
            StudioLog.Warn("NativeFriendsLoaded Error: " + res.Error);
        }
    }

	private void OnDisconnected() {
        // Counting from -1, the first disconnect would give 0, so it is raised to 1. For example,
        // -1 becomes 1, and the next disconnect makes 2, which stops auto-connect outside Android.
        disconnectCount++;
        if(disconnectCount < 1)
        {
            disconnectCount = 1;
        }

        PlayerPrefs.SetInt(DISCONNECT_PP_KEY, disconnectCount);

        ConnectionFinished();
	}

    private void ConnectionFinished() {
		UM_GameServiceManager.OnPlayerConnected -= OnConnected;
		UM_GameServiceManager.OnPlayerDisconnected -= OnDisconnected;
    }

    public void LoadNativeUserPhoto(UM_Player user, Action<Texture2D> downloaded)
    {
        Texture2D tex = user.SmallPhoto;
        // A valid existing photo is passed to the callback straight away and synchronously.
        // Otherwise the callback waits for SmallPhotoLoaded.
        if (StudioSingleton<DownloadImage>.Instance.IsValidTex2D(tex))
        {
            downloaded(tex);
        }
        else
        {
            user.SmallPhotoLoaded -= downloaded; //For safety to avoid double assignment
            user.SmallPhotoLoaded += downloaded;
            user.LoadSmallPhoto();
        }
    }
}
