// Stand-in for the clip data of Unity's animation assets, read from a layout string instead:
//   name:length[:Method@time ...], name:length ...   e.g. `open:1.5:OnOpened@1.0:Say(hi)@0.2, idle:2`
// Each clip has a name, a length in seconds, and animation events: a method name, an optional single argument in
// parentheses (string, int, float or bool, as the method takes it), and the clip time at which it is called.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    internal sealed class ClipEvent
    {
        public float time;
        // `Method` or `Method(argument)`, as MethodCall.Send takes it.
        public string call;
    }

    internal sealed class ClipList
    {
        public readonly List<AnimationState> states = new List<AnimationState>();

        public ClipList(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }
            foreach (string clip in text.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                string[] parts = clip.Split(':', StringSplitOptions.TrimEntries);
                float length = parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 0f;
                List<ClipEvent> events = new List<ClipEvent>();
                for (int i = 2; i < parts.Length; i++)
                {
                    int at = parts[i].LastIndexOf('@');
                    ClipEvent e = new ClipEvent();
                    e.time = at < 0 ? 0f : float.Parse(parts[i].Substring(at + 1), CultureInfo.InvariantCulture);
                    e.call = at < 0 ? parts[i] : parts[i].Substring(0, at).Trim();
                    events.Add(e);
                }
                events.Sort((a, b) => a.time.CompareTo(b.time));
                states.Add(new AnimationState(parts[0], length, events));
            }
        }

        public AnimationState Find(string name)
        {
            return states.Find(s => s.name == name);
        }
    }
}
