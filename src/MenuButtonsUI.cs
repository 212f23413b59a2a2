/*
 * Singleton around a TweenMe menu that starts hidden; Show plays it only when not already active,
 * and Close plays its closing tween before deactivating it.
 */
using UnityEngine;
using Studio;

public class MenuButtonsUI: StudioSingletonSafe<MenuButtonsUI>
{
    public TweenMe menu;

    private void Awake()
    {
        base.Awake();
        Hide();
    }

    public void Show()
    {
        // Unity's null check on this skips calls made through a destroyed instance.
        if (this != null)
        {
            if (!menu.isActiveAndEnabled)
                menu.Show();
        }
    }

    public void Hide()
    {
        if (this != null)
        {
            if (menu != null && menu.gameObject != null)
                menu.gameObject.SetActive(false);
        }

    }

    public void Close()
    {
        if (this != null)
        {
            menu.Close(() =>
            {
                Hide();
            });
        }
    }
}
