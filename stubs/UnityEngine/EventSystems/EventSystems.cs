// Stand-in for UnityEngine.EventSystems: pointer events and EventTrigger, delivered by the host's taps.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class BaseEventData
    {
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData : BaseEventData
    {
        public RaycastResult pointerCurrentRaycast;
    }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public enum EventTriggerType
    {
        PointerEnter = 0,
        PointerExit = 1,
        PointerDown = 2,
        PointerUp = 3,
        PointerClick = 4
    }

    /// <summary>
    /// Runs its entries for the pointer events it receives.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        /// <summary>
        /// Entries of type PointerExit never fire here, because this class does not implement
        /// IPointerExitHandler, while Unity's EventTrigger handles pointer exit and also drag,
        /// drop, scroll, select and submit events.
        /// </summary>
        public List<Entry> triggers = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry entry in triggers.ToArray())
            {
                if (entry.eventID == id && entry.callback != null)
                {
                    entry.callback.Invoke(eventData);
                }
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerClick, eventData);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerDown, eventData);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerUp, eventData);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerEnter, eventData);
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// What the event system does for a tap: pointer down, up and click, each to the nearest object
    /// up the tree that handles it.
    /// </summary>
    internal static class PointerInput
    {
        internal static void Tap(GameObject target)
        {
            PointerEventData data = new PointerEventData { pointerCurrentRaycast = new RaycastResult { gameObject = target } };
            Deliver<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            Deliver<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            Deliver<IPointerClickHandler>(target, h => h.OnPointerClick(data));
        }

        static void Deliver<T>(GameObject target, Action<T> handle) where T : class
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                // Handlers come straight from GetComponents with no check that they are enabled,
                // while Unity's ExecuteEvents skips components that are not active and enabled.
                T[] handlers = t.GetComponents<T>();
                foreach (T handler in handlers)
                {
                    try
                    {
                        handle(handler);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                if (handlers.Length > 0)
                {
                    return;
                }
            }
        }
    }
}
