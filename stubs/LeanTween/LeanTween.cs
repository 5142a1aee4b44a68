// Stand-in for LeanTween: its event registry and the tweens the scripts start, run over frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tweens run on scaled time with LeanTween's default linear ease. Listeners and running tweens
/// are dropped when the engine resets.
/// </summary>
public static class LeanTween
{
    static readonly Dictionary<int, List<Action<LTEvent>>> listeners = new Dictionary<int, List<Action<LTEvent>>>();
    static readonly Dictionary<int, LTDescr> running = new Dictionary<int, LTDescr>();

    static LeanTween()
    {
        EngineLoop.OnReset += Clear;
    }

    static void Clear()
    {
        listeners.Clear();
        running.Clear();
    }

    public static void addListener(int eventId, Action<LTEvent> callback)
    {
        List<Action<LTEvent>> list;
        if (!listeners.TryGetValue(eventId, out list))
        {
            list = new List<Action<LTEvent>>();
            listeners[eventId] = list;
        }
        list.Add(callback);
    }

    public static bool removeListener(int eventId, Action<LTEvent> callback)
    {
        List<Action<LTEvent>> list;
        return listeners.TryGetValue(eventId, out list) && list.Remove(callback);
    }

    /// <summary>
    /// Calls the listeners of eventId in the order they were added, with no data; a listener
    /// removed by an earlier one is not called.
    /// </summary>
    public static void dispatchEvent(int eventId)
    {
        List<Action<LTEvent>> list;
        if (!listeners.TryGetValue(eventId, out list))
        {
            return;
        }
        foreach (Action<LTEvent> callback in list.ToArray())
        {
            if (list.Contains(callback))
            {
                callback(new LTEvent(null));
            }
        }
    }

    /// <summary>
    /// Fades every Graphic on the object and below it.
    /// </summary>
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        Graphic[] graphics = gameObject.GetComponentsInChildren<Graphic>(true);
        float[] from = new float[graphics.Length];
        for (int i = 0; i < graphics.Length; i++)
        {
            from[i] = graphics[i].color.a;
        }
        return Add(gameObject, time, r =>
        {
            for (int i = 0; i < graphics.Length; i++)
            {
                SetAlpha(graphics[i], Mathf.Lerp(from[i], to, r));
            }
        });
    }

    public static LTDescr alphaText(RectTransform rectTransform, float to, float time)
    {
        Text text = rectTransform.GetComponent<Text>();
        float from = text.color.a;
        return Add(rectTransform.gameObject, time, r => SetAlpha(text, Mathf.Lerp(from, to, r)));
    }

    public static LTDescr textColor(RectTransform rectTransform, Color to, float time)
    {
        Text text = rectTransform.GetComponent<Text>();
        Color from = text.color;
        return Add(rectTransform.gameObject, time, r => text.color = Color.Lerp(from, to, r));
    }

    /// <summary>
    /// Moves the anchored x position.
    /// </summary>
    public static LTDescr moveX(RectTransform rectTransform, float to, float time)
    {
        float from = rectTransform.anchoredPosition.x;
        return Add(rectTransform.gameObject, time, r =>
        {
            Vector3 position = rectTransform.anchoredPosition3D;
            position.x = Mathf.Lerp(from, to, r);
            rectTransform.anchoredPosition3D = position;
        });
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        LTDescr descr = Add(null, delayTime, r => { });
        descr.onComplete = callback;
        return descr;
    }

    /// <summary>
    /// Stops the tween with that id where it is; an id that has ended is ignored.
    /// </summary>
    public static void cancel(int uniqueId)
    {
        running.Remove(uniqueId);
    }

    static void SetAlpha(Graphic graphic, float value)
    {
        Color c = graphic.color;
        c.a = value;
        graphic.color = c;
    }

    static LTDescr Add(GameObject target, float time, Action<float> apply)
    {
        LTDescr descr = new LTDescr(target, time, apply);
        running[descr.id] = descr;
        EngineLoop.AddTicker(() => Tick(descr));
        return descr;
    }

    static bool Tick(LTDescr d)
    {
        bool hasTarget = !ReferenceEquals(d.target, null);
        if (!running.ContainsKey(d.id) || (hasTarget && d.target == null))
        {
            running.Remove(d.id);
            return false;
        }
        d.passed += Time.deltaTime;
        if (d.pingPong && d.time > 0f)
        {
            float legs = d.passed / d.time;
            int leg = (int)legs;
            d.apply(leg % 2 == 0 ? legs - leg : 1f - (legs - leg));
            return true;
        }
        if (d.passed < d.time)
        {
            d.apply(d.passed / d.time);
            return true;
        }
        running.Remove(d.id);
        d.apply(1f);
        if (d.destroyOnComplete && hasTarget)
        {
            GameObject.Destroy(d.target);
        }
        if (d.onComplete != null)
        {
            d.onComplete();
        }
        return false;
    }
}

/// <summary>
/// One running tween; its id is never reused.
/// </summary>
public class LTDescr
{
    static int lastId;
    internal readonly GameObject target;
    internal readonly float time;
    internal readonly Action<float> apply;
    internal Action onComplete;
    internal float passed;
    internal bool pingPong;
    internal bool destroyOnComplete;

    internal LTDescr(GameObject target, float time, Action<float> apply)
    {
        id = ++lastId;
        this.target = target;
        this.time = time;
        this.apply = apply;
    }

    public int id { get; }

    /// <summary>
    /// Runs to the end value and back, each way taking the tween's time, forever.
    /// </summary>
    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        return this;
    }

    /// <summary>
    /// Destroys the tweened object when the tween completes.
    /// </summary>
    public LTDescr setDestroyOnComplete(bool doesDestroy)
    {
        destroyOnComplete = doesDestroy;
        return this;
    }
}

public class LTEvent
{
    public object data;

    internal LTEvent(object data)
    {
        this.data = data;
    }
}
