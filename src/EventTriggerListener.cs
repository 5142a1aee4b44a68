/*
 * Bridges Unity UI input to plain callbacks in two ways. As a component, the class receives
 * pointer click, enter, down, up and exit events from the EventSystem. It forwards each event to
 * the matching delegate field, together with its own GameObject and the integer pos. Its static
 * helpers instead register closures on a Button's onClick, a Toggle's onValueChanged, or an
 * EventTrigger entry, binding up to three fixed arguments at registration time. Each helper call
 * adds a new listener and none removes one, so registering twice makes the callback run twice.
 */
using System;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EventTriggerListener : MonoBehaviour,IPointerClickHandler,IPointerEnterHandler,IPointerDownHandler,IPointerUpHandler,IPointerExitHandler
{
    public delegate void DelegateClick(GameObject go,int pos);
    public delegate void DelegateOnPointerEnter(GameObject go,int pos);
    public delegate void DelegateOnPointDown(GameObject go,int pos);
    public delegate void DelegateOnPointerExit(GameObject go,int pos);
    public delegate void DelegateOnPointerUp(GameObject go,int pos);
    /// <summary>
    /// A caller-chosen integer passed unchanged to every pointer callback, so one handler can tell
    /// several objects apart; it is 0 unless set.
    /// </summary>
    public int pos;
    /// <summary>
    /// These are public delegate fields, so assigning with = replaces any earlier handler and +=
    /// chains them. A null field makes the matching pointer event do nothing.
    /// </summary>
    public DelegateClick onClick;
    public DelegateOnPointerEnter onEnter;
    public DelegateOnPointDown onPointDown;
    public DelegateOnPointerExit onExit;
    public DelegateOnPointerUp onUp;
    /// <summary>
    /// Returns the listener already on go or adds one, so repeated calls share one component and
    /// its delegates.
    /// </summary>
    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener=go.GetComponent<EventTriggerListener>();
        if(listener==null)
        {
            listener=go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(gameObject,pos);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null)
        {
            onEnter(gameObject,pos);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onPointDown != null)
        {
            onPointDown(gameObject,pos);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null)
        {
            onExit(gameObject,pos);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null)
        {
            onUp(gameObject,pos);
        }
    }

    /// <summary>
    /// Uses the same get-or-add pattern as Get, so every AddEventListener overload appends to one
    /// shared EventTrigger per object.
    /// </summary>
    static EventTrigger GetEventTrigger(GameObject go)
    {
        EventTrigger et = go.GetComponent<EventTrigger>();
        if (et == null)
        {
            et = go.AddComponent<EventTrigger>();
        }
        return et;
    }

    public static void OnToggleValueChangedListener(Toggle toggle, Action<bool> listener, bool isNeedClickAudio = true)
    {
        if (toggle == null) return;

        // The closure runs on every value change and forwards the new on/off state. A null toggle
        // returns before anything is registered.
        toggle.onValueChanged.AddListener(delegate (bool value) {
            if(isNeedClickAudio)
            {
                
            }
            listener(value);
        });
    }

    public static void OnClickAddListener(Button button, Action listener, bool isNeedClickAudio = true)
    {
        if (button == null) return;
       
        // The click sound plays before listener runs, and only when isNeedClickAudio is true.
        button.onClick.AddListener(delegate () {
            if(isNeedClickAudio)
            {
                AudioManager.instance.PlayEffect(SoundType.Sound_Button);
            }
            listener();
        });
    }


    /// <summary>
    /// p1 is captured when this method is called, so every later click passes that same value (for
    /// a reference type, the same reference). These overloads play no click sound.
    /// </summary>
    public static void OnClickAddListener<T>(Button button, Action<T> listener, T p1)
    {
        if (button == null) return;

        button.onClick.AddListener(delegate () {
            listener(p1);
        });
    }

    public static void OnClickAddListener<T, U>(Button button, Action<T, U> listener, T p1, U p2)
    {
        if (button == null) return;

        button.onClick.AddListener(delegate () {
            listener(p1, p2);
        });
    }

    public static void OnClickAddListener<T, U, K>(Button button, Action<T, U, K> listener, T p1, U p2, K p3)
    {
        if (button == null) return;

        button.onClick.AddListener(delegate () {
            listener(p1, p2, p3);
        });
    }

    public static void AddEventListener(EventTriggerType type, GameObject go, Action listener)
    {
        EventTrigger et = GetEventTrigger(go);
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        // The BaseEventData argument is ignored. The entry fires only for the given type, e.g.
        // EventTriggerType.PointerDown, and then calls listener.
        entry.callback.AddListener(delegate (BaseEventData BaseEventData) {
            listener();
        });
        // A new entry is added on each call even if one for the same type exists, so each call
        // adds another callback.
        et.triggers.Add(entry);
    }

    public static void AddEventListener<T>(EventTriggerType type, GameObject go, Action<T> listener, T p1)
    {
        EventTrigger et = GetEventTrigger(go);
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        entry.callback.AddListener(delegate (BaseEventData BaseEventData) {
            listener(p1);
        });
        et.triggers.Add(entry);
    }


    public static void AddEventListener<T, U>(EventTriggerType type, GameObject go, Action<T, U> listener, T p1, U p2)
    {
        EventTrigger et = GetEventTrigger(go);
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        entry.callback.AddListener(delegate (BaseEventData BaseEventData) {
            listener(p1, p2);
        });
        et.triggers.Add(entry);
    }

    public static void AddEventListener<T, U, K>(EventTriggerType type, GameObject go, Action<T, U, K> listener, T p1, U p2, K p3)
    {
        EventTrigger et = GetEventTrigger(go);
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        entry.callback.AddListener(delegate (BaseEventData BaseEventData) {
            listener(p1, p2, p3);
        });
        et.triggers.Add(entry);
    }
}
