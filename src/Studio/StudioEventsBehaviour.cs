/*
 * A base MonoBehaviour that calls the subclass hooks AddEvents and RemoveEvents at most once per
 * cycle. Events are added on Start, on resume or through EnsureAdd, and removed on pause, destroy
 * or quit.
 */
using UnityEngine;

namespace Studio
{
    public class StudioEventsBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Guards the hooks, so repeated adds or removes, such as Start after EnsureAdd, do
        /// nothing.
        /// </summary>
        private bool eventsAdded = false;
        protected virtual void RemoveEvents() { }

        protected virtual void AddEvents() { }

        protected void Start()
        {
            AddEventsInternal();
        }

        protected void EnsureAdd()
        {
            AddEventsInternal();
        }

        protected void OnDestroy()
        {
            RemoveEventsInternal();
        }

        /// <summary>
        /// While the app is paused it holds no subscriptions.
        /// </summary>
        protected void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                RemoveEventsInternal();
            }
            else
            {
                AddEventsInternal();
            }
        }

        protected void OnApplicationQuit()
        {
            RemoveEventsInternal();
        }

        private void AddEventsInternal()
        {
            if (!eventsAdded)
            {
                eventsAdded = true;
                AddEvents();
            }
        }

        private void RemoveEventsInternal()
        {
            if (eventsAdded)
            {
                eventsAdded = false;
                RemoveEvents();
            }
        }
    }
}
