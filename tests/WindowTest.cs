using UnityEngine;

/// <summary>
/// Lobby windows as a player meets them: opened through UIMainController, read by name.
/// </summary>
public abstract class WindowTest : GameTest
{
    protected static UIType Top
    {
        get { return UIMainController.GetInstance().GetCurrentUIType(); }
    }

    protected static void Open(UIType type)
    {
        UIMainController.GetInstance().Push(type);
        Wait(0.1f);
    }
}
