/*
 * A share button that, on enable, stops any running recording and swaps its image to the
 * video-share sprite, showing the gift icon when GiftManager can award a gift. Otherwise it clears
 * the override, restores the base screenshot image and hides the gift icon. A click shares an
 * existing recording, or else falls back to the base screenshot share.
 */
using System;
using Studio;
using UnityEngine;
using UnityEngine.UI;

[Obsolete("Not doing recording")]
public class IosRecorderShareButton : ShareScreenshotButton
{
    public Sprite videoShareSprite;

    public Image giftIcon;

    private void OnEnable()
    {
        base.OnEnable();
        Check();
    }

    private void Check()
    {
        if (StudioIosRecorder.Instance.IsRecording)
        {
            StudioIosRecorder.Instance.StopRec();
            GetComponent<Image>().overrideSprite = videoShareSprite;
            giftIcon.gameObject.SetActive(GiftSharingManager.Instance.CanAwardGift());
        }
        else
        {
            GetComponent<Image>().overrideSprite = null;
            SetImage();
            giftIcon.gameObject.SetActive(false);
        }
    }

    protected override void OnClick()
    {
        if (StudioIosRecorder.Instance.HasRecording)
        {
            StudioIosRecorder.Instance.ShareRec();
            // After one second, Check runs again so the button state follows the share. The call
            // is tied to this gameObject, so OnDestroy can cancel it.
            LeanTween.delayedCall(gameObject, 1f, new Action(() =>
            {
                Check();
            }));
        }
        else
        {
            base.OnClick();
        }
    }

    private void OnDestroy()
    {
        LeanTween.cancel(gameObject);
    }
}
