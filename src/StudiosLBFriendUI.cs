/*
 * Fills one leaderboard row from a StudiosLBFriend: score text, photo or name fallback, crown,
 * Facebook frame and star. A click while logged in invites an invitable Facebook row or pokes a
 * real one. The poke callback sends a request whose message GetPokeMessage chooses by comparing
 * scores.
 */
using UnityEngine;
using System;
using Studio;
using Studio.Studios;
using UnityEngine.UI;
using DG.Tweening;
using Facebook.Unity;

public class StudiosLBFriendUI : MonoBehaviour
{
    public Image photo;
    public Image crown;
    public FriendFrame frame;
    public StudioText scoreText;
    public TruncateName nameText;
    public TruncateName alternatePhotoText;
    public LBStar star;
    public GameObject ropeObj;
    public bool animateMyself;
    StudiosLBFriend user;
    long score;

    public void Initialize(StudiosLBFriend user)
    {
        this.user = user;
        score = user.Score;
        if(!user.IsInvitable)
        {
            // Invitable rows show no score, since theirs is only the int.MaxValue placeholder.
            scoreText.Set(StudioStringLib.getNumberString(score, true));
        }
        else
        {
            scoreText.Set(string.Empty);
        }

        Action<Texture2D> actionLoaded = 
            delegate(Texture2D res)
            {
                // An invalid or null texture hides the photo and shows the truncated name in its
                // place.
                if (StudioSingleton<DownloadImage>.Instance.IsValidTex2D(res))
                {
                    photo.overrideSprite = StudioUILib.SpriteFromTexture2d(res);
                    photo.gameObject.SetActive(true);
                    alternatePhotoText.gameObject.SetActive(false);
                }
                else
                {
                    photo.gameObject.SetActive(false);
                    alternatePhotoText.gameObject.SetActive(true);
                    alternatePhotoText.Set(user.Name);
                }
            };

        user.LoadPhoto(actionLoaded);

        if (user.IsTopRanker)
        {
            crown.gameObject.SetActive(true);
        }
        else
        {
            crown.gameObject.SetActive(false);
        }

        if(user.IsFbUser() && StudioSPFacebook.Instance.GetActiveFrame(user.GetFbId()))
        {
            frame.gameObject.SetActive(true);
            frame.Init(user.GetFbId());
        }
        else
        {
            // Only a Facebook user with an active frame, the one just set, shows a frame.
            frame.gameObject.SetActive(false);
        }

        star.Initialize(user);
    }

    public void FriendClicked()
    {
        if(StudioSingleton<FacebookManager>.Instance.IsLoggedIn)
        {
	        if (user.IsFbUser())
	        {
                if (user.IsInvitable)
	                    StudioSingleton<FbAppRequestManager>.Instance.SendInvite(user.GetFbId());
                else
                {
                    // The callback sends the poke request with the chosen message whatever bool it
                    // receives.
                    StudioSingleton<FbAppRequestManager>.Instance.Poke(user.GetFbId(),
                        delegate (bool s)
                        {
                         StudioSingleton<FbAppRequestManager>.Instance.SendPokeRequestByFbId(user.GetFbId(), GetPokeMessage(user.GetFbId()));
                        }
                    );
                }
	        }
        }
    }

    string GetPokeMessage(string fUserId)
    {
        if(StudioGoogleAnalytics.HasInstance)
        {
            // Uses the queued level, or the current or max level from analytics when none is
            // queued. With no level or no analytics instance the plain sharing text is used.
            int level = LevelSelectController.QueuedLevel;
            if(level <= 0)
                level = StudioGoogleAnalytics.Instance.GetCurrentOrMaxLevel();

            if(level > 0)
            {
                long fUserScore = SELDAVEX.Instance.ScoreManager.GetScore (fUserId, level);
                long myScore = SELDAVEX.Instance.ScoreManager.GetMyScore (level);
                // For level 7, with the local player at 900 and the friend at 700, the boo message
                // is chosen; an equal or lower score gives the chasing message.
                if (myScore > fUserScore)
                    return Communicator.GetBooMessage(level);
                else
                    return Communicator.GetChasingMessage(level);
            }
        }

        return Communicator.GetSharingText();
    }
}
