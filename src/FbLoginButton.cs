/*
 * A button that, when clicked, starts a Facebook login that asks for the friends permission.
 */
using UnityEngine;
using Studio;

public class FbLoginButton : StudioButtonInteractable
{
    protected override void OnClick()
    {
        base.OnClick();
        FacebookManager.Instance.LoginWithFriendsPermission();
    }
}
