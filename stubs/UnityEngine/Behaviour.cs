// Stand-in for UnityEngine's Behaviour: a component that can be enabled; the frame loop sends its messages (Awake, Update ...).
namespace UnityEngine
{
    /// <summary>
    /// Unity's isActiveAndEnabled is missing here.
    /// </summary>
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        // Lifecycle state kept by the frame loop.
        internal bool awoken;
        internal bool enabledState;
        internal bool started;
        internal bool startQueued;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                EngineLoop.Refresh(this);
            }
        }
    }
}
