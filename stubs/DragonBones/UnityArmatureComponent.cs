// Stand-in for DragonBones' UnityArmatureComponent: an armature that draws nothing but plays its animations on the game loop and raises their events.
using System.Collections.Generic;
using System.Globalization;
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
                listener(type, new EventObject { type = type, name = name });
            }
        }

        // Finds an animation's length and frame events in the `animations` text.
        internal void FindClip(string animationName, out float length, out List<KeyValuePair<string, float>> frameEvents)
        {
            length = 1f;
            frameEvents = new List<KeyValuePair<string, float>>();
            if (string.IsNullOrEmpty(animations))
            {
                return;
            }
            foreach (string entry in animations.Split(','))
            {
                string[] parts = entry.Trim().Split(':');
                if (parts[0].Trim() != animationName)
                {
                    continue;
                }
                length = float.Parse(parts[1], CultureInfo.InvariantCulture);
                for (int i = 2; i < parts.Length; i++)
                {
                    string[] frameEvent = parts[i].Split('@');
                    frameEvents.Add(new KeyValuePair<string, float>(frameEvent[0].Trim(), float.Parse(frameEvent[1], CultureInfo.InvariantCulture)));
                }
                return;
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
