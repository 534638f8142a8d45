// Stand-in for Unity's camera, rendering and audio components: Camera (Camera.main), Sprite (a
// blank placeholder; null is fine everywhere), SpriteRenderer, ParticleSystem (main.startRotation is
// stored), AudioSource and AudioClip. Nothing is drawn or heard.
// Host API: AudioSource.Log lists what was played, in order: "play:<clip>", "stop:<clip>",
// "oneshot:<clip>" (<clip> is the clip's name, or the object's name when the source has no clip).
// isPlaying is true after Play until Stop; PlayOneShot does not change it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera", else the first such camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var go in Engine.SceneObjects())
                {
                    if (!go.activeInHierarchy) continue;
                    var cam = go.GetComponent<Camera>();
                    if (cam == null || !cam.enabled) continue;
                    if (go.CompareTag("MainCamera")) return cam;
                    first ??= cam;
                }
                return first;
            }
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Vector2 size = Vector2.one;
    }

    public class ParticleSystem : Component
    {
        [SerializeField] private MinMaxCurve startRotation;

        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            private readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            /// <summary>Radians; written through to the ParticleSystem.</summary>
            public MinMaxCurve startRotation { get => system.startRotation; set => system.startRotation = value; }
        }

        [Serializable]
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Host-readable log of what every AudioSource played (cleared by Engine.Reset).</summary>
        public static readonly List<string> Log = new List<string>();

        public float volume = 1f;
        public AudioClip clip;
        [NonSerialized] private bool playing;

        public bool isPlaying => playing;

        public void Play()
        {
            playing = true;
            Log.Add("play:" + Name(clip));
        }

        public void Stop()
        {
            if (playing) Log.Add("stop:" + Name(clip));
            playing = false;
        }

        public void PlayOneShot(AudioClip oneShot) => PlayOneShot(oneShot, 1f);
        public void PlayOneShot(AudioClip oneShot, float volumeScale) => Log.Add("oneshot:" + Name(oneShot));

        private string Name(AudioClip c) => c != null ? c.name : gameObject.name;
    }
}
