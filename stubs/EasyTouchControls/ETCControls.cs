// Stand-in for Easy Touch Controls: the touch pad, the joystick and ETCInput; taps arrive, and a held control's two axes.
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

    /// <summary>
    /// The names ETCInput.GetAxis answers this control's two axes under, as the inspector sets them.
    /// </summary>
    public string axisXName;
    public string axisYName;

    /// <summary>
    /// Where the finger holds the control, each axis from -1 to 1; zero when released.
    /// </summary>
    internal Vector2 axisValue;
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
    /// The axis of that name on the first active control that carries it, or 0.
    /// </summary>
    public static float GetAxis(string axisName)
    {
        foreach (GameObject root in EngineLoop.Roots())
        {
            foreach (ETCBase control in root.GetComponentsInChildren<ETCBase>())
            {
                if (control.axisXName == axisName)
                {
                    return control.axisValue.x;
                }
                if (control.axisYName == axisName)
                {
                    return control.axisValue.y;
                }
            }
        }
        return 0f;
    }
}
