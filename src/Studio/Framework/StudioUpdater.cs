namespace Studio
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Something that StudioUpdateManager ticks at its own interval.
    /// </summary>
    public interface IUpdate
    {
        void StudioUpdate();
    }

    /// <summary>
    /// Ticks each registered IUpdate once its interval has passed, in scaled or unscaled time as
    /// it was registered. Register gives the id that DeRegister takes.
    /// </summary>
    public class StudioUpdateManager : StudioSingleton<StudioUpdateManager>
    {
        readonly List<StudioUpdateItem> items = new List<StudioUpdateItem>();

        public void Initialize()
        {
        }

        public static int? Register(IUpdate updater, float delay = 1.0f, bool ignoreTimeScale = true)
        {
            List<StudioUpdateItem> list = Instance.items;
            int index = list.FindIndex(item => !item.isActive);
            if (index < 0)
            {
                index = list.Count;
                list.Add(new StudioUpdateItem());
            }
            list[index].Initialize(updater, delay, ignoreTimeScale);
            return index;
        }

        public static int? DeRegister(int? id)
        {
            if (id.HasValue && HasInstance && id.Value >= 0 && id.Value < Instance.items.Count)
            {
                Instance.items[id.Value].isActive = false;
                Instance.items[id.Value].toUpdate = null;
            }
            return null;
        }

        void Update()
        {
            for (int i = 0; i < items.Count; i++)
            {
                StudioUpdateItem item = items[i];
                if (!item.isActive)
                {
                    continue;
                }
                float now = item.ignoreTimeScale ? Time.unscaledTime : Time.time;
                if (now - item.lastUpdateTime >= item.delay)
                {
                    item.lastUpdateTime = now;
                    item.toUpdate.StudioUpdate();
                }
            }
        }
    }

    /// <summary>
    /// Base of components that refresh at an interval while enabled: StudioUpdate runs every
    /// `delay` seconds of unscaled time, and once as soon as the component is enabled.
    /// </summary>
    public class StudioUpdater : MonoBehaviour, IUpdate
    {
        public float delay = 1f;

        int? updateId;

        protected virtual void OnEnable()
        {
            updateId = StudioUpdateManager.Register(this, delay, true);
        }

        protected virtual void OnDisable()
        {
            updateId = StudioUpdateManager.DeRegister(updateId);
        }

        protected virtual void StudioUpdate()
        {
        }

        void IUpdate.StudioUpdate()
        {
            if (this != null)
            {
                StudioUpdate();
            }
        }
    }
}
