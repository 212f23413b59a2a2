/*
 * Pauses game time by pushing the current Time.timeScale onto a stack and setting it to 0; each
 * StartTime pops one entry, so nested pauses unwind in order.
 */
namespace Studio
{
    using System.Collections;
    using UnityEngine;

    public class TimeScalor : StudioSingleton<TimeScalor>
    {
        private Stack prevTime = new Stack();

        public bool IsPaused {
            get {
                return prevTime.Count > 0;
            }
        }

        public void StopTime()
        {
            this.prevTime.Push(Time.timeScale);
            Time.timeScale = 0;
        }

        /// <summary>
        /// With an empty stack, time is reset to 1 instead of restored.
        /// </summary>
        public void StartTime()
        {
            if (prevTime.Count > 0)
            {
                Time.timeScale = (float)this.prevTime.Pop();
            }
            else
            {
                Time.timeScale = 1;
            }
        }
    }
}
