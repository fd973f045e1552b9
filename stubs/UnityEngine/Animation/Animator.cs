// Stand-in for UnityEngine's Animator: its states come from the layout line `states = ...` (same format as Animation's
// clips, ClipList.cs); SetTrigger(name) or Play(name, ...) starts the state of that name if the layout lists it (else
// nothing happens), and it runs on the frame loop for its length, calling its events like an Animation's.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private string m_States;
        // Built from m_States when first needed; a copy made by Instantiate builds its own.
        private ClipList m_Parsed;
        private AnimationState current;

        public string states
        {
            get { return m_States; }
            set
            {
                m_States = value;
                m_Parsed = null;
                current = null;
            }
        }

        public float speed { get; set; } = 1f;

        public void SetTrigger(string name)
        {
            Begin(name, 0f);
        }

        // A trigger starts its state at once here, so none is ever left pending to reset.
        public void ResetTrigger(string name)
        {
        }

        // The layout's states have no transitions or layers, so parameters and weights change nothing.
        public void SetInteger(string name, int value)
        {
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            Begin(stateName, normalizedTime);
        }

        private void Begin(string name, float normalizedTime)
        {
            if (m_Parsed == null)
            {
                m_Parsed = new ClipList(m_States);
            }
            AnimationState state = m_Parsed.Find(name);
            if (state == null)
            {
                return;
            }
            if (current != null && current != state)
            {
                current.Stop();
            }
            state.time = normalizedTime * state.length;
            state.enabled = true;
            current = state;
        }

        // As in Unity, a disabled Animator drops out of its state.
        private void OnDisable()
        {
            if (current != null)
            {
                current.Stop();
                current = null;
            }
        }

        private void Update()
        {
            if (current == null)
            {
                return;
            }
            AnimationState state = current;
            state.Advance(Time.deltaTime * speed, gameObject);
            if (!state.enabled && current == state)
            {
                current = null;
            }
        }
    }
}
