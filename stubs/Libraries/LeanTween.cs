// Stand-in for the LeanTween tweening library (LeanTween, LTDescr): tweens that run on the engine's
// frame loop. Each UnityEngine.EngineLoop.FrameStarted advances them by Time.deltaTime (scaled time)
// and writes the eased value to the target's Transform or CanvasGroup; a tween whose target is
// destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    private static readonly List<LTDescr> Running = new List<LTDescr>();
    private static int _lastUniqueId;

    static LeanTween()
    {
        EngineLoop.FrameStarted += Update;
    }

    /// <summary>Tweens the object's localScale to the given value.</summary>
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform transform = gameObject.transform;
        return Start(new LTDescr(transform, time,
            () => { Vector3 s = transform.localScale; return new[] { s.x, s.y, s.z }; },
            new[] { to.x, to.y, to.z },
            v => transform.localScale = new Vector3(v[0], v[1], v[2])));
    }

    /// <summary>Tweens the object's world position x.</summary>
    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        Transform transform = gameObject.transform;
        return Start(new LTDescr(transform, time,
            () => new[] { transform.position.x },
            new[] { to },
            v => { Vector3 p = transform.position; transform.position = new Vector3(v[0], p.y, p.z); }));
    }

    /// <summary>Tweens the object's world position y.</summary>
    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        Transform transform = gameObject.transform;
        return Start(new LTDescr(transform, time,
            () => new[] { transform.position.y },
            new[] { to },
            v => { Vector3 p = transform.position; transform.position = new Vector3(p.x, v[0], p.z); }));
    }

    /// <summary>Tweens the group's alpha.</summary>
    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        return Start(new LTDescr(canvasGroup, time,
            () => new[] { canvasGroup.alpha },
            new[] { to },
            v => canvasGroup.alpha = v[0]));
    }

    /// <summary>Stops the tween with this uniqueId where it is; an unknown or finished id does nothing.</summary>
    public static void cancel(int uniqueId)
    {
        lock (Running) Running.RemoveAll(t => t.uniqueId == uniqueId);
    }

    /// <summary>Sine ease in and out from start to end at progress val (0..1).</summary>
    public static float easeInOutSine(float start, float end, float val)
    {
        return (float)(-(end - start) * 0.5 * (Math.Cos(Math.PI * val) - 1.0) + start);
    }

    internal static float easeOutExpo(float start, float end, float val)
    {
        return (float)((end - start) * (1.0 - Math.Pow(2.0, -10.0 * val)) + start);
    }

    internal static float easeOutElastic(float start, float end, float val)
    {
        if (val <= 0f) return start;
        if (val >= 1f) return end;
        const double period = 0.3;
        double amplitude = end - start;
        return (float)(amplitude * Math.Pow(2.0, -10.0 * val) * Math.Sin((val - period / 4.0) * (2.0 * Math.PI) / period) + end);
    }

    private static LTDescr Start(LTDescr tween)
    {
        lock (Running)
        {
            tween.uniqueId = ++_lastUniqueId;
            Running.Add(tween);
        }
        return tween;
    }

    private static void Update()
    {
        LTDescr[] tweens;
        lock (Running) tweens = Running.ToArray();
        float deltaTime = Time.deltaTime;
        foreach (var tween in tweens)
        {
            bool finished;
            try
            {
                finished = tween.Step(deltaTime);
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                finished = true;
            }
            if (finished)
            {
                lock (Running) Running.Remove(tween);
            }
        }
    }
}

/// <summary>One running tween: returned by the LeanTween calls, eased by the set* calls.</summary>
public class LTDescr
{
    private readonly UnityEngine.Object _target;
    private readonly float _time;
    private readonly Func<float[]> _readFrom;
    private readonly float[] _to;
    private readonly Action<float[]> _apply;
    private Func<float, float, float, float> _ease = (start, end, t) => start + (end - start) * t;
    private float[] _from;
    private float _passed;

    internal LTDescr(UnityEngine.Object target, float time, Func<float[]> readFrom, float[] to, Action<float[]> apply)
    {
        _target = target;
        _time = time;
        _readFrom = readFrom;
        _to = to;
        _apply = apply;
    }

    /// <summary>Identifies the tween for LeanTween.cancel.</summary>
    public int uniqueId { get; internal set; }

    public LTDescr setEaseInOutSine() { _ease = LeanTween.easeInOutSine; return this; }

    public LTDescr setEaseOutExpo() { _ease = LeanTween.easeOutExpo; return this; }

    public LTDescr setEaseOutElastic() { _ease = LeanTween.easeOutElastic; return this; }

    /// <summary>Advances the tween; true once it has reached its end (or lost its target).</summary>
    internal bool Step(float deltaTime)
    {
        if (_target == null) return true;
        // The start value is read on the tween's first frame, as LeanTween does.
        if (_from == null) _from = _readFrom();
        _passed += deltaTime;
        float ratio = _time > 0f ? Math.Min(1f, _passed / _time) : 1f;
        var values = new float[_to.Length];
        for (int i = 0; i < values.Length; i++)
        {
            values[i] = ratio >= 1f ? _to[i] : _ease(_from[i], _to[i], ratio);
        }
        _apply(values);
        return ratio >= 1f;
    }
}
