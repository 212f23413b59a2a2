namespace Studio
{
    using UnityEngine;

    /// <summary>
    /// Base of the game's lasting managers. Instance finds the one that registered in Awake, or the
    /// one a scene holds, or makes one on a new object, so Loader can initialise a manager before any
    /// scene holds it. The instance survives scene loads; a second copy destroys itself. Save runs
    /// when the app pauses or quits, RefreshPause when it resumes.
    /// </summary>
    public class StudioSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// True on the instance that others reach through Instance.
        /// </summary>
        public bool IsMe()
        {
            return instance == this;
        }

        protected virtual void Awake()
        {
            if (instance == null)
            {
                instance = (T)(object)this;
            }
            if (instance == this)
            {
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                StudioLog.Warn("Duplicate " + typeof(T).Name + " destroyed");
                Destroy(gameObject);
            }
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        protected virtual void OnApplicationPause(bool pauseStatus)
        {
            if (!IsMe())
            {
                return;
            }
            if (pauseStatus)
            {
                Save();
            }
            else
            {
                RefreshPause();
            }
        }

        protected virtual void OnApplicationQuit()
        {
            if (!IsMe())
            {
                return;
            }
            AppIsQuiting();
            Save();
        }

        /// <summary>
        /// Writes what the manager keeps; called when the app pauses or quits.
        /// </summary>
        protected virtual void Save()
        {
        }

        /// <summary>
        /// Brings the manager up to date when the app comes back from a pause.
        /// </summary>
        protected virtual void RefreshPause()
        {
        }

        protected virtual void AppIsQuiting()
        {
        }
    }

    /// <summary>
    /// Base of the lasting UI that the first scenes hold (the popups, the loading screen, the
    /// screens that StudioSceneActivator shows per scene) and other code reaches through Instance:
    /// the one that registered in Awake, else the one the loaded scenes hold, shown or hidden. It
    /// survives scene loads and is never made on the fly, since it needs what the scene gives it.
    /// </summary>
    public class StudioSingletonSafe<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static bool HasInstance
        {
            get { return Find() != null; }
        }

        public static T Instance
        {
            get
            {
                T found = Find();
                if (found == null)
                {
                    StudioLog.Error("No " + typeof(T).Name + " in the loaded scenes");
                }
                return found;
            }
        }

        static T Find()
        {
            if (instance == null)
            {
                foreach (T item in Resources.FindObjectsOfTypeAll<T>())
                {
                    if (item.gameObject.scene.IsValid())
                    {
                        instance = item;
                        break;
                    }
                }
            }
            return instance;
        }

        protected virtual void Awake()
        {
            if (instance == null)
            {
                instance = (T)(object)this;
            }
            if (instance == this)
            {
                DontDestroyOnLoad(gameObject);
            }
        }

        protected virtual void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }

    /// <summary>
    /// Base of managers that live and die with their scene: Instance is the one in the loaded
    /// scenes, HasInstance tells whether that scene is up.
    /// </summary>
    public class StudioSingletonScene<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static bool HasInstance
        {
            get { return instance != null || FindObjectOfType<T>() != null; }
        }

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                return instance;
            }
        }

        protected virtual void Awake()
        {
            instance = (T)(object)this;
        }

        protected virtual void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        protected virtual void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus && instance == this)
            {
                Save();
            }
        }

        protected virtual void Save()
        {
        }
    }
}
