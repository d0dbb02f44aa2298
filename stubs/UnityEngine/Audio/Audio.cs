// Stand-in for Unity's AudioSource and AudioClip (engine API), written for headless runs; not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A sound asset: only its name and length matter here; nothing is decoded or heard.</summary>
    public class AudioClip : Object
    {
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
        public int samples { get; private set; }
        public int frequency { get; private set; } = 44100;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples < 0) throw new ArgumentException("Length of created clip must be larger than 0");
            if (frequency <= 0) throw new ArgumentException("Frequency in created clip must be greater than 0");
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    /// <summary>
    /// Plays nothing, but keeps time: isPlaying is true from Play until the clip's length has passed
    /// (at its pitch, on the unscaled clock as engine audio ignores timeScale), or until Stop.
    /// </summary>
    public class AudioSource : Behaviour
    {
        bool playing, paused;
        float position, oneShotLeft;

        public AudioSource() { MediaClock.Ensure(); }

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying { get { Sync(); return (playing && !paused) || oneShotLeft > 0f; } }
        public float time
        {
            get { Sync(); return position; }
            set { position = clip != null ? Mathf.Clamp(value, 0f, clip.length) : 0f; }
        }

        public void Play()
        {
            Sync();
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            if (clip == null) return;
            if (!(playing && paused)) position = 0f; // Play after Pause resumes
            playing = true;
            paused = false;
        }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Sync();
            if (clip == null || !isActiveAndEnabled) return;
            oneShotLeft = Math.Max(oneShotLeft, clip.length / Math.Max(Math.Abs(pitch), 1e-6f));
        }
        public void Stop()
        {
            Sync();
            playing = paused = false;
            position = 0f;
            oneShotLeft = 0f;
        }
        public void Pause() { Sync(); if (playing) paused = true; }

        internal static bool IsLive(Component c)
        {
            return c.awoken && !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
        }

        /// <summary>Notices the source being switched on (playOnAwake) or off (stops) since last looked at.</summary>
        void Sync()
        {
            bool live;
            if (!MediaClock.Changed(this, out live)) return;
            if (live)
            {
                if (playOnAwake && clip != null) { position = 0f; playing = true; paused = false; }
            }
            else
            {
                playing = paused = false;
                position = 0f;
                oneShotLeft = 0f;
            }
        }

        internal void Advance(float dt)
        {
            Sync();
            if (oneShotLeft > 0f) oneShotLeft = Math.Max(0f, oneShotLeft - dt);
            if (!playing || paused) return;
            if (clip == null) { playing = false; return; }
            position += dt * Math.Abs(pitch);
            float len = clip.length;
            if (position < len) return;
            if (loop && len > 0f) position %= len;
            else { playing = false; position = 0f; }
        }
    }

    /// <summary>Advances the stand-in's audio, animation and particle clocks once a frame.</summary>
    internal static class MediaClock
    {
        static MediaClock() { Engine.Tick += Advance; }

        internal static void Ensure() { }

        // Whether each component was last seen switched on; kept outside the component so that a clone
        // (Instantiate copies the stand-in's fields) starts unseen, as a new object does.
        sealed class Seen { public bool live; }
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Component, Seen> seen =
            new System.Runtime.CompilerServices.ConditionalWeakTable<Component, Seen>();

        /// <summary>True when the component was switched on or off since it was last looked at.</summary>
        internal static bool Changed(Component c, out bool live)
        {
            live = AudioSource.IsLive(c);
            Seen s = seen.GetOrCreateValue(c);
            if (s.live == live) return false;
            s.live = live;
            return true;
        }

        static void Advance()
        {
            float scaled = Time.deltaTime, unscaled = Time.unscaledDeltaTime;
            foreach (GameObject g in Engine.SceneObjects())
                foreach (Component c in g.components.ToList())
                {
                    if (c.destroyed) continue;
                    if (c is AudioSource a) a.Advance(unscaled);
                    else if (c is Animation an) an.Advance(scaled);
                    else if (c is ParticleSystem ps) ps.Advance(scaled);
                }
        }
    }
}
