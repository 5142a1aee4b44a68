// Stand-in for UFPS's utilities: activation, the pause, the mobile input axis callbacks, and the example namespace.
using System;
using UnityEngine;

public static class vp_Utility
{
    public static void Activate(GameObject obj, bool activate)
    {
        obj.SetActive(activate);
    }
}

public static class vp_TimeUtility
{
    static bool paused;

    static vp_TimeUtility()
    {
        EngineLoop.OnReset += () => paused = false;
    }

    /// <summary>
    /// Pausing stops game time (timeScale 0), unpausing restores it to 1; setting the state it
    /// already has changes nothing.
    /// </summary>
    public static bool Paused
    {
        get { return paused; }
        set
        {
            if (paused != value)
            {
                paused = value;
                Time.timeScale = value ? 0f : 1f;
            }
        }
    }
}

/// <summary>
/// The axis readers the mobile controls plug in; UFPS asks them for an axis by name.
/// </summary>
public static class vp_InputMobile
{
    public static Func<string, float> MoveAxisCallback;
    public static Func<string, float> LookAxisCallback;

    static vp_InputMobile()
    {
        EngineLoop.OnReset += () =>
        {
            MoveAxisCallback = null;
            LookAxisCallback = null;
        };
    }
}

namespace vp_FPSExample
{
}
