// Stand-in for Unity's ParticleSystem, the legacy ParticleEmitter and TrailRenderer (engine API), written for headless runs; not the engine.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Draws nothing; keeps whether it plays: a non-looping system stops once its duration has passed,
    /// a looping one plays until Stop. playOnAwake starts it when its object comes alive.
    /// </summary>
    public class ParticleSystem : Component
    {
        bool playing, paused;
        float elapsed;

        public ParticleSystem() { MediaClock.Ensure(); }

        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float time { get { return elapsed; } set { elapsed = value; } }

        public bool isPlaying { get { Sync(); return playing && !paused; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            Sync();
            if (!paused) elapsed = 0f;
            playing = true;
            paused = false;
            if (withChildren) foreach (ParticleSystem c in Children()) c.Play(false);
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren)
        {
            Sync();
            playing = paused = false;
            elapsed = 0f;
            if (withChildren) foreach (ParticleSystem c in Children()) c.Stop(false);
        }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren)
        {
            Sync();
            if (playing) paused = true;
            if (withChildren) foreach (ParticleSystem c in Children()) c.Pause(false);
        }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren)
        {
            if (withChildren) foreach (ParticleSystem c in Children()) c.Clear(false);
        }

        ParticleSystem[] Children()
        {
            return gameObject.GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this).ToArray();
        }

        void Sync()
        {
            bool live;
            if (!MediaClock.Changed(this, out live)) return;
            if (live && playOnAwake) { playing = true; paused = false; elapsed = 0f; }
            else if (!live) { playing = paused = false; elapsed = 0f; }
        }

        internal void Advance(float dt)
        {
            Sync();
            if (!playing || paused) return;
            elapsed += dt;
            if (elapsed < duration) return;
            if (loop && duration > 0f) elapsed %= duration;
            else { playing = false; elapsed = 0f; }
        }
    }

    /// <summary>The legacy (Unity 4) particle emitter: counts the particles asked for; draws nothing.</summary>
    public class ParticleEmitter : Component
    {
        bool enabledFlag = true;
        int count;

        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        public float minEmission { get; set; } = 50f;
        public float maxEmission { get; set; } = 50f;

        /// <summary>Emits a burst of between minEmission and maxEmission particles.</summary>
        public void Emit() { count += (int)Random.Range(minEmission, maxEmission); }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public void Clear() { }
    }
}
