// Stand-in for UFPS's global event registry: callbacks registered by name, called by Send.
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void vp_GlobalCallback<T>(T arg1);

public delegate R vp_GlobalCallbackReturn<R>();

/// <summary>
/// Every callback under its event name; a Send calls those of its own delegate type, in the order
/// they were registered. Dropped when the engine resets.
/// </summary>
internal static class vp_GlobalEventRegistry
{
    static readonly Dictionary<string, List<Delegate>> callbacks = new Dictionary<string, List<Delegate>>();

    static vp_GlobalEventRegistry()
    {
        EngineLoop.OnReset += callbacks.Clear;
    }

    internal static void Register(string name, Delegate callback)
    {
        if (string.IsNullOrEmpty(name) || callback == null)
        {
            throw new ArgumentException("vp_GlobalEvent: Register needs a name and a callback.");
        }
        List<Delegate> list;
        if (!callbacks.TryGetValue(name, out list))
        {
            list = new List<Delegate>();
            callbacks.Add(name, list);
        }
        list.Add(callback);
    }

    internal static void Unregister(string name, Delegate callback)
    {
        List<Delegate> list;
        if (name != null && callbacks.TryGetValue(name, out list))
        {
            list.Remove(callback);
        }
    }

    /// <summary>
    /// A copy, so a callback may register or unregister while the event is sent.
    /// </summary>
    internal static List<T> Callbacks<T>(string name) where T : class
    {
        List<T> result = new List<T>();
        List<Delegate> list;
        if (name != null && callbacks.TryGetValue(name, out list))
        {
            foreach (Delegate callback in list)
            {
                T typed = callback as T;
                if (typed != null)
                {
                    result.Add(typed);
                }
            }
        }
        return result;
    }
}

public static class vp_GlobalEvent
{
    public static void Send(string name)
    {
        foreach (Action callback in vp_GlobalEventRegistry.Callbacks<Action>(name))
        {
            callback();
        }
    }
}

public static class vp_GlobalEvent<T>
{
    public static void Register(string name, vp_GlobalCallback<T> callback)
    {
        vp_GlobalEventRegistry.Register(name, callback);
    }

    public static void Unregister(string name, vp_GlobalCallback<T> callback)
    {
        vp_GlobalEventRegistry.Unregister(name, callback);
    }

    public static void Send(string name, T arg1)
    {
        foreach (vp_GlobalCallback<T> callback in vp_GlobalEventRegistry.Callbacks<vp_GlobalCallback<T>>(name))
        {
            callback(arg1);
        }
    }
}

public static class vp_GlobalEventReturn<R>
{
    public static void Register(string name, vp_GlobalCallbackReturn<R> callback)
    {
        vp_GlobalEventRegistry.Register(name, callback);
    }

    public static void Unregister(string name, vp_GlobalCallbackReturn<R> callback)
    {
        vp_GlobalEventRegistry.Unregister(name, callback);
    }

    /// <summary>
    /// The last callback's answer, as in UFPS; default(R) when nothing is registered.
    /// </summary>
    public static R Send(string name)
    {
        R result = default(R);
        foreach (vp_GlobalCallbackReturn<R> callback in vp_GlobalEventRegistry.Callbacks<vp_GlobalCallbackReturn<R>>(name))
        {
            result = callback();
        }
        return result;
    }
}
