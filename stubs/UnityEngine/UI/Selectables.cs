// Stand-in for UnityEngine.UI's controls: Button, Toggle, ToggleGroup, Slider, InputField, holding their values and raising their events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        public bool IsInteractable()
        {
            // Only the flag counts in this stub; Unity also returns false when an enclosing
            // CanvasGroup disallows interaction.
            return interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// A tap on an active, interactable button raises onClick.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            // eventData is ignored here, so any pointer button clicks; Unity's Button reacts only
            // to the left button.
            if (IsActive() && IsInteractable())
            {
                onClick.Invoke();
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        readonly List<Toggle> toggles = new List<Toggle>();

        internal void Register(Toggle toggle)
        {
            if (!toggles.Contains(toggle))
            {
                toggles.Add(toggle);
            }
        }

        internal void Unregister(Toggle toggle)
        {
            toggles.Remove(toggle);
        }

        internal bool AnyTogglesOn()
        {
            return toggles.Exists(t => t.isOn);
        }

        /// <summary>
        /// Turns the group's other toggles off, each raising its own event.
        /// </summary>
        internal void NotifyToggleOn(Toggle toggle)
        {
            // This stub does not check that toggle belongs to the group; Unity throws an
            // ArgumentException then.
            foreach (Toggle other in toggles.ToArray())
            {
                if (other != toggle)
                {
                    other.isOn = false;
                }
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null)
                {
                    m_Group.Unregister(this);
                }
                m_Group = value;
                if (value != null)
                {
                    value.Register(this);
                    if (m_IsOn && IsActive())
                    {
                        value.NotifyToggleOn(this);
                    }
                }
            }
        }

        /// <summary>
        /// A change raises onValueChanged; in a group that can't switch off, the last toggle on stays
        /// on, and turning one on turns the others off.
        /// </summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                if (m_Group != null && IsActive())
                {
                    if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                    {
                        m_IsOn = true;
                        m_Group.NotifyToggleOn(this);
                    }
                }
                if (m_IsOn == value)
                {
                    onValueChanged.Invoke(m_IsOn);
                }
            }
        }

        void Awake()
        {
            if (m_Group != null)
            {
                m_Group.Register(this);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        public float minValue;
        public float maxValue = 1f;
        [SerializeField] float m_Value;
        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>
        /// Clamped to the range; a change raises onValueChanged.
        /// </summary>
        public float value
        {
            get { return m_Value; }
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (m_Value == clamped)
                {
                    return;
                }
                m_Value = clamped;
                onValueChanged.Invoke(m_Value);
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] string m_Text = string.Empty;
        public int characterLimit;
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        public bool isFocused { get; internal set; }

        /// <summary>
        /// Cut to characterLimit when one is set; a change raises onValueChanged.
        /// </summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                string newText = value ?? string.Empty;
                if (characterLimit > 0 && newText.Length > characterLimit)
                {
                    newText = newText.Substring(0, characterLimit);
                }
                if (m_Text == newText)
                {
                    return;
                }
                m_Text = newText;
                onValueChanged.Invoke(m_Text);
            }
        }
    }
}
