// Stand-in for UnityEngine's AnimationState: one clip of an Animation (or a state of an Animator); while enabled its time
// advances on the frame loop, its events are called as the time passes them, and at its length it stops and rewinds.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Unity's AnimationState also has speed, weight and wrapMode; this stub has none of them.
    /// </summary>
    public class AnimationState
    {
        internal readonly List<ClipEvent> events;

        internal AnimationState(string name, float length, List<ClipEvent> events)
        {
            this.name = name;
            this.length = length;
            this.events = events;
        }

        public string name { get; private set; }

        public float length { get; private set; }

        // True while the clip plays.
        public bool enabled { get; set; }

        public float time { get; set; }

        internal void Stop()
        {
            enabled = false;
            time = 0f;
        }

        // Moves the clip on by `delta` seconds, calling the events it passes on `owner` (see MethodCall); an event at the
        // clip's length is called when the clip ends. An event that stops or moves the clip ends this step.
        internal void Advance(float delta, GameObject owner)
        {
            float from = time;
            float to = from + delta;
            bool ends = to >= length;
            time = to;
            foreach (ClipEvent e in events)
            {
                if (e.time >= from && (e.time < to || (ends && e.time <= length)))
                {
                    MethodCall.Send(owner, e.call);
                    if (!enabled || time != to)
                    {
                        return;
                    }
                }
            }
            if (ends)
            {
                Stop();
            }
        }
    }
}
