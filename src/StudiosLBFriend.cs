using UnityEngine;
using System;
using Studio;
using Studio.Studios;
using SA.Common.Pattern;

public class StudiosLBFriend
{
	/// <summary>
	/// Builds a real player's row from its social map entry and score.
	/// </summary>
	public StudiosLBFriend(StudiosSocialMap map, long score)
	{
		this.SocialId = map.SocialId;
		this.UserId = map.UserId;
		this.Name = map.Name;
		this.PhotoUrl = map.PhotoUrl;
		this.Score = score;
		this.IsInvitable = false;
		this.IsTopRanker = false;
	}

	/// <summary>
	/// Builds an invitable row from a Facebook id, adding the Facebook prefix so IsFbUser and
	/// GetFbId work for it.
	/// </summary>
	public StudiosLBFriend(string invitableToken, string name, string photoUrl)
	{
		this.SocialId = StudiosSocialMapManager.FACEBOOK_PREFIX + invitableToken;
		this.UserId = string.Empty;
		this.Name = name;
		this.PhotoUrl = photoUrl;
		// Invitable rows get int.MaxValue instead of a real score; callers check IsInvitable to
		// hide it.
		this.Score = int.MaxValue;
		this.IsInvitable = true;
		this.IsTopRanker = false;
	}

	public long Score {
		get;
		set;
	}
	
	public string SocialId {
		get;
		set;
	}
	public string UserId {
		get;
		set;
	}
	
	public string Name {
		get;
		set;
	}
	
	public string PhotoUrl {
		get;
		set;
	}
	
	public bool IsInvitable {
		get;
		set;
	}

	public bool IsTopRanker
	{
		get;
		set;
	}

	/// <summary>
	/// Returns 0 without SELDAVEX; for the local player the floor is max unlocked level minus one.
	/// </summary>
	public long GetMaxLevel()
	{
		if(SELDAVEX.HasInstance)
		{
			long defScore = 0;
			// With 12 levels unlocked locally and a server maximum of 9, the result is max(11, 9)
			// = 11.
			if(UserId == SELDAVEX.Instance.UserId)
				defScore = LevelPlayerPrefs.GetMaxUnlockedLevel() - 1;
			return Math.Max(defScore, SELDAVEX.Instance.ScoreManager.GetUserMaxLevelScore (UserId));
		}
		return 0;
	}

	/* Get friend user photo */
	
	public bool IsFbUser()
	{
		return SocialId.StartsWith (StudiosSocialMapManager.FACEBOOK_PREFIX);
	}
	
	public string GetFbId()
	{
		// Strips the prefix; non-Facebook ids give an empty string.
		return IsFbUser()? SocialId.Substring(StudiosSocialMapManager.FACEBOOK_PREFIX.Length) : string.Empty;
	}
	
	public bool IsNativeUser()
	{
		return SocialId.StartsWith (StudiosSocialMapManager.GOOGLE_PREFIX);
	}
	
	public string GetNativeId()
	{
		return IsNativeUser()? SocialId.Substring(StudiosSocialMapManager.GOOGLE_PREFIX.Length) : string.Empty;
	}
	
	/// <summary>
	/// A stored photo URL wins. Otherwise a Facebook id is looked up as the local user, then among
	/// friends, then among invitables. Only ids without a Facebook prefix try the native player. If
	/// no source is found, the callback is called with null.
	/// </summary>
	public void LoadPhoto(Action<Texture2D> downloaded)
	{
		if (!string.IsNullOrEmpty(PhotoUrl))
		{
			DownloadImage.Instance.Download(PhotoUrl, 
	                                        downloaded, !IsInvitable);
			return;
		}

		string fbId = GetFbId ();
		if (!string.IsNullOrEmpty(fbId))
        {
			FB_UserInfo user = null;
			bool isInvitable = false;
			if(fbId == SPFacebook.Instance.UserId)
				user = SPFacebook.Instance.userInfo;
            else if (SPFacebook.Instance.friends.ContainsKey(fbId))
				user = SPFacebook.Instance.GetFriendById(fbId);
            else if (StudioSPFacebook.Instance.StudioInvitableFriends.ContainsKey(fbId))
            {
				user = StudioSPFacebook.Instance.StudioInvitableFriends[fbId];
				// The invitable case is passed to LoadFbUserPhoto as false, matching the URL path
				// above.
				isInvitable = true;
            }

			if(user != null)
            {
				StudioSPFacebook.Instance.LoadFbUserPhoto(user, downloaded, !isInvitable);
				return;
            }
        }
		else
		{
			string nativeId = GetNativeId();
			if(!string.IsNullOrEmpty(nativeId))
	        {
	           UM_Player player = UM_GameServiceManager.Instance.GetPlayer(nativeId);
				if(player != null)
				{
					LoginManager.Instance.LoadNativeUserPhoto(player, downloaded);
					return;
				}
	        }
		}
		downloaded(null);
	}

	public override string ToString ()
	{
		return string.Format ("[DalmelixLBFriend: Score={0}, SocialId={1}, UserId={2}, Name={3}, PhotoUrl={4}]", Score, SocialId, UserId, Name, PhotoUrl);
	}
}
