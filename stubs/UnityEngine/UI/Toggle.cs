// Stand-in for UnityEngine.UI's Toggle: isOn raises onValueChanged when it changes; a click flips it; in a ToggleGroup
// turning one on turns the others off, and the last one on stays on (the game never sets allowSwitchOff).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        private bool m_IsOn;
        private ToggleGroup m_Group;

        // The group set by code, else the ToggleGroup on the nearest parent (a layout puts a group's toggles under it).
        public ToggleGroup group
        {
            get
            {
                if (m_Group != null)
                {
                    return m_Group;
                }
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    ToggleGroup found = t.GetComponent<ToggleGroup>();
                    if (found != null)
                    {
                        return found;
                    }
                }
                return null;
            }
            set { m_Group = value; }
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
                ToggleGroup g = group;
                if (!value && g != null && !g.AnyOtherOn(this))
                {
                    return;
                }
                m_IsOn = value;
                if (value && g != null)
                {
                    g.TurnOthersOff(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            isOn = !isOn;
        }
    }
}
