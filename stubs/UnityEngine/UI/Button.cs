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

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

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
                    MethodCall.Send(gameObject, entry);
                }
            }
            onClick.Invoke();
        }
    }
}
