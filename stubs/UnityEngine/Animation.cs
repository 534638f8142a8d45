// Stand-in for Unity's animation: the legacy Animation component (clips the host adds, whose
// AnimationEvents call functions on the object's scripts) and the Animator, which stands in for the
// controller asset by playing the trigger's name on the Spine SkeletonAnimation.
// Host API:
//   animation.AddClip(string name, float length, params AnimationEvent[] events); new AnimationEvent(time, "Function").
//     Play(name) restarts the clip; in each Tick (scaled time) every event whose time has passed is sent
//     (SendMessage, no argument); the clip stops at its length. Unknown clips or an inactive object: no play.
//   Animator.DefaultLength (0.5 s), Animator.Lengths[name] (a clip's own length), Animator.EventFraction
//   (0.5): the clip length and the time of its "call" event (length * EventFraction) used by Spine. Names containing "idle" (any case) loop.
using System;
using System.Collections.Generic;
using Spine.Unity;

namespace UnityEngine
{
    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public AnimationEvent(float time, string functionName) { this.time = time; this.functionName = functionName; }
    }

    public class Animation : Behaviour
    {
        [Serializable]
        private class Clip
        {
            public string name;
            public float length;
            public List<AnimationEvent> events = new List<AnimationEvent>();
        }

        [SerializeField] private List<Clip> clips = new List<Clip>();
        [NonSerialized] private Clip current;
        [NonSerialized] private float time;
        [NonSerialized] private int nextEvent, serial;
        /// <summary>Float time sums drift (60 x 1/60 &lt; 1), so times within 1e-4 s count as reached.</summary>
        internal const float Epsilon = 1e-4f;

        public void AddClip(string name, float length, params AnimationEvent[] events)
        {
            clips.RemoveAll(c => c.name == name);
            var clip = new Clip { name = name, length = length };
            clip.events.AddRange(events);
            clip.events.Sort((a, b) => a.time.CompareTo(b.time));
            clips.Add(clip);
        }

        public bool Play(string animation)
        {
            var clip = clips.Find(c => c.name == animation);
            if (clip == null || !isActiveAndEnabled) return false;
            current = clip;
            time = 0;
            nextEvent = 0;
            serial++;
            return true;
        }

        public void Stop() { current = null; serial++; }

        internal override void EngineStep(float dt)
        {
            var clip = current;
            if (clip == null) return;
            int mine = serial;
            time += dt;
            while (serial == mine && nextEvent < clip.events.Count && clip.events[nextEvent].time <= time + Epsilon)
                gameObject.SendMessage(clip.events[nextEvent++].functionName);
            if (serial == mine && time + Epsilon >= clip.length) current = null;
        }

        internal override void EngineStateChanged(bool on)
        {
            if (!on) Stop();
        }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        public static float DefaultLength = 0.5f;
        public static float EventFraction = 0.5f;
        public static readonly Dictionary<string, float> Lengths = new Dictionary<string, float>();

        public static float LengthOf(string clip) => clip != null && Lengths.TryGetValue(clip, out var length) ? length : DefaultLength;
        public static float EventTimeOf(string clip) => LengthOf(clip) * EventFraction;
        public static bool IsLoop(string clip) => clip != null && clip.IndexOf("idle", StringComparison.OrdinalIgnoreCase) >= 0;

        internal static void ResetTables()
        {
            DefaultLength = 0.5f;
            EventFraction = 0.5f;
            Lengths.Clear();
        }

        [SerializeField] private RuntimeAnimatorController controller;
        public RuntimeAnimatorController runtimeAnimatorController { get => controller; set => controller = value; }

        /// <summary>Host-readable: the last trigger set.</summary>
        public string LastTrigger { get; private set; }

        /// <summary>Plays the animation named trigger on the SkeletonAnimation of this object (or a child).</summary>
        public void SetTrigger(string trigger)
        {
            LastTrigger = trigger;
            var skeleton = GetComponentInChildren<SkeletonAnimation>(true);
            if (skeleton != null) skeleton.AnimationState.SetAnimation(0, trigger, IsLoop(trigger));
        }
    }
}
