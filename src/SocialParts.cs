using System.Collections;
using Studio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks the player to connect Facebook; its button signs in with the friends permission.
/// </summary>
public class FBConnectUI : MonoBehaviour
{
    public static FBConnectUI Instance { get; private set; }

    public PlaneTweener tweener;
    public Button connectButton;

    void Awake()
    {
        Instance = this;
        if (connectButton != null)
        {
            connectButton.onClick.AddListener(Connect);
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        tweener.Show();
    }

    public void Connect()
    {
        StudioSingleton<FacebookManager>.Instance.LoginWithFriendsPermission();
        tweener.CloseDisable();
    }
}

/// <summary>
/// The photo panel: a picture of the screen the player can share.
/// </summary>
public class PhotoUI : StudioSingletonSafe<PhotoUI>
{
    public PlaneTweener myTweener;
    public Image photo;

    public void Show(bool takePhoto)
    {
        if (takePhoto && photo != null)
        {
            var shot = new Texture2D(Screen.width, Screen.height);
            photo.sprite = Sprite.Create(shot, new Rect(0, 0, shot.width, shot.height), new Vector2(0.5f, 0.5f), 100f);
        }
        myTweener.Show();
    }

    public void Close()
    {
        myTweener.CloseDisable();
    }
}

/// <summary>
/// Shows one of the studio's other games and opens its store page.
/// </summary>
public class CrossPromoUI : StudioSingletonSafe<CrossPromoUI>
{
    public PlaneTweener tweener;
    public StudioText nameText;
    public StudioText descriptionText;

    PromoApp shownApp;

    public void Show(PromoApp app, bool fromGame, StudioPivot pivot)
    {
        shownApp = app;
        nameText.Set(app.name);
        descriptionText.Set(app.description);
        if (!pivot.IsNone())
        {
            tweener.GetComponent<RectTransform>().pivot = pivot.ToVector2();
        }
        tweener.Show();
    }

    /// <summary>
    /// The install button of the shown game.
    /// </summary>
    public void Install()
    {
        if (shownApp != null)
        {
            OpenApp(shownApp);
        }
        tweener.CloseDisable();
    }

    public void OpenApp(PromoApp app)
    {
        string url = Application.platform == RuntimePlatform.IPhonePlayer ? app.iosUrl : "market://details?id=" + app.package;
        Application.OpenURL(url);
    }
}

/// <summary>
/// A player's name cut to fit: longer names end in "...".
/// </summary>
public class TruncateName : MonoBehaviour
{
    public int maxLength = 12;

    StudioText Text
    {
        get { return GetComponent<StudioText>(); }
    }

    public void Set(string name)
    {
        Text.Set(Truncate(name ?? string.Empty));
    }

    public void Refresh()
    {
        Text.Set(Truncate(Text.Get()));
    }

    string Truncate(string name)
    {
        return name.Length <= maxLength ? name : name.Substring(0, maxLength - 3) + "...";
    }
}

/// <summary>
/// The border around a photo: the photo is inset by the border's width.
/// </summary>
public class SetBorder : MonoBehaviour
{
    public RectTransform photo;

    public void SetNewBorder(float border)
    {
        photo.offsetMin = new Vector2(border, border);
        photo.offsetMax = new Vector2(-border, -border);
    }
}

/// <summary>
/// The frame around a friend's photo on the friends board.
/// </summary>
public class FriendFrame : MonoBehaviour
{
    public Image frame;

    public void Init(string fbId)
    {
        frame.sprite = StudioSingletonSafe<SpriteLoader>.Instance.frames.defaultFrame;
    }
}

/// <summary>
/// Shares a picture of the game with the game's sharing text.
/// </summary>
public class ShareScreenshotButton : StudioButtonInteractable
{
    public Sprite screenshotSprite;

    public void SetImage()
    {
        GetComponent<Image>().sprite = screenshotSprite;
    }

    protected override void OnClick()
    {
        base.OnClick();
        StudioSocialShareUtility.ShareMedia(Application.identifier, Communicator.GetSharingText());
    }
}
