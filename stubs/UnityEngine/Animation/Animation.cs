// Stand-in for UnityEngine's legacy Animation component: its clips come from the layout line `clips = ...` (format in
// ClipList.cs); nothing is drawn, but a playing clip runs on the frame loop for its length and calls its events on the
// MonoBehaviours of this object (or of its nearest parent that has the method).
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        private string m_Clips;
        // Built from m_Clips when first needed; a copy made by Instantiate builds its own.
        private ClipList m_States;

        public string clips
        {
            get { return m_Clips; }
            set
            {
                m_Clips = value;
                m_States = null;
            }
        }

        // Plays the first clip whenever the component becomes enabled on an active object. Off unless the layout says
        // `playAutomatically = true` (Unity's editor default is on; layouts turn it on where the game relies on it).
        public bool playAutomatically { get; set; }

        public AnimationState this[string name]
        {
            get { return States().Find(name); }
        }

        // Plays the first clip (from where it is, if it is already playing) and stops the others; false without clips.
        public bool Play()
        {
            ClipList list = States();
            if (list.states.Count == 0)
            {
                return false;
            }
            AnimationState first = list.states[0];
            foreach (AnimationState state in list.states)
            {
                if (state != first)
                {
                    state.Stop();
                }
            }
            first.enabled = true;
            return true;
        }

        // Poses the object at the current clip times; nothing is drawn, so there is nothing to pose.
        public void Sample()
        {
        }

        public void Stop()
        {
            foreach (AnimationState state in States().states)
            {
                state.Stop();
            }
        }

        private ClipList States()
        {
            if (m_States == null)
            {
                m_States = new ClipList(m_Clips);
            }
            return m_States;
        }

        private void OnEnable()
        {
            if (playAutomatically)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            Stop();
        }

        private void Update()
        {
            foreach (AnimationState state in States().states.ToArray())
            {
                if (state.enabled)
                {
                    state.Advance(Time.deltaTime, gameObject);
                }
            }
        }
    }
}
