// Stand-in for the Spine runtime (spine-csharp's AnimationState/Skeleton and spine-unity's
// SkeletonAnimation). Nothing is drawn; only the animation events the game listens to are raised.
// Playing animation N (AnimationState.SetAnimation, or Animator.SetTrigger(N)):
//   - Start is raised at once (inside SetAnimation);
//   - one Event named "call" when the track time reaches UnityEngine.Animator.EventTimeOf(N)
//     (default half the clip length) — the attack-landing point;
//   - Complete when it reaches UnityEngine.Animator.LengthOf(N) (default 0.5 s).
//   Looping animations (loop = true, or a name containing "idle" in any case) raise no Event and a
//   Complete at the end of each loop. A new SetAnimation replaces the current one without a Complete; ClearTracks stops it.
//   Time runs in the Tick (scaled deltaTime) while the SkeletonAnimation is enabled on an active object.
// SkeletonAnimation.Initialize(true) makes a new AnimationState (old handlers are dropped, as Spine
// does) and a new Skeleton; SetSkin accepts any name (nothing is kept).
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public string name;
        public float duration;
        public Animation(string name, float duration) { this.name = name; this.duration = duration; }
    }

    public class EventData
    {
        public string name;
        public EventData(string name) { this.name = name; }
    }

    public class Event
    {
        public EventData data;
        public Event(EventData data) { this.data = data; }
    }

    public class TrackEntry
    {
        public Animation animation;
        public bool loop;
        public float trackTime;
        internal float eventTime;
        internal bool eventFired, complete;
    }

    public delegate void TrackEntryDelegate(TrackEntry trackEntry);
    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

    public class AnimationState
    {
        private TrackEntry current;
        public event TrackEntryDelegate Start;
        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry
            {
                animation = new Animation(animationName, UnityEngine.Animator.LengthOf(animationName)),
                loop = loop || UnityEngine.Animator.IsLoop(animationName),
                eventTime = UnityEngine.Animator.EventTimeOf(animationName),
            };
            current = entry;
            Start?.Invoke(entry);
            return entry;
        }

        public void ClearTracks() => current = null;

        internal void Update(float delta)
        {
            var entry = current;
            if (entry == null || entry.complete) return;
            entry.trackTime += delta;
            if (entry.loop)
            {
                if (entry.trackTime + UnityEngine.Animation.Epsilon < entry.animation.duration) return;
                entry.trackTime -= entry.animation.duration;
                Complete?.Invoke(entry);
                return;
            }
            if (!entry.eventFired && entry.trackTime + UnityEngine.Animation.Epsilon >= entry.eventTime)
            {
                entry.eventFired = true;
                Event?.Invoke(entry, new Spine.Event(new EventData("call")));
                if (current != entry) return;
            }
            if (entry.trackTime + UnityEngine.Animation.Epsilon >= entry.animation.duration)
            {
                entry.complete = true;
                Complete?.Invoke(entry);
            }
        }
    }

    public class Skeleton
    {
        public void SetSkin(string skinName) { }
        public void SetSlotsToSetupPose() { }
        public void SetToSetupPose() { }
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject { }

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        [System.NonSerialized] private Spine.AnimationState state;
        [System.NonSerialized] private Skeleton skel;

        public Spine.AnimationState AnimationState { get { if (state == null) Initialize(false); return state; } }
        public Skeleton Skeleton { get { if (skel == null) Initialize(false); return skel; } }
        public Skeleton skeleton => Skeleton;

        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite) return;
            state = new Spine.AnimationState();
            skel = new Skeleton();
        }

        public void ClearState()
        {
            skel?.SetToSetupPose();
            state?.ClearTracks();
        }

        private void Awake() => Initialize(false);

        internal override void EngineStep(float dt) => state?.Update(dt);
    }
}
