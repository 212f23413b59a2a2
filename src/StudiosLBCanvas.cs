/*
 * Builds the friend leaderboard for the queued level, or a max-level board. It gathers scores from
 * SELDAVEX, filters them, sorts them, marks the leader and appends random invitable friends. Row
 * objects are then created or reused over several frames. Login, friend-load, user-data,
 * player-connect and data-loaded events re-run Activate or the photo download; they are subscribed
 * in Awake and removed in OnDestroy. The static DataRefreshed event fires after each rebuild and
 * after each new valid photo.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SA.Common.Pattern;
using Studio;
using Studio.Studios;
using Facebook.Unity;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StudiosLBCanvas : StudioSingletonSafe<StudiosLBCanvas>
{
	/// <summary>
	/// Friends whose max level is more than 100 below the board level are dropped. For level 150, a
	/// friend at 40 (gap 110) is dropped and one at 50 (gap 100) is kept. On the max-level board
	/// the level is 0, so any friend with a non-negative max level passes.
	/// </summary>
	private const int MAX_GAP_LEVEL = 100;
	private static bool ADD_ZERO_SCORE = true;

	/// <summary>
	/// Starting with an empty delegate lets DataRefreshed be invoked without a null check when
	/// nobody has subscribed.
	/// </summary>
	public static Action DataRefreshed = ()=> {};

	[HideInInspector]
	public Texture2D MyPhoto;
	[HideInInspector]
	public bool IsFbPhoto;

	public StudiosLBFriendUI friendPrefab;
	public GameObject BG;
	public Transform parent;
	public Transform connectFbButton;
	public ScrollRect myScrollBar;

    [UnityEngine.SerializeField]
    Canvas fbCanvas;

	public List<StudiosLBFriend> LevelScoreList = new List<StudiosLBFriend>();
	public List<StudiosLBFriendUI> spawnedFriends = new List<StudiosLBFriendUI>();

    void Awake()
	{
		base.Awake();
		if(myScrollBar == null)
			myScrollBar = GetComponentInChildren<ScrollRect>();

		FacebookManager.OnLogin -= Activate;
		FacebookManager.OnLogin += Activate;
		StudioSPFacebook.OnInvitableFriendsLoaded -= ActivateFb;
		StudioSPFacebook.OnInvitableFriendsLoaded += ActivateFb;
		SPFacebook.OnUserDataRequestCompleteAction -= ActivateFbRes;
		SPFacebook.OnUserDataRequestCompleteAction += ActivateFbRes;
		UM_GameServiceManager.OnPlayerConnected -= DownloadMyImage;
		UM_GameServiceManager.OnPlayerConnected += DownloadMyImage;
		SELDAVEX.OnDataLoaded -= Activate;
		SELDAVEX.OnDataLoaded += Activate;
	}

	void OnEnable()
	{
		// If SELDAVEX exists but is disabled, the canvas hides itself and skips loading.
		if(SELDAVEX.HasInstance && !SELDAVEX.Instance.ENABLED)
		{
			gameObject.SetActive(false);
			return;
		}

		Activate ();
		DownloadMyImage ();

		// Vector2.right moves the scroll view to its right edge horizontally and its bottom edge
		// vertically.
		myScrollBar.normalizedPosition = Vector2.right;
	}

	void OnDestroy()
	{
		FacebookManager.OnLogin -= Activate;
		StudioSPFacebook.OnInvitableFriendsLoaded -= ActivateFb;
		SPFacebook.OnUserDataRequestCompleteAction -= ActivateFbRes;
		UM_GameServiceManager.OnPlayerConnected -= DownloadMyImage;
		SELDAVEX.OnDataLoaded -= Activate;
	}

	void DownloadMyImage()
	{
		if(this == null)
			return; // It was destroyed or not set

		// A Facebook profile is preferred; the native game-service player photo is used only when
		// there is no Facebook user info.
		if(SPFacebook.HasInstance && SPFacebook.Instance.userInfo != null)
		{
			IsFbPhoto = true;
			StudioSPFacebook.Instance.LoadFbUserPhoto (SPFacebook.Instance.userInfo, PhotoDownloaded);
		}
		else if(UM_GameServiceManager.HasInstance && LoginManager.HasInstance && UM_GameServiceManager.Instance.IsConnected && UM_GameServiceManager.Instance.Player != null)
		{
			IsFbPhoto = false;
			LoginManager.Instance.LoadNativeUserPhoto (UM_GameServiceManager.Instance.Player, PhotoDownloaded);
		}
	}
	
	void PhotoDownloaded(Texture2D photo)
	{
		// Invalid textures are ignored, so MyPhoto keeps its previous value and no refresh is
		// announced.
		if(this != null && DownloadImage.Instance.IsValidTex2D (photo))
		{
			MyPhoto = photo;
			DataRefreshed ();
		}
	}

	void ActivateFbRes(FB_Result result)
	{
		ActivateFb ();
	}

	void ActivateFb()
	{
		if(this == null || !FacebookManager.HasInstance)
			return;
		
		DownloadMyImage ();
		Activate ();
	}

	void Activate()
	{
		if(this == null || !FacebookManager.HasInstance)
			return;
		
		// Hides the row template, the background and the connect button each time; the background
		// comes back only when Set fills a row.
		friendPrefab.gameObject.SetActive (false);
		BG.gameObject.SetActive (false);
		connectFbButton.gameObject.SetActive (false);
		myScrollBar.enabled = true;

		// The login button appears only when SELDAVEX data is not ready and friend permissions are
		// missing; otherwise the list stays empty until the next event.
		if(SELDAVEX.Instance.IsInitialized)
            {
                // An active scene with build index 3 selects the max-level board.
                Initialize(LevelSelectController.QueuedLevel, SceneManager.GetActiveScene().buildIndex == 3);
            }
            else if(!FacebookManager.Instance.HasGrantedFriendsPermissions)
            {
                connectFbButton.gameObject.SetActive(true);
                myScrollBar.enabled = false;
            }
	}

	void Clean()
	{
		foreach( var ui in spawnedFriends)
			ui.gameObject.SetActive( false );
		
		LevelScoreList.Clear ();
	}

	void Initialize (int levelId, bool highLevelLB = false)
	{
		Clean ();

		// A level id of zero or less, or above MAXLEVEL, falls back to the max-level board.
		if(levelId <= 0 || levelId > LevelSelectController.MAXLEVEL)
			highLevelLB = true;

		levelId = highLevelLB? 0 : levelId;

		foreach( var id in SELDAVEX.Instance.SocialMapManager.FriendIds )
            {
                long score = highLevelLB? SELDAVEX.Instance.ScoreManager.GetUserMaxLevelScore (id) : SELDAVEX.Instance.ScoreManager.GetScore (id, levelId);
                if (id == SELDAVEX.Instance.UserId)
                    {
                        var mine = highLevelLB? LevelPlayerPrefs.GetMaxUnlockedLevel() : LevelPlayerPrefs.GetScore (levelId);
                        // For the local player the higher of the server score and the local saved
                        // score is used; 1200 on the server and 1500 locally gives 1500.
                        score = Math.Max(score, mine);
                    }
                    
                if (ADD_ZERO_SCORE || score > 0)
                    {
                        // Ids missing from UserIdMap are skipped, because a row needs their name
                        // and photo.
                        if( SELDAVEX.Instance.SocialMapManager.UserIdMap.ContainsKey( id ) )
                        {
                            var friend = new StudiosLBFriend (SELDAVEX.Instance.SocialMapManager.UserIdMap [id], score);
                            if (levelId - friend.GetMaxLevel() <= MAX_GAP_LEVEL)
                                LevelScoreList.Add (friend);
                        }
                    }
            }
		
        // Sorts by score, highest first, and breaks ties by the higher max level: two players at
        // 500 with levels 30 and 40 are ordered 40, then 30.
        LevelScoreList.Sort(delegate(StudiosLBFriend f1, StudiosLBFriend f2)
                                {
                                    if (f2.Score == f1.Score)
                                        return f2.GetMaxLevel().CompareTo(f1.GetMaxLevel());
                                    else
                                        return f2.Score.CompareTo(f1.Score);
                        });

		// Assume the first person in the list is the top ranker
        if (LevelScoreList.Count > 0)
        {
            LevelScoreList[0].IsTopRanker = true;
        }
        

		// Asks for enough invitables to reach six rows, but never fewer than two: 1 friend gives
		// 5, and 5 or more friends give 2.
		List<StudiosLBFriend> invitables = AddInvitableFriends (Math.Max (2, 6 - LevelScoreList.Count));
		if (invitables != null && invitables.Count > 0)
		{
			for (int i = 0; i < invitables.Count; i++)
				LevelScoreList.Add(invitables[i]);
		}

		// Coroutines cannot start on an inactive object, so rows are not spawned then, but
		// DataRefreshed still fires.
		if(gameObject.activeInHierarchy)
			StartCoroutine( SpawnToLeaderboard(LevelScoreList) );

		DataRefreshed ();
	}

	List<StudiosLBFriend> AddInvitableFriends(int max)
	{
		List<StudiosLBFriend> res = new List<StudiosLBFriend>();
		if (StudioSPFacebook.HasInstance && StudioSPFacebook.Instance.StudioInvitableFriends != null &&
			StudioSPFacebook.Instance.StudioInvitableFriends.Count > 0)
		{	
			int added = 0;
			// Stops at max or at the number of invitable friends available. Each pick comes at
			// random from the first max(10, max) entries, and repeats are discarded and drawn
			// again.
			while(added < max && added < StudioSPFacebook.Instance.StudioInvitableFriends.Count)
			{
				// Pick a random person form the first few invitableFriends
				// as the dictionary is reconstructed every new Fb data loads, this is to prevent same pick from FB
				var invitableFriend = StudioRandom.pickRandom<FB_UserInfo>(StudioSPFacebook.Instance.StudioInvitableFriendsList, Math.Max(10, max));

				if(!IsFriendAlreadyInList(res, invitableFriend.Id))
				{
					// Add the photo directly via the URL
					res.Add(new StudiosLBFriend(invitableFriend.Id, invitableFriend.Name, StudioSPFacebook.Instance.GetProfilePicUrl(invitableFriend)));
					added++;
				}
			}
		}
		return res;
	}
	
	private bool IsFriendAlreadyInList(List<StudiosLBFriend> list, string newUserId)
	{
        for(int i=0;i<list.Count;i++)
		{
			// Compares by Facebook id; rows with no Facebook id give an empty string.
			if(newUserId == list[i].GetFbId())
			{
				return true;
			}
		}
		return false;
	}

	IEnumerator SpawnToLeaderboard(List<StudiosLBFriend> friendList)
	{
		// All row objects must exist before they are filled; rows beyond the list length are
		// hidden so they can be reused later.
		yield return StartCoroutine(EnsureNumSpawned(friendList.Count));

		int i = 0;
		foreach (var obj in spawnedFriends)
        {
			if( i < friendList.Count )
				Set(obj, friendList[i++]);
			else
				obj.gameObject.SetActive( false );
        }
	}

	IEnumerator EnsureNumSpawned(int spawnCount)
	{
		// Only the shortfall is created; existing rows are never destroyed.
		int numSpawn = spawnCount - spawnedFriends.Count;
		while(numSpawn > 0)
		{
			var friendUI = Instantiate<StudiosLBFriendUI>( friendPrefab );
			friendUI.transform.SetParent( this.parent, false );
			spawnedFriends.Add( friendUI );
			numSpawn--;

			// Pauses 0.2 s whenever the remaining count is a multiple of six. Creating 14 rows
			// pauses at 12, 6 and 0.
			if(numSpawn % 6 == 0)
				yield return new WaitForSeconds(0.2f); // Be nice and spread out the spawning
		}

		if (spawnedFriends.Count > 0)
		{
			// The first row's rope object is hidden.
			spawnedFriends[0].ropeObj.SetActive(false);
		}
	}

	void Set( StudiosLBFriendUI friendUI, StudiosLBFriend friend)
	{
		BG.gameObject.SetActive(true);
		friendUI.gameObject.SetActive (true);
		friendUI.Initialize (friend);
	}

	public void SetCanvasOrder(int order)
	{
		fbCanvas.sortingOrder = order;
	}
}
