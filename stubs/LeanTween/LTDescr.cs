// Stand-in for LeanTween's LTDescr (one running tween; the plug-in cannot run here).
using System;
using UnityEngine;

public class LTDescr
{
    private static int lastId;

    internal readonly GameObject gameObject;
    private readonly float time;
    private readonly Func<Func<float, float>> begin;
    private Func<float, float> apply;
    private float delay, passed;
    private bool started;
    private LeanTweenType ease = LeanTweenType.linear;
    private Action onStart, onComplete;
    private Action<float> onUpdate;

    /// <summary>
    /// begin reads the start values when the tween starts and gives the step that applies an
    /// eased ratio and returns the value reported to setOnUpdate.
    /// </summary>
    internal LTDescr(GameObject gameObject, float time, Func<Func<float, float>> begin)
    {
        uniqueId = ++lastId;
        this.gameObject = gameObject;
        this.time = time;
        this.begin = begin;
    }

    /// <summary>
    /// Ids here count up from one, unlike LeanTween, which packs a reuse counter and a slot index
    /// into each id.
    /// </summary>
    public int uniqueId { get; private set; }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setOnStart(Action onStart)
    {
        this.onStart = onStart;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    /// <summary>
    /// One frame of the tween; at the end it leaves LeanTween's list before onComplete runs.
    /// </summary>
    internal void Advance(float dt)
    {
        if (!started)
        {
            delay -= dt;
            if (delay > 0.0001f)
            {
                return;
            }
            started = true;
            dt = Mathf.Max(-delay, 0f);
            apply = begin();
            if (onStart != null)
            {
                onStart();
            }
        }
        passed += dt;
        float ratio = passed + 0.0001f >= time ? 1f : passed / time;
        float value = apply(Ease(ratio));
        if (onUpdate != null)
        {
            onUpdate(value);
        }
        if (ratio < 1f)
        {
            return;
        }
        LeanTween.cancel(uniqueId);
        if (onComplete != null)
        {
            onComplete();
        }
    }

    private float Ease(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeOutQuad:
                return 1f - (1f - t) * (1f - t);
            case LeanTweenType.easeInOutCubic:
                return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(2f - 2f * t, 3) / 2f;
            case LeanTweenType.easeInSine:
                return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case LeanTweenType.easeOutSine:
                return Mathf.Sin(t * Mathf.PI / 2f);
            case LeanTweenType.easeOutBack:
                return 1f + 2.70158f * (t - 1f) * (t - 1f) * (t - 1f) + 1.70158f * (t - 1f) * (t - 1f);
            // Any other ease type runs linear in this stub, unlike LeanTween, which gives each of
            // its ease types its own curve.
            default:
                return t;
        }
    }
}
