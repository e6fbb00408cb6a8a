// Stand-ins for UnityEngine.UI's Selectable, Button and Toggle. A press (the host's click) runs
// Press(), which does what a tap on an interactable control does.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;

        /// <summary>Whether a tap reaches the control: active, enabled and interactable.</summary>
        public bool IsInteractable()
        {
            return interactable && isActiveAndEnabled;
        }

        /// <summary>Stand-in only: what a tap on the control does.</summary>
        public virtual void Press()
        {
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [NonSerialized]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        public override void Press()
        {
            if (IsInteractable())
            {
                m_OnClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [NonSerialized]
        private ToggleEvent m_OnValueChanged = new ToggleEvent();

        [SerializeField]
        private bool m_IsOn;

        public ToggleGroup group;

        public ToggleEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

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
                if (value && group != null)
                {
                    group.TurnOffOthers(this);
                }
                m_OnValueChanged.Invoke(value);
            }
        }

        public override void Press()
        {
            if (IsInteractable())
            {
                isOn = group == null || !m_IsOn ? !m_IsOn : true;
            }
        }
    }

    /// <summary>Toggles of one group: turning one on turns the others off.</summary>
    public class ToggleGroup : Behaviour
    {
        internal void TurnOffOthers(Toggle on)
        {
            foreach (Toggle t in transform.GetComponentsInChildren<Toggle>(true))
            {
                if (t != on && t.group == this)
                {
                    t.isOn = false;
                }
            }
        }
    }
}
