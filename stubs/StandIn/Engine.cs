// The host entry of the Unity engine stand-in (not Unity's API): what the engine itself does outside the
// scripts. The start program and the tests register what a scene or a Resources prefab holds, run frames
// of virtual time, send pause and quit, tap buttons, and reset everything between tests.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace StandIn
{
    public static class Engine
    {
        /// <summary>Raised by Reset and Restart, for the other stand-ins to clear what they hold.</summary>
        internal static event Action Resetting;

        /// <summary>Raised by ForgetServices, for the services' stand-ins to drop what they keep for their players.</summary>
        internal static event Action Forgetting;

        public static RuntimePlatform Platform { get { return Application.currentPlatform; } set { Application.currentPlatform = value; } }

        public static SystemLanguage SystemLanguage { get { return Application.language; } set { Application.language = value; } }

        /// <summary>The device's network: NotReachable makes it offline.</summary>
        public static NetworkReachability Reachability { get { return Application.reachability; } set { Application.reachability = value; } }

        /// <summary>Exceptions that the game's code threw into the engine (logged as Unity logs them) since the last reset.</summary>
        public static IReadOnlyList<Exception> Exceptions { get { return UnityEngine.Debug.exceptions; } }

        /// <summary>A new install: everything is cleared and the saved data starts empty, in a folder of its own.</summary>
        public static void Reset()
        {
            Restart();
            string folder = Path.Combine(Path.GetTempPath(), "game-standin", Guid.NewGuid().ToString("N"));
            Application.persistentPath = Path.Combine(folder, "persistent");
            Application.cachePath = Path.Combine(folder, "cache");
        }

        /// <summary>The app closed and started again: every object and registration is gone, the saved data stays.</summary>
        public static void Restart()
        {
            Runtime.Reset();
            Resources.Reset();
            Animator.clips.Clear();
            PlayerPrefs.Reset();
            Application.Reset();
            SceneManager.ClearEvents();
            Input.held.Clear();
            WWW.Reset();
            UnityEngine.Debug.exceptions.Clear();
            if (Resetting != null) Resetting();
        }

        /// <summary>
        /// The outside services forget every player: the game services' scores and achievements,
        /// Facebook's requests and granted permissions. Reset and Restart keep them, as the services
        /// keep them across installs; each test starts its own world with this.
        /// </summary>
        public static void ForgetServices()
        {
            if (Forgetting != null) Forgetting();
        }

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            SceneData.registry.Add(new SceneData { buildIndex = buildIndex, name = name, build = build });
        }

        public static void RegisterScene(string name, Action build) { RegisterScene(-1, name, build); }

        /// <summary>
        /// An animation clip of the game's art: what plays when a state, trigger or bool of that
        /// name starts, how long it lasts, and the animation event it sends at its end.
        /// </summary>
        public static void RegisterAnimation(string name, float length, string eventFunction, object eventArgument = null)
        {
            Animator.clips[name] = new Animator.Clip { length = length, function = eventFunction, argument = eventArgument };
        }

        public static void RegisterPrefab(string resourcePath, Func<GameObject> build) { Resources.prefabBuilders[resourcePath] = build; }

        /// <summary>Makes a prefab: an asset that is never active itself, for Instantiate to clone.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            Runtime.BeginDefer();
            GameObject go;
            try
            {
                go = build();
                go.isAsset = true;
                go.MoveToScene(null);
            }
            finally { Runtime.EndDefer(); }
            return go;
        }

        /// <summary>Creates objects as a scene holds them: their Awake and OnEnable run once the builder has set their fields.</summary>
        public static T Build<T>(Func<T> build)
        {
            Runtime.BeginDefer();
            try { return build(); }
            finally { Runtime.EndDefer(); }
        }

        public static void Frame() { Runtime.Frame(); }

        /// <summary>Runs frames until the given seconds of unscaled time have passed.</summary>
        public static void Run(float seconds)
        {
            double end = Runtime.unscaledTime + seconds - Runtime.frameStep / 2;
            do Runtime.Frame(); while (Runtime.unscaledTime < end);
        }

        /// <summary>Runs frames until the condition holds or the seconds run out; tells whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            double end = Runtime.unscaledTime + maxSeconds;
            while (!condition())
            {
                if (Runtime.unscaledTime >= end) return false;
                Runtime.Frame();
            }
            return true;
        }

        /// <summary>The app goes to the background: OnApplicationPause(true), and PlayerPrefs are written, as the mobile player does.</summary>
        public static void Pause() { Runtime.Broadcast("OnApplicationPause", true); Runtime.Broadcast("OnApplicationFocus", false); PlayerPrefs.Save(); }

        /// <summary>The app comes back to the foreground: OnApplicationPause(false), then OnApplicationFocus(true).</summary>
        public static void Resume() { Runtime.Broadcast("OnApplicationPause", false); Runtime.Broadcast("OnApplicationFocus", true); }

        /// <summary>The app quits: OnApplicationQuit, PlayerPrefs written, then every object is destroyed.</summary>
        public static void Quit()
        {
            Runtime.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            foreach (GameObject go in Runtime.LiveObjects()) if (go.transform.parent == null) go.DestroyNow();
        }

        /// <summary>A key held down during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.held.Add(key);
            Runtime.Frame();
            Input.held.Remove(key);
        }

        /// <summary>A player's tap on a button: its listeners run when it can be pressed.</summary>
        public static void Click(Button button)
        {
            if (button != null && button.interactable && button.isActiveAndEnabled) button.onClick.Invoke();
        }

        /// <summary>A tap on the immediate-mode GUI button of this text, during the next frame.</summary>
        public static void ClickGui(string text)
        {
            GUI.pressed = text;
            Runtime.Frame();
        }

        /// <summary>A tap on the button of this title in the native popup on the screen; tells whether there was one.</summary>
        public static bool ClickPopup(string title)
        {
            return MNPopup.shown != null && MNPopup.shown.Press(title);
        }

        /// <summary>The project's Assets folder, for the editor scripts that read and write it.</summary>
        public static string DataPath { get { return Application.dataPath; } set { Application.assetsPath = value; } }

        public static void Seed(int seed) { UnityEngine.Random.Seed(seed); }
    }
}
