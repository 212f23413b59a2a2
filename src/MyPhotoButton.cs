/*
 * Shows the local player's photo and highest unlocked level. While enabled it listens to
 * StudiosLBCanvas.DataRefreshed and re-applies the photo each time the leaderboard or photo
 * changes. A click performs only the first missing sign-in step: Facebook login, then the
 * connection, then friend permissions.
 */
using UnityEngine;
using Studio;
using Studio.Studios;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class MyPhotoButton : StudioButtonInteractable
{
	private Image img;
	public StudioText maxLevelText;
	
	void Awake ()
	{
		base.Awake ();
		img = GetComponent<Image>();
		if(maxLevelText == null)
			maxLevelText = GetComponentInChildren<StudioText>();
	}
	
	void OnEnable ()
	{
		base.OnEnable ();
		// Removing the handler first keeps repeated enables from subscribing it twice.
		StudiosLBCanvas.DataRefreshed -= DownloadMyImage;
		StudiosLBCanvas.DataRefreshed += DownloadMyImage;
		DownloadMyImage ();
		if(maxLevelText != null)
			maxLevelText.Set (StudioStringLib.getNumberString(UnlockManager.Instance.MaxLevelUnlocked, true));
	}
	
	void OnDisable ()
	{
		base.OnDisable ();
		StudiosLBCanvas.DataRefreshed -= DownloadMyImage;
	}
	
	void DownloadMyImage()
	{
		// When there is no valid photo the current override sprite is kept.
		if(this != null && DownloadImage.Instance.IsValidTex2D (StudiosLBCanvas.Instance.MyPhoto))
		{
            img.overrideSprite = StudioUILib.SpriteFromTexture2d(StudiosLBCanvas.Instance.MyPhoto);
        }
    }
	
	protected override void OnClick ()
	{
		base.OnClick ();
		if(!FacebookManager.Instance.IsLoggedIn)
			FacebookManager.Instance.Login();
		else if(!LoginManager.Instance.IsConnected)
			LoginManager.Instance.Connect();
		else if(!FacebookManager.Instance.HasGrantedFriendsPermissions)
		{
			FacebookManager.Instance.LoginWithFriendsPermission();
		}
		// Runs on every click, whichever step was taken.
		DownloadMyImage();
	}
}
