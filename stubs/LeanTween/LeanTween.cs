// Stand-in for LeanTween: moveY, moveLocalY, scale, value, cancel, and LTDescr's
// setOnComplete/setOnUpdate/setRepeat/setLoopPingPong/setEase. Tweens run on the engine stand-in's
// frame loop (EngineLoop.Updated, scaled time), read their start value when they start, and die
// with their GameObject.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutQuart }

public class LTDescr
{
    public int id;
    internal GameObject target;
    internal bool hasTarget;
    internal float time;
    internal Func<Func<float, float>> setup;
    Func<float, float> apply;
    Action onComplete;
    Action<float> onUpdate;
    LeanTweenType ease = LeanTweenType.linear;
    int loops = 1;
    bool pingPong;
    float passed;
    int completedLoops;
    internal bool alive = true;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    /// <summary>Called each frame with the tweened value.</summary>
    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    /// <summary>Runs the tween this many times from its start (OnComplete after the last).</summary>
    public LTDescr setRepeat(int repeat)
    {
        loops = repeat;
        return this;
    }

    /// <summary>Back and forth without end.</summary>
    public LTDescr setLoopPingPong()
    {
        loops = -1;
        pingPong = true;
        return this;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    internal void Step()
    {
        if (!alive) return;
        if (hasTarget && target == null)
        {
            alive = false;
            return;
        }
        if (apply == null) apply = setup();
        passed += Time.deltaTime;
        while (passed >= time)
        {
            if (loops >= 0 && completedLoops >= loops - 1)
            {
                Apply(1f);
                alive = false;
                onComplete?.Invoke();
                return;
            }
            if (time <= 0f) break;
            passed -= time;
            completedLoops++;
        }
        Apply(time > 0f ? passed / time : 1f);
    }

    void Apply(float ratio)
    {
        if (pingPong && completedLoops % 2 == 1) ratio = 1f - ratio;
        float e = ease == LeanTweenType.easeOutQuart ? 1f - (1f - ratio) * (1f - ratio) * (1f - ratio) * (1f - ratio) : ratio;
        float value = apply(e);
        onUpdate?.Invoke(value);
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static int lastId;

    static LeanTween()
    {
        EngineLoop.Updated += Update;
        EngineLoop.Cleared += tweens.Clear;
    }

    static void Update()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            try
            {
                d.Step();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        tweens.RemoveAll(d => !d.alive);
    }

    /// <summary>setup runs when the tween starts and returns what to apply at eased ratio e (giving the value for onUpdate).</summary>
    static LTDescr Add(GameObject target, float time, Func<Func<float, float>> setup)
    {
        var d = new LTDescr { id = ++lastId, target = target, hasTarget = !ReferenceEquals(target, null), time = time, setup = setup };
        tweens.Add(d);
        return d;
    }

    static Func<float, float> Line(float from, float to, Action<float> set) => e =>
    {
        float v = from + (to - from) * e;
        set(v);
        return v;
    };

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => Line(t.position.y, to, y =>
        {
            Vector3 p = t.position;
            p.y = y;
            t.position = p;
        }));
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => Line(t.localPosition.y, to, y =>
        {
            Vector3 p = t.localPosition;
            p.y = y;
            t.localPosition = p;
        }));
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () =>
        {
            Vector3 from = t.localScale;
            return e =>
            {
                t.localScale = from + (to - from) * e;
                return e;
            };
        });
    }

    /// <summary>Tweens a bare value (given to setOnUpdate); dies with gameObject.</summary>
    public static LTDescr value(GameObject gameObject, float from, float to, float time) =>
        Add(gameObject, time, () => Line(from, to, v => { }));

    public static LTDescr value(float from, float to, float time) => value(null, from, to, time);

    /// <summary>Stops the tweens on this GameObject (not its children), without their OnComplete.</summary>
    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr d in tweens)
            if (d.hasTarget && d.target == gameObject) d.alive = false;
    }

    public static void cancel(int uniqueId)
    {
        foreach (LTDescr d in tweens)
            if (d.id == uniqueId) d.alive = false;
    }
}
