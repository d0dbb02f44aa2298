// Stand-in for Unity's legacy Animation, AnimationState, AnimationClip, AnimationEvent, AnimationCurve and Keyframe (engine API), written for headless runs; not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    /// <summary>
    /// Keeps only time and value; Unity's Keyframe also holds in and out tangents.
    /// </summary>
    public struct Keyframe
    {
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
        public float time { get; set; }
        public float value { get; set; }
    }

    /// <summary>Keys evaluated by straight lines between them (no tangents).</summary>
    [Serializable]
    public class AnimationCurve
    {
        List<Keyframe> keyList = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys) { if (keys != null) this.keys = keys; }

        public Keyframe[] keys
        {
            get { return keyList.ToArray(); }
            set { keyList = (value ?? new Keyframe[0]).OrderBy(k => k.time).ToList(); }
        }
        public int length { get { return keyList.Count; } }
        public Keyframe this[int index] { get { return keyList[index]; } }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
    }

    /// <summary>A message a clip sends to its object's scripts when its playback passes the event's time.</summary>
    public sealed class AnimationEvent
    {
        public string functionName { get; set; } = "";
        public string stringParameter { get; set; } = "";
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
        public float time { get; set; }
        public SendMessageOptions messageOptions { get; set; }
    }

    /// <summary>
    /// A clip's length comes from its curves (the latest key) or, for a clip made by a host, from
    /// the constructor that takes one; curves are kept but do not move anything.
    /// </summary>
    public sealed class AnimationClip : Object
    {
        readonly List<AnimationCurve> curves = new List<AnimationCurve>();
        readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
        float fixedLength = -1f;

        public AnimationClip() { }

        public float length
        {
            get
            {
                if (fixedLength >= 0f) return fixedLength;
                float end = 0f;
                foreach (AnimationCurve c in curves)
                    if (c.length > 0) end = Math.Max(end, c[c.length - 1].time);
                return end;
            }
        }
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
        public bool empty { get { return curves.Count == 0 && fixedLength < 0f; } }
        public AnimationEvent[] events
        {
            get { return eventList.ToArray(); }
            set { eventList.Clear(); if (value != null) eventList.AddRange(value); }
        }

        /// <summary>Not in Unity: a host's way to make a clip of a given length without curves.</summary>
        public static AnimationClip WithLength(string name, float length)
        {
            return new AnimationClip { name = name, fixedLength = Math.Max(0f, length) };
        }
    }

    public sealed class AnimationState
    {
        internal Animation owner;
        float stateTime;

        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public bool enabled { get; set; }
        public float speed { get; set; } = 1f;
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float time { get { return stateTime; } set { stateTime = value; } }

        internal WrapMode EffectiveWrap
        {
            get
            {
                if (wrapMode != WrapMode.Default) return wrapMode;
                if (owner != null && owner.wrapMode != WrapMode.Default) return owner.wrapMode;
                return clip != null ? clip.wrapMode : WrapMode.Default;
            }
        }
    }

    /// <summary>
    /// The legacy Animation component: keeps each state's time (advanced every frame by its speed),
    /// ends non-looping states after their clip's length and sends the clips' animation events.
    /// </summary>
    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        public Animation() { MediaClock.Ensure(); }

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name] { get { return States().FirstOrDefault(s => s.name == name); } }

        public bool isPlaying { get { Sync(); return States().Any(s => s.enabled); } }

        public IEnumerator GetEnumerator() { return States().ToList().GetEnumerator(); }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { owner = this, name = newName, clip = clip });
        }

        public bool Play() { return clip != null && Play(clip.name); }
        /// <summary>
        /// The mode argument is ignored, so this always plays with StopSameLayer, whereas Unity's
        /// Play(PlayMode.StopAll) stops the states of every layer.
        /// </summary>
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            Sync();
            AnimationState target = this[animation];
            if (target == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            if (!isActiveAndEnabled) return false;
            foreach (AnimationState s in States())
                if (s != target && (mode == PlayMode.StopAll || s.layer == target.layer)) { s.enabled = false; s.time = 0f; }
            target.enabled = true;
            return true;
        }
        /// <summary>
        /// There is no fade: fadeLength is ignored and each overload switches at once as Play does,
        /// where Unity blends the states' weights over fadeLength (0.3 seconds when it is not
        /// given).
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

        /// <summary>Stopping also rewinds, as in Unity.</summary>
        public void Stop() { Sync(); foreach (AnimationState s in States()) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { Sync(); AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
        public void Rewind() { foreach (AnimationState s in States()) s.time = 0f; }
        public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }

        List<AnimationState> States()
        {
            if (clip != null && !states.Any(s => s.clip == clip || s.name == clip.name))
                states.Insert(0, new AnimationState { owner = this, name = clip.name, clip = clip });
            foreach (AnimationState s in states) s.owner = this;
            return states;
        }

        void Sync()
        {
            bool live;
            if (!MediaClock.Changed(this, out live)) return;
            if (live && playAutomatically && clip != null)
            {
                AnimationState target = this[clip.name];
                foreach (AnimationState s in States())
                    if (s != target && s.layer == target.layer) { s.enabled = false; s.time = 0f; }
                target.time = 0f;
                target.enabled = true;
            }
            else if (!live)
                foreach (AnimationState s in States()) { s.enabled = false; s.time = 0f; }
        }

        internal void Advance(float dt)
        {
            Sync();
            if (!isActiveAndEnabled) return;
            foreach (AnimationState s in States().ToList())
            {
                if (!s.enabled) continue;
                float before = s.time, len = s.length;
                s.time += dt * s.speed;
                WrapMode wrap = s.EffectiveWrap;
                bool ended = false;
                // PingPong is handled as Loop here: past the clip's length the time wraps back to
                // the start, where Unity plays the clip backwards before going forwards again.
                if (wrap == WrapMode.Loop || wrap == WrapMode.PingPong)
                {
                    FireEvents(s, before, s.time, len);
                    if (len > 0f && s.time >= len) s.time %= len;
                }
                else if (wrap == WrapMode.ClampForever)
                {
                    FireEvents(s, before, Math.Min(s.time, len), len);
                    if (s.time > len) s.time = len;
                }
                else
                {
                    FireEvents(s, before, Math.Min(s.time, len), len);
                    ended = s.time >= len;
                }
                if (ended) { s.enabled = false; s.time = 0f; }
            }
        }

        void FireEvents(AnimationState s, float from, float to, float len)
        {
            if (s.clip == null || to <= from) return;
            AnimationEvent[] evs = s.clip.events;
            if (evs.Length == 0) return;
            // A looping state may wrap round within the step.
            float loops = len > 0f ? (float)Math.Floor(from / len) : 0f;
            for (float start = loops * len; start <= to && len >= 0f; start += len)
            {
                foreach (AnimationEvent e in evs)
                {
                    float at = start + e.time;
                    bool first = from == 0f && at == 0f;
                    if ((at > from || first) && at <= to) Dispatch(s, e);
                }
                if (len <= 0f) break;
            }
        }

        void Dispatch(AnimationState s, AnimationEvent e)
        {
            bool received = false;
            foreach (Component c in gameObject.components.ToList())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                MethodInfo m = Messages.Find(c.GetType(), e.functionName);
                if (m == null) continue;
                received = true;
                ParameterInfo[] ps = m.GetParameters();
                object arg = null;
                if (ps.Length == 1)
                {
                    Type t = ps[0].ParameterType;
                    if (t == typeof(string)) arg = e.stringParameter;
                    else if (t == typeof(float)) arg = e.floatParameter;
                    else if (t == typeof(int)) arg = e.intParameter;
                    else if (t == typeof(AnimationEvent)) arg = e;
                    else if (t.IsEnum) arg = Enum.ToObject(t, e.intParameter);
                    else if (typeof(Object).IsAssignableFrom(t)) arg = e.objectReferenceParameter;
                }
                Messages.Call(c, e.functionName, arg, true);
            }
            if (!received && e.messageOptions == SendMessageOptions.RequireReceiver)
                Debug.LogError("'" + name + "' AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
        }
    }
}
