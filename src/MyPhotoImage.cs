/*
 * Shows the player's photo from StudiosLBCanvas on this Image with a matching border, refreshing
 * on enable and on each DataRefreshed while enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Studio;


public class MyPhotoImage : MonoBehaviour 
{
	#region Members
	Image img;
	public bool onlyFbPhoto;

	[SerializeField]
	SetBorder borderCtrl;
	[SerializeField]
	float borderFB = -10;

	[SerializeField]
	float borderGuest = -10;
	#endregion

	void Awake()
	{
		img = GetComponent<Image> ();
	}

	void OnEnable()
	{
		// Removing first keeps a repeated enable from subscribing the handler twice.
		StudiosLBCanvas.DataRefreshed -= DownloadMyImage;
		StudiosLBCanvas.DataRefreshed += DownloadMyImage;
		DownloadMyImage ();
	}


	void OnDisable()
	{
		StudiosLBCanvas.DataRefreshed -= DownloadMyImage;
	}

	void DownloadMyImage()
	{
		// With onlyFbPhoto set, a valid photo not flagged IsFbPhoto still falls back to no sprite
		// and the guest border.
		if(this && StudioSingleton<DownloadImage>.Instance.IsValidTex2D (StudiosLBCanvas.Instance.MyPhoto)
			&& (!onlyFbPhoto || (onlyFbPhoto && StudiosLBCanvas.Instance.IsFbPhoto)))
		{
			img.overrideSprite = StudioUILib.SpriteFromTexture2d (StudiosLBCanvas.Instance.MyPhoto);
			SetBorder (borderFB);
		} else 
		{
			img.overrideSprite = null;

			SetBorder (borderGuest);
		}
	}

	void SetBorder(float border)
	{
		if (borderCtrl == null)
			return;

		borderCtrl.SetNewBorder (border);
	}
}
