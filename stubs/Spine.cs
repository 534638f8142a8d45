// Stand-in for the Spine runtime (spine-csharp's AnimationState/Skeleton and spine-unity's
// SkeletonAnimation). Nothing is drawn; only the animation events the game listens to are raised.
// Playing animation N (AnimationState.SetAnimation, or Animator.SetTrigger(N)):
//   - Start is raised at once (inside SetAnimation);
//   - one Event named "call" when the track time reaches UnityEngine.Animator.EventTimeOf(N)
//     (default half the clip length) — the attack-landing point;
//   - Complete when it reaches UnityEngine.Animator.LengthOf(N) (default 0.5 s).
//   Looping animations (loop = true, or a name containing "idle" in any case) raise neither Event nor
//   Complete. A new SetAnimation replaces the current one without a Complete; ClearTracks stops it.
//   Time runs in the Tick (scaled deltaTime) while the SkeletonAnimation is enabled on an active object.
// SkeletonAnimation.Initialize(true) makes a new AnimationState (old handlers are dropped, as Spine
// does) and a new Skeleton; SetSkin accepts any name and Skeleton.Skin.Name reads it back.
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public string name;
        public float duration;
        public Animation(string name, float duration) { this.name = name; this.duration = duration; }
        public string Name => name;
        public float Duration => duration;
    }

    public class EventData
    {
        public string name;
        public EventData(string name) { this.name = name; }
        public string Name => name;
    }

    public class Event
    {
        public EventData data;
        public float time;
        public Event(float time, EventData data) { this.time = time; this.data = data; }
        public EventData Data => data;
        public float Time => time;
    }

    public class TrackEntry
    {
        public Animation animation;
        public int trackIndex;
        public bool loop;
        public float trackTime;
        internal float eventTime;
        internal bool eventFired, complete;
        public Animation Animation => animation;
        public int TrackIndex => trackIndex;
        public bool Loop => loop;
        public float TrackTime => trackTime;
        public bool IsComplete => complete;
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
                trackIndex = trackIndex,
                loop = loop || UnityEngine.Animator.IsLoop(animationName),
                eventTime = UnityEngine.Animator.EventTimeOf(animationName),
            };
            current = entry;
            Start?.Invoke(entry);
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) => current;
        public void ClearTracks() => current = null;
        public void ClearTrack(int trackIndex) => current = null;

        internal void Update(float delta)
        {
            var entry = current;
            if (entry == null || entry.complete) return;
            entry.trackTime += delta;
            if (entry.loop) return;
            if (!entry.eventFired && entry.trackTime + UnityEngine.Animation.Epsilon >= entry.eventTime)
            {
                entry.eventFired = true;
                Event?.Invoke(entry, new Spine.Event(entry.eventTime, new EventData("call")));
                if (current != entry) return;
            }
            if (entry.trackTime + UnityEngine.Animation.Epsilon >= entry.animation.duration)
            {
                entry.complete = true;
                Complete?.Invoke(entry);
            }
        }
    }

    public class Skin
    {
        public string name;
        public Skin(string name) { this.name = name; }
        public string Name => name;
    }

    public class Skeleton
    {
        public Skeleton(string skinName) { if (!string.IsNullOrEmpty(skinName)) Skin = new Skin(skinName); }
        public Skin Skin { get; private set; }
        public void SetSkin(string skinName) => Skin = new Skin(skinName);
        public void SetSlotsToSetupPose() { }
        public void SetBonesToSetupPose() { }
        public void SetToSetupPose() { }
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject { }

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName = "default";
        public float timeScale = 1f;
        [System.NonSerialized] private Spine.AnimationState state;
        [System.NonSerialized] private Skeleton skel;

        public Spine.AnimationState AnimationState { get { if (state == null) Initialize(false); return state; } }
        public Skeleton Skeleton { get { if (skel == null) Initialize(false); return skel; } }
        public Skeleton skeleton => Skeleton;
        public bool valid => state != null;

        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite) return;
            state = new Spine.AnimationState();
            skel = new Skeleton(initialSkinName);
        }

        public void ClearState()
        {
            skel?.SetToSetupPose();
            state?.ClearTracks();
        }

        private void Awake() => Initialize(false);

        internal override void EngineStep(float dt) => state?.Update(dt * timeScale);
    }
}
