// Stand-in for the engine's player loop: the frame driver that the host (play/, tests) calls.
// Each Step runs, in Unity's order: Start for new scripts, FixedUpdate and the physics hook,
// Update, coroutines, Invoke timers, LateUpdate, end-of-frame coroutines, then deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        class PendingInvoke
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public float repeat;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly HashSet<Component> awakened = new HashSet<Component>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<(Object obj, float due)> pendingDestroy = new List<(Object, float)>();
        [ThreadStatic] internal static bool BuildingAsset;

        /// <summary>Physics and other per-step systems of the stand-ins hook in here (run before Update).</summary>
        public static event Action FixedStep;

        /// <summary>Runs right after the scripts' Update (tweens and other per-frame systems of the stand-ins).</summary>
        public static event Action Updated;

        /// <summary>Runs after each frame (scene loads requested during the frame happen here).</summary>
        public static event Action EndOfFrame;

        /// <summary>Runs when Clear(true) resets the engine (stand-ins drop their per-run state, e.g. running tweens).</summary>
        public static event Action Cleared;

        internal static void Register(GameObject go) => objects.Add(go);

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(o => !o.destroyed && !o.isAsset).ToArray();

        /// <summary>Advances the game by the given number of frames of dt seconds each (real time).</summary>
        public static void Step(int frames = 1, float dt = 1f / 60f)
        {
            for (int i = 0; i < frames; i++) StepFrame(dt);
        }

        static void StepFrame(float dt)
        {
            Time.Advance(dt);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!started.Contains(mb) && mb.isActiveAndEnabled && !mb.destroyed) RunStart(mb);
            // FixedStep and FixedUpdate run exactly once per frame here, with Time.fixedDeltaTime
            // set to that frame's scaled delta; Unity runs FixedUpdate zero or more times per
            // frame, once for each fixed step of elapsed time.
            FixedStep?.Invoke();
            Broadcast("FixedUpdate");
            Broadcast("Update");
            Updated?.Invoke();
            RunCoroutines(false);
            RunInvokes();
            Broadcast("LateUpdate");
            RunCoroutines(true);
            ProcessDestroys(false);
            EndOfFrame?.Invoke();
        }

        static void RunStart(MonoBehaviour mb)
        {
            started.Add(mb);
            MethodInfo m = Lifecycle.FindMethod(mb.GetType(), "Start");
            if (m == null) return;
            object result = Call(mb, m, null);
            if (result is IEnumerator routine) mb.StartCoroutine(routine);
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || !started.Contains(mb) || !mb.isActiveAndEnabled) continue;
                MethodInfo m = Lifecycle.FindMethod(mb.GetType(), message);
                if (m != null && m.GetParameters().Length == 0) Call(mb, m, null);
            }
        }

        /// <summary>Calls a script method; an exception is logged and the frame goes on, as in the engine.</summary>
        internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        /// <summary>Awake (once) and OnEnable for a component on an active object.</summary>
        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (!behaviours.Contains(mb)) behaviours.Add(mb);
            if (awakened.Add(mb)) CallMessage(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) CallMessage(mb, "OnEnable");
        }

        static void CallMessage(MonoBehaviour mb, string message)
        {
            MethodInfo m = Lifecycle.FindMethod(mb.GetType(), message);
            if (m != null && m.GetParameters().Length == 0) Call(mb, m, null);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb)) return;
            if (mb.enabled) Activate(mb);
            else CallMessage(mb, "OnDisable");
        }

        /// <summary>Runs Awake/OnEnable or OnDisable over a subtree whose activeInHierarchy changed.</summary>
        internal static void HierarchyActivationChanged(GameObject go, bool wasActive)
        {
            if (go.isAsset) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            var all = new List<GameObject>();
            CollectTree(go.transform, all);
            foreach (GameObject g in all)
            {
                if (g != go && !g.activeSelf) continue;
                if (!IsUnderActiveChange(g, go)) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (now) Activate(c);
                    else if (c is MonoBehaviour mb && mb.enabled && awakened.Contains(mb))
                    {
                        CallMessage(mb, "OnDisable");
                        StopAll(mb);
                    }
                }
            }
        }

        static bool IsUnderActiveChange(GameObject g, GameObject top)
        {
            for (Transform t = g.transform; t != null && t != top.transform; t = t.parent)
                if (!t.gameObject.activeSelf) return false;
            return true;
        }

        static void CollectTree(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform c in t.children.ToArray()) CollectTree(c, list);
        }

        static void StopAll(MonoBehaviour mb)
        {
            foreach (Coroutine co in mb.coroutines) co.finished = true;
            mb.coroutines.Clear();
        }

        internal static void ScheduleDestroy(Object obj, float t) => pendingDestroy.Add((obj, Time.time + Math.Max(t, 0f)));

        static void ProcessDestroys(bool all)
        {
            var due = pendingDestroy.Where(p => all || p.due <= Time.time).ToList();
            foreach (var p in due)
            {
                pendingDestroy.Remove(p);
                DestroyNow(p.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                // Its own scripts first, while its children still exist (as in the engine: an OnDisable
                // may hand a child back to a pool).
                foreach (Component c in go.components.ToArray().Reverse()) DestroyComponent(c, active);
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour mb && awakened.Contains(mb))
            {
                if (active && mb.enabled) CallMessage(mb, "OnDisable");
                CallMessage(mb, "OnDestroy");
                StopAll(mb);
                CancelInvoke(mb, null);
            }
            c.destroyed = true;
            if (c is MonoBehaviour m2)
            {
                behaviours.Remove(m2);
                awakened.Remove(m2);
                started.Remove(m2);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat) =>
            invokes.Add(new PendingInvoke { target = target, method = method, due = Time.time + time, repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour target, string method) =>
            invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (PendingInvoke inv in invokes.OrderBy(i => i.due).ToArray())
            {
                if (!invokes.Contains(inv) || inv.due > Time.time) continue;
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                if (!inv.target.gameObject.activeInHierarchy) continue;
                if (inv.repeat > 0f) inv.due += inv.repeat;
                else invokes.Remove(inv);
                MethodInfo m = Lifecycle.FindMethod(inv.target.GetType(), inv.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
                else Call(inv.target, m, null);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                foreach (Coroutine co in mb.coroutines.ToArray())
                {
                    if (co.finished || mb.destroyed) continue;
                    if (endOfFrame != co.waitingOn is WaitForEndOfFrame) continue;
                    if (Waiting(co)) continue;
                    Advance(co);
                }
                mb.coroutines.RemoveAll(c => c.finished);
            }
        }

        static bool Waiting(Coroutine co)
        {
            switch (co.waitingOn)
            {
                case WaitForSeconds _:
                    return Time.time < co.resumeAt;
                case Coroutine inner:
                    return !inner.finished;
                case CustomYieldInstruction custom:
                    return custom.keepWaiting;
                case AsyncOperation op:
                    return !op.isDone;
                default:
                    return false;
            }
        }

        /// <summary>Runs a coroutine to its next yield.</summary>
        internal static void Advance(Coroutine co)
        {
            co.waitingOn = null;
            while (co.stack.Count > 0 && !co.finished)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.finished = true;
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingOn = y;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
            co.finished = true;
        }

        /// <summary>Destroys every object (DontDestroyOnLoad ones too when all is set) and clears timers: a new scene, or a new test.</summary>
        public static void Clear(bool all)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && (all || !go.dontDestroyOnLoad)) DestroyNow(go);
            pendingDestroy.RemoveAll(p => p.obj.destroyed);
            if (all)
            {
                pendingDestroy.Clear();
                invokes.Clear();
                Time.Reset();
                Cleared?.Invoke();
            }
        }
    }

    /// <summary>
    /// Unity's AsyncOperation also has progress, priority, allowSceneActivation and a completed
    /// event; this stub has only isDone, which the code owning the operation must set for a
    /// coroutine waiting on it to resume.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; protected internal set; }
    }
}
