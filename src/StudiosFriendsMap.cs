/*
 * Groups friends by the highest level each has reached, for display on the map. On enable, when
 * SELDAVEX is connected, it walks the friend ids, skips the user, and keeps scores from 1 to
 * MAX_LEVELS whose id is in UserIdMap. Each kept friend is filed under the integer value of the
 * score, and FriendsUpdated then tells listeners to read GetMapFriends. GetNewFriend clones the
 * prefab under this object.
 */
using System.Collections.Generic;
using Studio;
using Studio.Studios;
using UnityEngine;

public class StudiosFriendsMap : StudioSingletonScene<StudiosFriendsMap>
{
    public StudiosLBFriendUI friendPrefab;

    /// <summary>
    /// Starts as an empty delegate so that Initialize can raise it without a null check.
    /// </summary>
    public static event System.Action FriendsUpdated = () => { };



    /// <summary>
    /// Maps each level to the friends at that level; cleared and rebuilt on every enable that finds
    /// SELDAVEX connected.
    /// </summary>
    Dictionary<int, List<StudiosLBFriend>> friendMap = new Dictionary<int, List<StudiosLBFriend>>();

    void OnEnable()
    {
        // Nothing is built until SELDAVEX is connected; GetMapFriends then returns empty lists.
        if (!StudioSingleton<SELDAVEX>.Instance.IsConnected) {
            return;
        }

        Initialize();
    }

    void Clean()
    {
        // Hides the template that GetNewFriend clones; instances already created are left alone.
        friendPrefab.gameObject.SetActive(false);
    }

    /// <summary>
    /// returns the list of friends who are at the level given
    /// </summary>
    public List<StudiosLBFriend> GetMapFriends(int level)
    {
        if (friendMap.ContainsKey(level)) {
            return friendMap[level];
        }

        // A level with no friends gets a new list that is not stored, so changes to it never reach
        // the map, whereas a listed level returns the live list.
        return new List<StudiosLBFriend>();
    }

    void Initialize()
    {
        Clean();

        friendMap.Clear();

        foreach (var friendId in StudioSingleton<SELDAVEX>.Instance.SocialMapManager.FriendIds) {
            // The score is read before the self check, and the user's own id is skipped just
            // after.
            var score = StudioSingleton<SELDAVEX>.Instance.ScoreManager.GetUserMaxLevelScore(friendId);
            if (friendId == StudioSingleton<SELDAVEX>.Instance.UserId) {
                continue;
            }
            // A score outside 1 to MAX_LEVELS is only logged. A score in range goes under its
            // (int) value, provided UserIdMap knows the id.
            if (score >= 1 && score <= StudioSingleton<ScoreManager>.Instance.MAX_LEVELS) {
                if (StudioSingleton<SELDAVEX>.Instance.SocialMapManager.UserIdMap.ContainsKey(friendId)) {
                    var level = (int)score;
                    if (!friendMap.ContainsKey(level)) {
                        friendMap.Add(level, new List<StudiosLBFriend>());
                    }
                    friendMap[level].Add(new StudiosLBFriend(StudioSingleton<SELDAVEX>.Instance.SocialMapManager.UserIdMap[friendId], score));
                } else {
                    StudioLog.Error(GetSocial(friendId) + " :  Does not exist in UserIdMap");
                }
            } else {
                StudioLog.Warn(GetSocial(friendId) + " score is  " + score);
            }
        }

        FriendsUpdated();
    }

    string GetSocial(string userId)
    {
        if (StudioSingleton<SELDAVEX>.Instance.SocialMapManager.UserIdMap.ContainsKey(userId)) {
            return StudioSingleton<SELDAVEX>.Instance.SocialMapManager.UserIdMap[userId].SocialId + "-" + StudioSingleton<SELDAVEX>.Instance.SocialMapManager.UserIdMap[userId].Name;
        } else {
            return userId;
        }
    }

    public StudiosLBFriendUI GetNewFriend()
    {
        var f = Instantiate(friendPrefab) as StudiosLBFriendUI;
        // Passing false keeps the clone's local layout rather than its world position.
        f.transform.SetParent(transform, false);
        return f;
    }
}
