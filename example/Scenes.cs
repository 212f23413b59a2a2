// What the game's scenes hold, for the engine stand-in: the engine's scenes are not part of the
// scripts, so the host builds the objects each scene would hold, with the fields the code reads.
// Scene 0 boots (Loader, the loading screen); 1 holds the lasting services and popups; 2 is the
// sign-in step (empty); 3 is home; 4 the map, with its worlds MapWorld001...010 loaded by name; 5 the
// game. The tests build the same scenes.
using System;
using Studio;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Registers every scene on the start path and the art clips whose events the code waits for.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene(0, "Loader", BootScene);
        Engine.RegisterScene(1, "Persistent", PersistentScene);
        Engine.RegisterScene(2, "Login", () => { });
        Engine.RegisterScene(3, "Home", HomeScene);
        Engine.RegisterAnimation("In_Anim", 0.5f, "AnimationEvent", 0);
        Engine.RegisterAnimation("Out_Anim", 0.5f, "AnimationEvent", 1);
    }

    /// <summary>
    /// Starts the game from scene 0 and runs it until home is shown; tells whether it was.
    /// </summary>
    public static bool Boot()
    {
        Register();
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(0);
        return Engine.RunUntil(IsHomeShown, 60f);
    }

    /// <summary>
    /// Home is up, the boot object is gone and the loading screen is hidden.
    /// </summary>
    public static bool IsHomeShown()
    {
        HomeCanvas canvas = UnityEngine.Object.FindObjectOfType<HomeCanvas>();
        return canvas != null && UnityEngine.Object.FindObjectOfType<Loader>() == null && !SELDAVEXLoading.Instance.content.activeSelf;
    }

    /// <summary>
    /// Scene 0: the texts, the boot object and the loading screen.
    /// </summary>
    public static void BootScene()
    {
        new GameObject("TextStrings").AddComponent<TextStrings>();
        var boot = new GameObject("Loader");
        Loader loader = boot.AddComponent<Loader>();
        loader.logging = StudioLog.LoggingLevel.WARNING;
        loader.forceAddDelay = false;
        LoadingScreen();
    }

    public static SELDAVEXLoading LoadingScreen()
    {
        var canvas = new GameObject("LoadingCanvas");
        SELDAVEXLoading loading = canvas.AddComponent<SELDAVEXLoading>();
        loading.content = Ui.Child(canvas, "Content");
        GameObject snow = Ui.Child(canvas, "Snowflakes");
        Set(loading, "animCtrl", snow.AddComponent<Animator>());
        Set(loading, "animEventList", snow.AddComponent<AnimationEventListener>());
        Set(loading, "raycastBlocker", Ui.Child(canvas, "RaycastBlocker"));
        GameObject frost = Ui.Child(canvas, "Frost");
        frost.AddComponent<FrostOverlay>().frost = frost.AddComponent<Image>();
        return loading;
    }

    /// <summary>
    /// Scene 1: the services and popups that last for the whole run.
    /// </summary>
    public static void PersistentScene()
    {
        var root = new GameObject("PersistentCanvas");
        GameObject music = Ui.Child(root, "Music");
        BgMusicManager bgMusic = music.AddComponent<BgMusicManager>();
        bgMusic.s1 = Ui.Child(music, "Source1").AddComponent<StudioAudioSource>();
        bgMusic.s2 = Ui.Child(music, "Source2").AddComponent<StudioAudioSource>();
        bgMusic.s1.music = bgMusic.s2.music = true;
        Ui.Child(root, "BaseManager").AddComponent<BaseManager>();
        Ui.Child(root, "SpriteLoader").AddComponent<SpriteLoader>();
        Ui.Child(root, "SpineLoader").AddComponent<SpineLoader>();
        Dialogs(root);
        Toast(root);
    }

    public static StudioDialog Dialogs(GameObject parent)
    {
        GameObject prefab = Engine.Prefab(() =>
        {
            var panel = new GameObject("Dialog");
            StudioDialogButton dialog = panel.AddComponent<StudioDialogButton>();
            dialog.titleText = Ui.Text(panel, "Title");
            dialog.messageText = Ui.Text(panel, "Message");
            dialog.buttonTemplate = Ui.Button(Ui.Child(panel, "Buttons"), "Button");
            return panel;
        });
        StudioDialog dialogs = Ui.Child(parent, "Dialogs").AddComponent<StudioDialog>();
        dialogs.dialogPrefab = prefab.GetComponent<StudioDialogButton>();
        return dialogs;
    }

    public static StudioToast Toast(GameObject parent)
    {
        StudioToast toast = Ui.Child(parent, "Toast").AddComponent<StudioToast>();
        toast.panel = Ui.Child(toast.gameObject, "Panel");
        toast.message = Ui.Text(toast.panel, "Message");
        toast.panel.SetActive(false);
        return toast;
    }

    /// <summary>
    /// Scene 3: home, with its Play and Facebook buttons.
    /// </summary>
    public static void HomeScene()
    {
        var canvas = new GameObject("HomeCanvas");
        HomeCanvas home = canvas.AddComponent<HomeCanvas>();
        Set(home, "FbLoginButton", Ui.Button(canvas, "FbLogin").gameObject);
        Set(home, "fBInfoButton", Ui.Button(canvas, "FbInfo").gameObject);
        Set(home, "tipText", Ui.Text(canvas, "Tip"));
        home.loginMenu = Ui.Child(canvas, "Menu").AddComponent<CanvasGroup>();
        Button play = Ui.Button(home.loginMenu.gameObject, "Play");
        play.onClick.AddListener(home.Play);
    }

    /// <summary>
    /// Sets a field the scene gives a component in the editor.
    /// </summary>
    public static void Set(object component, string field, object value)
    {
        for (Type t = component.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (f != null)
            {
                f.SetValue(component, value);
                return;
            }
        }
        throw new ArgumentException(component.GetType().Name + " has no field " + field);
    }
}

/// <summary>
/// Builds the pieces of UI that the scenes and prefabs hold.
/// </summary>
public static class Ui
{
    public static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static StudioText Text(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<Text>();
        return go.AddComponent<StudioText>();
    }

    public static Button Button(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        Text(go, "Label");
        return button;
    }
}
