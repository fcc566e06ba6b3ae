// Stand-in for DOTween (DG.Tweening): Tween/Tweener, DOTween.To, the ease curves, loops, delay,
// speed-based durations, unscaled updates, OnComplete/Complete/Kill. Tweens run on the engine
// stand-in's frame loop (EngineLoop.Updated, after the scripts' Update) and die with their target.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InQuad, OutSine, OutCirc, InBack, OutBack, OutBounce }

    public enum LoopType { Restart, Yoyo }

    /// <summary>One run of a tween, set up when the tween starts (after its delay): what to apply at
    /// eased position e (0 = start value, 1 = end value) and the distance covered (for speed-based tweens).</summary>
    internal sealed class Motion
    {
        public Action<float> apply;
        public float length;

        public static Motion Line(float from, float to, Action<float> set) =>
            new Motion { apply = e => set(from + (to - from) * e), length = Math.Abs(to - from) };

        public static Motion Line(Vector3 from, Vector3 to, Action<Vector3> set) =>
            new Motion { apply = e => set(from + (to - from) * e), length = (to - from).magnitude };
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween where it is, without OnComplete; a null tween (never started) is ignored.</summary>
        public static void Kill(this Tween t)
        {
            if (t != null) t.Stop();
        }
    }

    public abstract class Tween
    {
        internal Object target;
        internal bool hasTarget;
        internal float duration;
        internal Ease? ease;
        internal int loops = 1;
        internal LoopType loopType;
        internal float delay;
        internal bool speedBased;
        internal bool unscaled;
        internal TweenCallback onComplete;
        internal Action lookAt;
        Func<Motion> setup;
        Motion motion;
        float elapsed;
        int completedLoops;
        bool alive = true;

        internal void Init(Object target, float duration, Func<Motion> setup)
        {
            this.target = target;
            hasTarget = !ReferenceEquals(target, null);
            this.duration = duration;
            this.setup = setup;
            TweenRunner.Add(this);
        }

        /// <summary>Sends the tween to its end and fires OnComplete (no effect on infinite loops).</summary>
        public void Complete()
        {
            if (!alive || loops < 0 || (hasTarget && target == null)) return;
            Begin();
            Apply(1f, loops - 1);
            Finish();
        }

        internal void Stop() => alive = false;

        internal bool Alive => alive;

        void Begin()
        {
            if (motion != null) return;
            motion = setup();
            if (speedBased) duration = duration > 0f ? motion.length / duration : 0f;
        }

        internal void Step()
        {
            if (!alive) return;
            if (hasTarget && target == null)
            {
                alive = false;
                return;
            }
            float dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (delay > 0f)
            {
                delay -= dt;
                if (delay > 0f) return;
                dt = -delay;
                delay = 0f;
            }
            Begin();
            elapsed += dt;
            while (elapsed >= duration)
            {
                if (loops >= 0 && completedLoops >= loops - 1)
                {
                    Apply(1f, completedLoops);
                    Finish();
                    return;
                }
                if (duration <= 0f) break;
                elapsed -= duration;
                completedLoops++;
            }
            Apply(duration > 0f ? elapsed / duration : 1f, completedLoops);
        }

        void Apply(float t, int loop)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
            motion.apply(Curve(ease, t));
            lookAt?.Invoke();
        }

        void Finish()
        {
            alive = false;
            onComplete?.Invoke();
        }

        const float Overshoot = 1.70158f;

        /// <summary>The ease curves (no ease set: out-quad, the library's default).</summary>
        internal static float Curve(Ease? ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InBack: return t * t * ((Overshoot + 1) * t - Overshoot);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((Overshoot + 1) * t + Overshoot) + 1f;
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default: return -t * (t - 2f);
            }
        }
    }

    public class Tweener : Tween
    {
        internal CurvePath path;
        internal float pathFraction;
    }

    /// <summary>Steps every live tween once a frame; an exception in a callback is logged and the frame goes on.</summary>
    internal static class TweenRunner
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenRunner()
        {
            EngineLoop.Updated += Update;
            EngineLoop.Cleared += tweens.Clear;
        }

        internal static void Add(Tween t) => tweens.Add(t);

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                try
                {
                    t.Step();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => !t.Alive);
        }
    }

    public static class DOTween
    {
        /// <summary>Tweens a value through its getter and setter.</summary>
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            var t = new Tweener();
            t.Init(null, duration, () => Motion.Line(getter(), endValue, setter));
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>The duration becomes a speed (units per second).</summary>
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
        {
            t.speedBased = isSpeedBased;
            return t;
        }

        /// <summary>loops: number of runs, -1 for endless.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>isIndependentUpdate: runs on unscaled time (ignores Time.timeScale).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
