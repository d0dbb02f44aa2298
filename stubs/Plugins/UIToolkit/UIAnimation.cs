// Stand-in for prime31 UIToolkit (outside code no registry serves): keeps the UI's state, draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One property animation of a UI element. It advances over unscaled time while a UIToolkit is updating;
/// with no live toolkit (or a duration of 0) it ends at once. The last step always applies the end value
/// exactly, then onComplete fires.
/// </summary>
public class UIAnimation
{
    static readonly List<UIAnimation> running = new List<UIAnimation>();

    readonly Func<float, float> ease;
    readonly Action<float> apply;
    float elapsed;

    public UIObject target { get; private set; }
    public float duration { get; private set; }
    public bool isRunning { get; private set; }
    public Action onComplete;

    internal UIAnimation(UIObject target, float duration, Func<float, float> ease, Action<float> apply)
    {
        this.target = target;
        this.duration = duration;
        this.ease = ease ?? Easing.Linear.easeIn;
        this.apply = apply;
    }

    internal void start()
    {
        isRunning = true;
        if (duration <= 0f || !UIToolkit.anyUpdating)
        {
            finish();
            return;
        }
        apply(ease(0f));
        running.Add(this);
    }

    /// <summary>Stops where it is; onComplete does not fire.</summary>
    public void stop()
    {
        isRunning = false;
        running.Remove(this);
    }

    /// <summary>Jumps to the end value and fires onComplete.</summary>
    public void finish()
    {
        if (!isRunning) return;
        stop();
        apply(1f);
        onComplete?.Invoke();
    }

    internal static void StepAll(float deltaTime)
    {
        foreach (UIAnimation a in running.ToArray())
        {
            if (!a.isRunning) continue;
            a.elapsed += deltaTime;
            if (a.elapsed >= a.duration) a.finish();
            else a.apply(a.ease(a.elapsed / a.duration));
        }
    }
}

/// <summary>Easing curves for UI animations: each curve maps 0..1 to 0..1.</summary>
public static class Easing
{
    public static class Linear
    {
        public static float easeIn(float t) { return t; }
    }

    public static class Sinusoidal
    {
        public static float easeOut(float t) { return Mathf.Sin(t * Mathf.PI * 0.5f); }
    }

    public static class Circular
    {
        public static float easeIn(float t) { return 1f - Mathf.Sqrt(Mathf.Max(0f, 1f - t * t)); }
    }

    public static class Elastic
    {
        public static float easeIn(float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            return -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * (2f * Mathf.PI) / 0.3f);
        }
    }
}
