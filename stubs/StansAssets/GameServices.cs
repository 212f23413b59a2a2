// Stand-in for Stan's Assets' game services (UM_GameServiceManager over Google Play and Game Center,
// GooglePlayManager, GameCenterManager): Connect signs in the local player (StandInLocalPlayer), with
// the friends of its setting; scores and achievements are the ones the game itself submitted for that
// player, kept on the service's side across restarts and installs (until StandIn.Engine.ForgetServices).
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UM_ConnectionState { DISCONNECTED, CONNECTED }

public enum UM_TimeSpan { ALL_TIME }

public enum UM_CollectionType { FRIENDS_WITH_PLAYER }

public class UM_Result
{
    public UM_Result(bool succeeded, string error) { IsSucceeded = succeeded; Error = error; }
    public bool IsSucceeded { get; private set; }
    public string Error { get; private set; }
}

public class UM_Score
{
    public long LongScore;
}

public class UM_Player
{
    public UM_Player(string id, string name) { PlayerId = id; Name = name; }
    public string PlayerId { get; private set; }
    public string Name { get; private set; }
    public Texture2D SmallPhoto { get; private set; }
    public event Action<Texture2D> SmallPhotoLoaded = delegate { };

    /// <summary>The photo is a blank picture.</summary>
    public void LoadSmallPhoto()
    {
        SmallPhoto = new Texture2D(64, 64);
        SmallPhotoLoaded(SmallPhoto);
    }
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
    public static event Action OnPlayerConnected = delegate { };
    public static event Action OnPlayerDisconnected = delegate { };
    public static event Action<UM_Result> ActionFriendsListLoaded = delegate { };

    static UM_GameServiceManager()
    {
        StandIn.Engine.Resetting += () => { OnPlayerConnected = delegate { }; OnPlayerDisconnected = delegate { }; ActionFriendsListLoaded = delegate { }; };
        StandIn.Engine.Forgetting += () => { playerScores.Clear(); playerAchievements.Clear(); };
    }

    static readonly Dictionary<string, Dictionary<string, long>> playerScores = new Dictionary<string, Dictionary<string, long>>();
    static readonly Dictionary<string, Dictionary<string, float>> playerAchievements = new Dictionary<string, Dictionary<string, float>>();

    Dictionary<string, long> scores { get { return OfLocalPlayer(playerScores); } }
    Dictionary<string, float> achievements { get { return OfLocalPlayer(playerAchievements); } }

    static Dictionary<string, T> OfLocalPlayer<T>(Dictionary<string, Dictionary<string, T>> records)
    {
        Dictionary<string, T> record;
        if (!records.TryGetValue(StandInLocalPlayer.Id, out record)) records[StandInLocalPlayer.Id] = record = new Dictionary<string, T>();
        return record;
    }
    public List<string> FriendsList = new List<string>();

    public UM_ConnectionState ConnectionSate { get; private set; }
    public bool IsConnected { get { return ConnectionSate == UM_ConnectionState.CONNECTED; } }
    public UM_Player Player { get; private set; }
    public string ShownUI { get; private set; }

    public void Connect()
    {
        if (IsConnected) return;
        Player = new UM_Player(StandInLocalPlayer.Id, StandInLocalPlayer.Name);
        ConnectionSate = UM_ConnectionState.CONNECTED;
        OnPlayerConnected();
    }

    public void Disconnect()
    {
        ConnectionSate = UM_ConnectionState.DISCONNECTED;
        OnPlayerDisconnected();
    }

    public void LoadFriends()
    {
        FriendsList = new List<string>(StandInLocalPlayer.Friends.Keys);
        ActionFriendsListLoaded(new UM_Result(IsConnected, IsConnected ? null : "Not connected"));
    }

    public void FriendsLoadedFromCache(List<string> friends) { if (friends != null) FriendsList = friends; }

    public UM_Player GetPlayer(string playerId)
    {
        if (Player != null && Player.PlayerId == playerId) return Player;
        string name;
        return StandInLocalPlayer.Friends.TryGetValue(playerId, out name) ? new UM_Player(playerId, name) : null;
    }

    public void SubmitScore(string leaderboardId, long score, long context)
    {
        if (IsConnected) scores[leaderboardId] = Math.Max(score, GetScore(leaderboardId));
    }

    long GetScore(string leaderboardId) { long s; return scores.TryGetValue(leaderboardId, out s) ? s : 0L; }

    public UM_Score GetCurrentPlayerScore(string leaderboardId, UM_TimeSpan span, UM_CollectionType collection)
    {
        return IsConnected && scores.ContainsKey(leaderboardId) ? new UM_Score { LongScore = scores[leaderboardId] } : null;
    }

    public void UnlockAchievement(string id) { if (IsConnected) achievements[id] = 100f; }

    public void RevealAchievement(string id) { if (IsConnected && !achievements.ContainsKey(id)) achievements[id] = 0f; }

    public float GetAchievementProgress(string id) { float p; return achievements.TryGetValue(id, out p) ? p : 0f; }

    public void ShowAchievementsUI() { ShownUI = "achievements"; }

    public void ShowLeaderBoardsUI() { ShownUI = "leaderboards"; }

    public void ShowLeaderBoardUI(string leaderboardId) { ShownUI = "leaderboard:" + leaderboardId; }
}

public class GP_Player
{
    public string playerId, name;
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
    public string currentAccount { get { return UM_GameServiceManager.Instance.IsConnected ? StandInLocalPlayer.Id + "@local" : null; } }
    public List<string> deviceGoogleAccountList { get { return new List<string> { StandInLocalPlayer.Id + "@local" }; } }
    public string loadedAuthToken { get { return UM_GameServiceManager.Instance.IsConnected ? "google-token-" + StandInLocalPlayer.Id : null; } }
    public GP_Player player { get { return UM_GameServiceManager.Instance.IsConnected ? new GP_Player { playerId = StandInLocalPlayer.Id, name = StandInLocalPlayer.Name } : null; } }
}

public class GK_Player
{
    public string Id, Alias, DisplayName;
}

public class GameCenterManager
{
    public static GK_Player Player
    {
        get { return UM_GameServiceManager.HasInstance && UM_GameServiceManager.Instance.IsConnected ? new GK_Player { Id = StandInLocalPlayer.Id, Alias = StandInLocalPlayer.Name, DisplayName = StandInLocalPlayer.Name } : null; }
    }
}
