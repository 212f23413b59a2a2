/*
 * Registration record for an IUpdate target: whether it is active, its interval in seconds,
 * whether unscaled time applies, and when it last ran.
 */
namespace Studio{
    using UnityEngine;

    public class StudioUpdateItem {

        public bool isActive;
        public IUpdate toUpdate;
        public float delay;
        public bool ignoreTimeScale;
        public float lastUpdateTime;
        
        public StudioUpdateItem() {
            isActive = false;
        }

        public void Initialize (IUpdate updater, float delay = 1.0f, bool ignoreTimeScale = true) {
            this.toUpdate = updater;
            this.delay = delay;
            this.ignoreTimeScale = ignoreTimeScale;
            isActive = true;
            // float.MinValue lies earlier than any clock reading, marking the target as never run.
            lastUpdateTime = float.MinValue;
        }
    }

}
