/*
 * Shows the single leaderboard entry the player has to beat next, comparing the live score from
 * GameplayController with StudiosLBCanvas.LevelScoreList. OnEnable decides whether any leaderboard
 * or invitable data exists and then calls Refresh. Refresh stores a target score plus either an
 * invite token or a friend id, and OnClick uses whichever it finds. Update calls Refresh again
 * once the live score passes the target. Photos change through TweenSprite, which fades the image
 * down, swaps the sprite and fades it back up.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Studio;
using Studio.Studios;
using Facebook.Unity;
using DG.Tweening;

public class FbFriend : StudioButtonBase
{
	public Image photo;
	public StudioText score;
	public StudioText myName;
	
	public GameSceneController gameSceneController;
	/// <summary>
	/// False when there are neither leaderboard rows nor invitable friends; Update then does
	/// nothing.
	/// </summary>
	private bool IsEnabled;

	int winIndex;
	long winTargetScore;
	string invitableToken;
	string fbFriendId;

	public int Score
	{
		get{ return gameController.currentScore;}
	}

    GameplayController gameController
    {
        get { return StudioSingletonScene<GameplayController>.Instance; }
    }

	void OnEnable ()
	{
		base.OnEnable ();
		SetScore (string.Empty);
		IsEnabled = SELDAVEX.HasInstance && SELDAVEX.Instance.IsInitialized && StudiosLBCanvas.HasInstance && StudiosLBCanvas.Instance.LevelScoreList.Count > 0;
		IsEnabled = IsEnabled || StudioSPFacebook.HasInstance && StudioSPFacebook.Instance.StudioInvitableFriends != null && StudioSPFacebook.Instance.StudioInvitableFriends.Count > 0;
		photo.overrideSprite = null;
		// Clearing the last texture and name makes the first photo after each enable fade in even
		// if it is unchanged.
		prevText2D = null;
		prevFallback = null;
		if(!IsEnabled)
			return;
		Refresh ();
	}
	
	void Update()
	{
		if(!IsEnabled)
			return;
		// A target of 0 means nothing was found, and long.MaxValue can never be passed, so only a
		// real rival's score triggers a refresh here.
		if(winTargetScore > 0 && Score > winTargetScore)
			Refresh();
	}

	protected override void OnClick ()
	{
		base.OnClick ();
		// Login takes priority; an invite token is tried before a friend id, and with neither the
		// game is paused instead.
		if(!FacebookManager.Instance.IsLoggedIn)
			FacebookManager.Instance.Login ();
		else if(!string.IsNullOrEmpty(invitableToken))
		{
			FbAppRequestManager.Instance.SendInvite(invitableToken);
            Refresh();
		}
		else if(!string.IsNullOrEmpty(fbFriendId))
        {
            FbAppRequestManager.Instance.Poke( fbFriendId, null, null);
            Refresh();
        }
        else
        {
            gameSceneController.PauseGame(true);
        }
	}

	void Refresh()
	{
		if(myName != null)
			myName.Set (string.Empty);

		SetScore (string.Empty);
		// Walks up from the bottom of the list and skips invitables, stopping at the first real
		// entry that scores above the player. With sorted scores 500, 300 and 100 and a current
		// score of 250, index 2 fails, index 1 (300) matches, so the target is 300. If no entry
		// matches, i ends at -1 and GetWin returns null.
		int i = StudiosLBCanvas.Instance.LevelScoreList.Count - 1;
		for(; i >= 0; i--)
		{
			if(!StudiosLBCanvas.Instance.LevelScoreList[i].IsInvitable && StudiosLBCanvas.Instance.LevelScoreList[i].Score > Score)
				break;
		}

		winIndex = i;
		winTargetScore = 0;
		invitableToken = null;
		fbFriendId = null;
		var winner = GetWin ();
		if(winner != null)
		{
			winTargetScore = winner.Score;
			if(winner.IsInvitable)
			{
				// Don't show score text if invitable
				SetScore(string.Empty);
				if(winner.IsFbUser())
					invitableToken = winner.GetFbId();
			}
			else
			{
				SetScore(winner.Score.ToString());
                if(winner.IsFbUser())
                    fbFriendId = winner.GetFbId();
			}

			// Load photo
			winner.LoadPhoto(delegate(Texture2D res)
				{
					TweenSprite(photo, res, winner.Name);
				}
			);
		}
		else if(StudioSPFacebook.HasInstance && StudioSPFacebook.Instance.StudioInvitableFriends != null && StudioSPFacebook.Instance.StudioInvitableFriends.Count > 0)
		{
			// User is already 1st on the leaderboard. Show friend invite button
			// Make the friend a new invitable
			winTargetScore = long.MaxValue;
			SetScore(string.Empty);

			// Pick a random person form the first few invitableFriends
			// as the dictionary is reconstructed every new Fb data loads, this is to prevent same pick from FB
			FB_UserInfo invitableFriend = StudioRandom.pickRandom<FB_UserInfo>(StudioSPFacebook.Instance.StudioInvitableFriendsList, 10);

			invitableToken = invitableFriend.Id;

			StudioSPFacebook.Instance.LoadFbUserPhoto(invitableFriend, 
            	delegate(Texture2D res)
				{
					TweenSprite(photo, res, invitableFriend.Name);
				}, false
            );
        }
        else if (StudiosLBCanvas.HasInstance && StudiosLBCanvas.Instance.MyPhoto != null)
        {
            // User has no fb friends or no 1st ranker
            winTargetScore = long.MaxValue;
            SetScore(string.Empty);

            TweenSprite(photo, StudiosLBCanvas.Instance.MyPhoto);
            invitableToken = null;
        }
	}

    Texture2D prevText2D;
    string prevFallback;

	/// <summary>
	/// Returns early for a null texture or for the same texture and fallback name as last time, so
	/// an unchanged photo is not faded again.
	/// </summary>
	void TweenSprite(Image toSet, Texture2D photo, string fallbackName = "")
	{
		if(photo == null || (prevText2D == photo && prevFallback == fallbackName))
			return;

		// Clear own name
		if (myName != null)
			myName.Set (string.Empty);

		prevText2D = photo;
		prevFallback = fallbackName;
		// Fades to 0.1 over 0.4 s, swaps the sprite or shows the fallback name, then fades back to
		// full over 0.6 s.
		TweenAlpha( toSet, 0.1f, 0.4f, delegate() 
		{
			if(DownloadImage.Instance.IsValidTex2D (photo))
			{
				toSet.sprite = StudioUILib.SpriteFromTexture2d(photo);
			}
			else
			{
				toSet.sprite = null;
				if (myName != null)
					myName.Set (fallbackName);
			}
			TweenAlpha(toSet, 1f, 0.6f, null);
		});
	}

	void TweenAlpha(Image toTween, float dest, float time, Action onComplete = null)
	{
		// Unity's null check on this also catches a destroyed component.
		if(this == null || toTween == null)
			return;

		var canvasGrp = toTween.GetComponent<RectTransform>();
		// Without a RectTransform the callback runs at once, so the sprite swap still happens
		// without a fade.
		if(canvasGrp == null)
		{
			// Straight fail over
			if(onComplete != null)
				onComplete();
			return;
		}

		// Ignoring time scale lets the fade finish even when the game's time scale is zero.
		LeanTween.alpha (canvasGrp, dest, time).setIgnoreTimeScale(true).setOnComplete(delegate () 
		{
			if(onComplete != null)
				onComplete();
		});
	}

	StudiosLBFriend GetWin()
	{
		if(0 <= winIndex && winIndex < StudiosLBCanvas.Instance.LevelScoreList.Count)
			return StudiosLBCanvas.Instance.LevelScoreList[winIndex];
		return null;
	}

	StudiosLBFriend GetLose()
	{
		// The entry ranked just below the current target, or null when that index is out of range.
		int loseIndex = winIndex + 1;
		if(0 <= loseIndex && loseIndex < StudiosLBCanvas.Instance.LevelScoreList.Count)
			return StudiosLBCanvas.Instance.LevelScoreList[loseIndex];
		return null;
	}

	void SetScore(string scoreTxt)
	{
		// Null or empty text hides the whole score object instead of showing a blank label.
		if(string.IsNullOrEmpty(scoreTxt))
		{
			score.gameObject.SetActive(false);
			return;
		}

		score.gameObject.SetActive(true);
		score.Set (scoreTxt);
	}
}
