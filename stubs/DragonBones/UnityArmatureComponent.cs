// Stand-in for DragonBones' UnityArmatureComponent: an armature that draws nothing but plays its animations on the game loop and raises their events.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public class UnityArmatureComponent : MonoBehaviour
    {
        // Set by the layout: `animations = name:length[:event@time ...],...`, e.g. `animations = shang:1.2:end@1.2,wait:2`.
        // Lengths and times are seconds. An animation not named here lasts 1 s and raises no frame event.
        public string animations;

        private ArmatureAnimation _animation;
        private Dictionary<string, ListenerDelegate<EventObject>> _listeners;

        public ArmatureAnimation animation
        {
            get
            {
                if (_animation == null)
                {
                    _animation = new ArmatureAnimation(this);
                }
                return _animation;
            }
        }

        public void AddDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            if (_listeners == null)
            {
                _listeners = new Dictionary<string, ListenerDelegate<EventObject>>();
            }
            ListenerDelegate<EventObject> current;
            _listeners.TryGetValue(type, out current);
            _listeners[type] = current + listener;
        }

        public void RemoveDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            ListenerDelegate<EventObject> current;
            if (_listeners != null && _listeners.TryGetValue(type, out current))
            {
                _listeners[type] = current - listener;
            }
        }

        public void AddEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            AddDBEventListener(type, listener);
        }

        public void RemoveEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            RemoveDBEventListener(type, listener);
        }

        internal void DispatchDBEvent(string type, string name)
        {
            ListenerDelegate<EventObject> listener;
            if (_listeners != null && _listeners.TryGetValue(type, out listener) && listener != null)
            {
                // The event carries only type and name here; DragonBones also fills in the
                // armature and animation state.
                listener(type, new EventObject { type = type, name = name });
            }
        }

        private void OnDestroy()
        {
            if (_animation != null)
            {
                _animation.Stop();
            }
        }
    }
}
