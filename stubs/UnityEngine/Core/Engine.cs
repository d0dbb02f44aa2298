// The engine stand-in's own bookkeeping: the scene's objects, the lifecycle messages, destruction and
// the frame loop that EngineHost drives. Written for headless runs; not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Holds the scene's object list and sends the lifecycle messages when components are added,
    /// objects are activated or deactivated, enabled changes or objects die. Components added
    /// during a Build wait in a pending list until the outermost Build ends. Destroy only queues an
    /// object with a due time, and ProcessDestroys checks that time near the end of each Frame.
    /// Frame runs Start for new scripts, then as many fixed steps as the accumulated time allows,
    /// then Update, invokes, coroutines, LateUpdate and OnGUI, in that order.
    /// </summary>
    internal static class Engine
    {
        internal static int assetMode;
        internal static int building;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> pending = new List<Component>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        internal static event Action FixedStep;
        internal static event Action Tick;

        internal static void Register(GameObject g) { if (!g.isAsset) objects.Add(g); }
        internal static List<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed).ToList(); }

        internal static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToList())
                foreach (GameObject d in Subtree(c.gameObject)) yield return d;
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.go.isAsset) return;
            if (building > 0) pending.Add(c);
            else if (c.go.activeInHierarchy) Awaken(c);
        }

        static void Awaken(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour) Messages.Call(c, "Awake", null, false);
            }
            if (c is Behaviour b && b.enabled && !b.enableCalled && !b.destroyed && b.go.activeInHierarchy)
            {
                b.enableCalled = true;
                if (b is MonoBehaviour) Messages.Call(b, "OnEnable", null, false);
            }
        }

        static void Disable(Component c)
        {
            if (!c.enableCalled) return;
            c.enableCalled = false;
            if (c is MonoBehaviour) Messages.Call(c, "OnDisable", null, false);
        }

        internal static void Activated(GameObject g)
        {
            if (g.isAsset) return;
            foreach (Component c in g.components.ToList())
            {
                if (building > 0) pending.Add(c); else Awaken(c);
            }
        }

        internal static void Deactivated(GameObject g)
        {
            foreach (Component c in g.components.ToList())
            {
                if (c is MonoBehaviour m) Coroutines.Stop(m, r => true);
                Disable(c);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.go == null || !b.awoken || !b.go.activeInHierarchy) return;
            if (b.enabled) Awaken(b); else Disable(b);
        }

        internal static void Reparented(GameObject g, bool wasActive)
        {
            if (g.activeInHierarchy == wasActive) return;
            foreach (GameObject d in Subtree(g))
            {
                bool chain = true;
                for (Transform t = d.transform; t != g.transform; t = t.parent) chain &= t.gameObject.activeSelf;
                if (!chain || !g.activeSelf) continue;
                if (wasActive) Deactivated(d); else Activated(d);
            }
        }

        /// <summary>Runs a scene builder: Awake and OnEnable wait until every object is in place, as in a loaded scene.</summary>
        internal static void Build(Action builder)
        {
            building++;
            try { builder(); }
            finally { building--; }
            if (building == 0) FlushPending();
        }

        internal static void FlushPending()
        {
            List<Component> list = pending.ToList();
            pending.Clear();
            foreach (Component c in list)
                if (!c.destroyed && c.go.activeInHierarchy) Awaken(c);
        }

        internal static T BuildAsset<T>(Func<T> builder)
        {
            assetMode++;
            try { return builder(); }
            finally { assetMode--; }
        }

        internal static void Destroy(Object obj, float t)
        {
            doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                List<GameObject> all = Subtree(g).ToList();
                foreach (GameObject d in all)
                    foreach (Component c in d.components.ToList()) Kill(c);
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                foreach (GameObject d in all) { d.destroyed = true; objects.Remove(d); }
            }
            else if (obj is Component c && !(c is Transform))
            {
                Kill(c);
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour m)
            {
                Coroutines.Stop(m, r => true);
                Invokes.Cancel(m, null);
            }
            Disable(c);
            if (c is MonoBehaviour && c.awoken) Messages.Call(c, "OnDestroy", null, false);
            c.destroyed = true;
        }

        static void ProcessDestroys()
        {
            List<KeyValuePair<Object, float>> due = doomed.Where(d => d.Value <= Time.time).ToList();
            foreach (var d in due) doomed.Remove(d);
            foreach (var d in due) DestroyNow(d.Key);
        }

        /// <summary>Destroys every root object that DontDestroyOnLoad does not keep (a scene load).</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject g in SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad))
                DestroyNow(g);
            doomed.RemoveAll(d => d.Key.destroyed);
        }

        internal static void Clear()
        {
            foreach (GameObject g in SceneObjects().Where(g => g.transform.parent == null)) DestroyNow(g);
            doomed.Clear();
            pending.Clear();
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            foreach (GameObject g in SceneObjects())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToList())
                    if (c is MonoBehaviour m && !m.destroyed && m.enabled && m.awoken && g.activeInHierarchy) yield return m;
            }
        }

        static void StartPending()
        {
            foreach (MonoBehaviour m in Running().ToList())
            {
                if (m.started || m.destroyed || !m.isActiveAndEnabled) continue;
                m.started = true;
                object result = Messages.Call(m, "Start", null, false);
                if (result is System.Collections.IEnumerator e) Coroutines.Start(m, e, null);
            }
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour m in Running().ToList())
                if (m.started && !m.destroyed && m.isActiveAndEnabled && Messages.Has(m, message)) Messages.Call(m, message, null, false);
        }

        internal static void SendAll(string message, object arg)
        {
            foreach (GameObject g in SceneObjects())
                foreach (Component c in g.components.ToList())
                    if (c is MonoBehaviour m && m.awoken && !m.destroyed && Messages.Has(m, message)) Messages.Call(m, message, arg, true);
        }

        internal static void Frame(float dt)
        {
            Time.BeginFrame(dt);
            Input.BeginFrame();
            StartPending();
            Time.fixedAccumulator += Time.deltaTime;
            while (Time.fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                Time.fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                CallAll("FixedUpdate");
                FixedStep?.Invoke();
                Coroutines.Resume(Coroutines.Phase.Fixed);
                Time.inFixedStep = false;
            }
            StartPending();
            CallAll("Update");
            Invokes.Run();
            Coroutines.Resume(Coroutines.Phase.Frame);
            Tick?.Invoke();
            CallAll("LateUpdate");
            // OnGUI runs once per frame here, while Unity calls it several times per frame, once
            // for each GUI event such as layout and repaint.
            CallAll("OnGUI");
            Coroutines.Resume(Coroutines.Phase.EndOfFrame);
            ProcessDestroys();
            SceneManagement.SceneManager.ProcessLoads();
            Input.EndFrame();
        }
    }
}
