// Stand-in for NGUI's tweens: UITweener, TweenScale.Begin and EventDelegate, run over frames.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    internal void Execute()
    {
        if (callback != null)
        {
            callback();
        }
    }
}

/// <summary>
/// Runs from factor 0 to 1 over its duration while its object is active and it is enabled, then
/// disables itself and calls onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear = 0,
        EaseInOut = 3
    }

    /// <summary>
    /// On by default, as in NGUI: the tween runs on unscaled time.
    /// </summary>
    public bool ignoreTimeScale = true;
    public Method method = Method.Linear;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float duration;
    float factor;
    int run;

    /// <summary>
    /// Starts over from factor 0 and forgets the finish callbacks, as NGUI's Begin does.
    /// </summary>
    protected void Restart(float newDuration)
    {
        duration = newDuration;
        factor = 0f;
        onFinished.Clear();
        enabled = true;
        int current = ++run;
        EngineLoop.AddTicker(() => Tick(current));
    }

    protected abstract void OnUpdate(float eased);

    bool Tick(int current)
    {
        if (current != run || this == null)
        {
            return false;
        }
        if (!isActiveAndEnabled)
        {
            return true;
        }
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        factor = duration > 0f ? Mathf.Clamp01(factor + delta / duration) : 1f;
        float twoPi = Mathf.PI * 2f;
        OnUpdate(method == Method.EaseInOut ? factor - (float)System.Math.Sin(factor * twoPi) / twoPi : factor);
        if (factor < 1f)
        {
            return true;
        }
        enabled = false;
        foreach (EventDelegate finished in onFinished.ToArray())
        {
            finished.Execute();
        }
        return false;
    }
}

public class TweenScale : UITweener
{
    Vector3 from;
    Vector3 to;

    /// <summary>
    /// Tweens go's local scale from where it is to scale, reusing its TweenScale if it has one.
    /// </summary>
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = go.GetComponent<TweenScale>();
        if (comp == null)
        {
            comp = go.AddComponent<TweenScale>();
        }
        comp.from = go.transform.localScale;
        comp.to = scale;
        comp.Restart(duration);
        return comp;
    }

    protected override void OnUpdate(float eased)
    {
        transform.localScale = from * (1f - eased) + to * eased;
    }
}
