// Stand-in for Easy Touch Controls: the touch pad, the joystick and ETCInput; no touches arrive, only taps.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public abstract class ETCBase : MonoBehaviour
{
    /// <summary>
    /// Whether the control keeps its touch when the finger slides off it.
    /// </summary>
    internal bool isSwipeOut;
}

public class ETCJoystick : ETCBase
{
}

public class ETCTouchPad : ETCBase, IPointerDownHandler, IPointerUpHandler
{
    [Serializable]
    public class OnMoveStartHandler : UnityEvent
    {
    }

    [Serializable]
    public class OnMoveHandler : UnityEvent<Vector2>
    {
    }

    [Serializable]
    public class OnMoveEndHandler : UnityEvent
    {
    }

    public event Action<PointerEventData> OnPointerDownCallBack;
    public event Action<PointerEventData> OnPointerUpCallBack;
    public event Action<PointerEventData> OnPointerExitCallBack;

    public OnMoveStartHandler onMoveStart = new OnMoveStartHandler();
    public OnMoveHandler onMove = new OnMoveHandler();
    public OnMoveEndHandler onMoveEnd = new OnMoveEndHandler();

    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnPointerDownCallBack != null)
        {
            OnPointerDownCallBack(eventData);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (OnPointerUpCallBack != null)
        {
            OnPointerUpCallBack(eventData);
        }
    }
}

public static class ETCInput
{
    /// <summary>
    /// The control is the active object of that name.
    /// </summary>
    public static void SetControlSwipeOut(string ctrlName, bool value)
    {
        GameObject go = GameObject.Find(ctrlName);
        ETCBase control = go != null ? go.GetComponent<ETCBase>() : null;
        if (control == null)
        {
            Debug.LogWarning("ETCInput : " + ctrlName + " doesn't exist");
            return;
        }
        control.isSwipeOut = value;
    }

    /// <summary>
    /// Axes move only under a finger, and the phone's touches never reach this player.
    /// </summary>
    public static float GetAxis(string axisName)
    {
        return 0f;
    }
}
