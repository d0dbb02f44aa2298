// The engine stand-in's message calls, coroutines and Invoke timers, by reflection as the engine
// calls scripts. Written for headless runs; not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Delivers messages, steps coroutines and fires Invoke timers by reflection. Messages finds a
    /// method by type and name and caches the result, including a miss. Coroutines keeps a stack of
    /// enumerators for each coroutine, so a yielded IEnumerator runs nested. Resume continues the
    /// coroutines whose wait is over in the fixed, frame or end-of-frame phase. Invokes calls due
    /// timers through Messages.Call.
    /// </summary>
    internal static class Messages
    {
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        /// <summary>The most derived method of that name taking no parameter or one; with an argument the one-parameter form first.</summary>
        internal static MethodInfo Find(Type type, string name, bool withArg = false)
        {
            var key = new KeyValuePair<Type, string>(type, name + (withArg ? "(arg)" : "()"));
            MethodInfo found;
            if (cache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    .OrderBy(m => m.GetParameters().Length == (withArg ? 1 : 0) ? 0 : 1).FirstOrDefault();
            cache[key] = found;
            return found;
        }

        internal static bool Has(Component c, string name) { return Find(c.GetType(), name) != null; }

        /// <summary>Calls a message; with an argument it goes to a one-parameter method, or to a parameterless one.</summary>
        internal static object Call(Component c, string name, object arg, bool withArg)
        {
            MethodInfo m = Find(c.GetType(), name, withArg);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? new object[0] : new[] { withArg ? Fit(arg, ps[0].ParameterType) : DefaultOf(ps[0].ParameterType) };
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        static object DefaultOf(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

        /// <summary>A number passed to a message taking another number type is converted, as the engine does (a float to an int parameter).</summary>
        static object Fit(object arg, Type t) { return arg is IConvertible && t.IsPrimitive && arg.GetType() != t && arg.GetType().IsPrimitive ? Convert.ChangeType(arg, t) : arg; }

        internal static void Send(IList<GameObject> targets, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject g in targets)
                foreach (Component c in g.components.ToList())
                    if (c is MonoBehaviour && !c.destroyed && Has(c, name))
                    {
                        received = true;
                        Call(c, name, value, true);
                    }
            if (!received && options == SendMessageOptions.RequireReceiver && targets.Count > 0)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal float until;
        internal int sinceFrame;
        internal bool done;
    }

    internal static class Coroutines
    {
        internal enum Phase { Fixed, Frame, EndOfFrame }
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, methodName = methodName, root = routine };
            c.stack.Push(routine);
            running.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in running.Where(c => c.owner == (object)owner && which(c)).ToList())
            {
                c.done = true;
                running.Remove(c);
            }
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitingFor = y;
                c.sinceFrame = Time.frameCount;
                if (y is WaitForSeconds ws) c.until = Time.time + ws.seconds;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
        }

        static bool Ready(Coroutine c, Phase phase)
        {
            object w = c.waitingFor;
            if (w is WaitForFixedUpdate) return phase == Phase.Fixed;
            if (w is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (phase != Phase.Frame) return false;
            if (w is WaitForSeconds) return Time.time >= c.until;
            if (w is Coroutine other) return other.done;
            if (w is AsyncOperation op) return op.isDone;
            return Time.frameCount > c.sinceFrame;
        }

        internal static void Resume(Phase phase)
        {
            foreach (Coroutine c in running.ToList())
            {
                if (c.done) continue;
                // Only a destroyed owner ends a coroutine here, unlike Unity, which also stops a
                // behaviour's coroutines when its GameObject is deactivated.
                if (!c.owner) { Finish(c); continue; }
                if (Ready(c, phase)) Advance(c);
            }
        }

        internal static void Clear() { running.Clear(); }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0f) until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < until) return true;
                until = -1f;
                return false;
            }
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        /// <summary>
        /// A handler added after Complete has run is never called in this stub, unlike Unity, which
        /// calls a handler added after completion at once.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; progress = 1f; completed?.Invoke(this); }
    }

    internal static class Invokes
    {
        class Entry { public MonoBehaviour owner; public string method; public float at, repeat; }
        static readonly List<Entry> entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
        {
            entries.Add(new Entry { owner = owner, method = method, at = Time.time + time, repeat = repeat });
        }
        internal static void Cancel(MonoBehaviour owner, string method)
        {
            entries.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        }
        internal static void Run()
        {
            foreach (Entry e in entries.Where(e => e.at <= Time.time).ToList())
            {
                if (!entries.Contains(e)) continue;
                if (!e.owner) { entries.Remove(e); continue; }
                if (e.repeat > 0f) e.at += e.repeat; else entries.Remove(e);
                Messages.Call(e.owner, e.method, null, false);
            }
        }
        internal static void Clear() { entries.Clear(); }
    }
}
