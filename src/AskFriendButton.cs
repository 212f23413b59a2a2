/*
 * Shows a button that asks friends for a gift of one item through FbGiftManager, and keeps it
 * visible only while friend permissions are granted. Initialize stores the item, picks its icon
 * and re-checks visibility. A click sends the stored item to AskGift.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Facebook.Unity;
using Studio;

[System.Obsolete("No gifts from BBP onwards. Only is Blossom and BSM")]
public class AskFriendButton : StudioButtonInteractable
{
	public Image icon;
	FbGiftManager.Item item;

	void OnEnable()
	{
		base.OnEnable ();
		Check ();
	}

	public void Initialize(FbGiftManager.Item item)
	{
		this.item = item;
		// Any item other than GEMS or LIVES keeps whatever sprite the icon already had.
		if(item == FbGiftManager.Item.GEMS)
		{
			icon.sprite = StudioSingletonSafe<SpriteLoader>.Instance.inAppItems.goldIcon;
		}
		else if(item == FbGiftManager.Item.LIVES)
		{
			icon.sprite = StudioSingletonSafe<SpriteLoader>.Instance.itemSprites.life;
		}
		Check ();
	}

	public void InitLife()
	{
		Check ();
	}

	protected override void OnClick ()
	{
		base.OnClick ();
		StudioSingleton<FbGiftManager>.Instance.AskGift (item);
	}
	
	/// <summary>
	/// The object deactivates itself, so once it is hidden its own OnEnable cannot run again until
	/// something else activates it.
	/// </summary>
	void Check()
	{
        this.gameObject.SetActive (StudioSingleton<FacebookManager>.Instance.HasGrantedFriendsPermissions);
	}
}
