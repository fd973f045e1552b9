// Stand-in for the pointer part of Unity's input module (with ExecuteEvents): delivers a tap or a drag to an object's handlers,
// for the console player and the tests; nothing is raycast, the caller names the object.
using System;

namespace UnityEngine.EventSystems
{
    public static class PointerInput
    {
        // A press and release on `target`: OnPointerClick on the handlers of the target, or of its nearest parent that has one.
        // Returns false when the target is missing or inactive, or no handler takes the click.
        public static bool Tap(GameObject target)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }
            GameObject handler = FindHandler<IPointerClickHandler>(target);
            if (handler == null)
            {
                return false;
            }
            PointerEventData data = new PointerEventData();
            data.position = target.transform.position;
            Send<IPointerClickHandler>(handler, h => h.OnPointerClick(data));
            return true;
        }

        // A press on `from`, a move to `to` and a release there. The dragged object is `from` or its nearest parent with an
        // IDragHandler; it gets OnInitializePotentialDrag, OnBeginDrag and OnDrag (position = to, delta = to - from);
        // then `to` or its nearest parent with an IDropHandler gets OnDrop; then the dragged object gets OnEndDrag.
        // Positions are the objects' world positions. `hold` runs while the pointer is held at `to`, before the release.
        // Returns false when an object is missing or inactive, or nothing takes the drag.
        public static bool Drag(GameObject from, GameObject to, Action hold)
        {
            if (from == null || to == null || !from.activeInHierarchy || !to.activeInHierarchy)
            {
                return false;
            }
            GameObject dragged = FindHandler<IDragHandler>(from);
            if (dragged == null)
            {
                return false;
            }
            Vector2 start = from.transform.position;
            Vector2 end = to.transform.position;
            PointerEventData data = new PointerEventData();
            data.position = start;
            Send<IInitializePotentialDragHandler>(dragged, h => h.OnInitializePotentialDrag(data));
            Send<IBeginDragHandler>(dragged, h => h.OnBeginDrag(data));
            data.position = end;
            data.delta = end - start;
            Send<IDragHandler>(dragged, h => h.OnDrag(data));
            hold();
            GameObject drop = FindHandler<IDropHandler>(to);
            if (drop != null)
            {
                Send<IDropHandler>(drop, h => h.OnDrop(data));
            }
            Send<IEndDragHandler>(dragged, h => h.OnEndDrag(data));
            return true;
        }

        private static GameObject FindHandler<T>(GameObject start) where T : class, IEventSystemHandler
        {
            for (Transform t = start.transform; t != null; t = t.parent)
            {
                foreach (Component c in t.gameObject.GetComponents<Component>())
                {
                    if (c is T && Receives(c))
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }

        private static void Send<T>(GameObject target, Action<T> call) where T : class, IEventSystemHandler
        {
            foreach (Component c in target.GetComponents<Component>())
            {
                if (c is T handler && Receives(c))
                {
                    call(handler);
                }
            }
        }

        private static bool Receives(Component c)
        {
            if (c == null)
            {
                return false;
            }
            Behaviour b = c as Behaviour;
            return b == null || (b.enabled && b.gameObject.activeInHierarchy);
        }
    }
}
