/*
 * Routes the Escape key to the most recently added IEscape handler, at most one press per 0.6
 * seconds. Each accepted press, each enable and each resume resets the block time. Disable turns
 * handling off for up to 10 seconds, after which Enable runs through Invoke.
 */
using System.Collections.Generic;
using UnityEngine;
using Studio;
namespace Studio
{
    public class StudioEscape : StudioSingleton<StudioEscape>
    {

        #region Private Member Variables
        const int DEFAULT_CAPACITY = 10;
        private const float MAX_DISABLE_TIME = 10;
        volatile float blockTillTime = 0;
        private const float minEscapeGap = 0.6f;
        List<IEscape> escapeList = new List<IEscape>(DEFAULT_CAPACITY);
        bool isEnabled = true;
        #endregion

        #region Public
        public void Add(IEscape obj)
        {
            escapeList.Add(obj);
        }
        public void Remove(IEscape obj)
        {
            escapeList.Remove(obj);
        }
        /// <summary>
        /// Enable also cancels this pending call, so an early Enable is not followed by a second
        /// one.
        /// </summary>
        public void Disable()
        {
            isEnabled = false;
            Invoke("Enable", MAX_DISABLE_TIME);
        }
        public void Enable()
        {
            CancelInvoke("Enable");
            isEnabled = true;
            RegisterEscape();
        }
        #endregion

        #region MonoBehaviour
        void Update()
        {
            if (isEnabled && escapeList.Count > 0 && IsEscape())
            {
                // Only the top of the list, the last handler added, receives the key.
                escapeList[escapeList.Count - 1].Escaped();
            }
        }
        void OnEnable()
        {
            RegisterEscape();
        }
        void OnApplicationPause(bool value)
        {
            base.OnApplicationPause(value);
            RegisterEscape();
        }

        #endregion

        #region Process
        public bool IsEscape()
        {
            // GetKey is true on every frame the key is held, so blockTillTime limits a held key to
            // one escape per 0.6 seconds.
            if (Input.GetKey(KeyCode.Escape))
            {
                // calling function here ensures that we don't consume event if this hint is true
                if (Time.realtimeSinceStartup > blockTillTime)
                {
                    RegisterEscape();
                    return true;
                }

            }
            return false;
        }
        #endregion

        public void RegisterEscape()
        {
            blockTillTime = Time.realtimeSinceStartup + minEscapeGap;
        }
    }

}
