// Stand-in for the Spine runtime (Spine, Spine.Unity): skeletons keep the state they are given. An
// AnimationState plays one animation per track, raises Complete when the animation's time has passed
// (every animation of the blank placeholder skeleton data lasts one second) and then starts what
// AddAnimation queued. Written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public string name;
        public float duration = 1f;
        public float Duration { get { return duration; } }
    }

    /// <summary>The blank placeholder skeleton data: it has every animation asked for.</summary>
    public class SkeletonData
    {
        public Animation FindAnimation(string animationName) { return new Animation { name = animationName }; }
    }

    public class Skeleton
    {
        public SkeletonData Data { get; } = new SkeletonData();
    }

    public class TrackEntry
    {
        public Animation animation;
        public bool loop;
        public float delay, trackTime;
    }

    public class EventData
    {
        public string Name;
    }

    public class Event
    {
        public EventData Data;
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> current = new Dictionary<int, TrackEntry>();
        readonly Dictionary<int, Queue<TrackEntry>> queued = new Dictionary<int, Queue<TrackEntry>>();

        public float TimeScale = 1f;

        public event Action<TrackEntry> Complete;

        public event Action<TrackEntry, Spine.Event> Event;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Queue(trackIndex).Clear();
            var entry = new TrackEntry { animation = new Animation { name = animationName }, loop = loop };
            current[trackIndex] = entry;
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = new TrackEntry { animation = new Animation { name = animationName }, loop = loop, delay = delay };
            if (GetCurrent(trackIndex) == null) current[trackIndex] = entry;
            else Queue(trackIndex).Enqueue(entry);
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry e;
            return current.TryGetValue(trackIndex, out e) ? e : null;
        }

        Queue<TrackEntry> Queue(int trackIndex)
        {
            Queue<TrackEntry> q;
            if (!queued.TryGetValue(trackIndex, out q)) queued[trackIndex] = q = new Queue<TrackEntry>();
            return q;
        }

        /// <summary>Advances every track; what the skeleton component calls once a frame.</summary>
        public void Update(float delta)
        {
            foreach (int track in new List<int>(current.Keys))
            {
                TrackEntry entry = current[track];
                float before = entry.trackTime;
                entry.trackTime += delta * TimeScale;
                float length = entry.animation.duration;
                bool completed = entry.loop ? Math.Floor(entry.trackTime / length) > Math.Floor(before / length) : before < length && entry.trackTime >= length;
                if (completed && Complete != null) Complete(entry);
                if (current[track] != entry) continue;
                Queue<TrackEntry> q = Queue(track);
                if (q.Count == 0) continue;
                TrackEntry next = q.Peek();
                float start = entry.loop ? (next.delay > 0f ? next.delay : length) : Math.Max(length, next.delay);
                if (entry.trackTime >= start) current[track] = q.Dequeue();
            }
        }

        internal void RaiseEvent(TrackEntry entry, Spine.Event e) { if (Event != null) Event(entry, e); }
    }
}

namespace Spine.Unity
{
    using UnityEngine.UI;

    public class SkeletonDataAsset : ScriptableObject { }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        [NonSerialized] public AnimationState state;

        public AnimationState AnimationState { get { return state; } }

        public Skeleton Skeleton { get; } = new Skeleton();

        public virtual void Initialize(bool overwrite)
        {
            if (overwrite || state == null) state = new AnimationState();
        }

        void Awake() { Initialize(false); }

        void Update() { if (state != null) state.Update(Time.deltaTime); }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public bool loop;

        public string AnimationName
        {
            get { TrackEntry e = state != null ? state.GetCurrent(0) : null; return e != null ? e.animation.name : null; }
            set { Initialize(false); state.SetAnimation(0, value, loop); }
        }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;

        [NonSerialized] AnimationState state;

        public AnimationState AnimationState { get { return state; } }

        public void Initialize(bool overwrite)
        {
            if (overwrite || state == null) state = new AnimationState();
        }

        void Awake() { Initialize(false); }

        void Update() { if (state != null) state.Update(Time.deltaTime); }
    }

    public class BoneFollower : MonoBehaviour { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineBone : PropertyAttribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineEvent : PropertyAttribute { }
}
