// Stand-in for UnityEngine.UI's Button: a click on an active, enabled, interactable button raises onClick.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        // The calls a prefab wires into On Click in the editor, from the layout line `onClickCalls = Method, Method(arg)`:
        // each names a method that the click calls (before the listeners added by code) on the MonoBehaviours of the
        // button's object or of its nearest parent that has the method.
        public string onClickCalls { get; set; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            if (!string.IsNullOrEmpty(onClickCalls))
            {
                foreach (string entry in onClickCalls.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                {
                    int open = entry.IndexOf('(');
                    if (open < 0)
                    {
                        MethodCall.Send(gameObject, entry, null);
                    }
                    else
                    {
                        MethodCall.Send(gameObject, entry.Substring(0, open).Trim(), entry.Substring(open + 1).TrimEnd(')'));
                    }
                }
            }
            m_OnClick.Invoke();
        }
    }
}
