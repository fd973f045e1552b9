// Stand-in for UnityEngine.AI's NavMeshPath and NavMeshPathStatus: the corners of a calculated path and whether it is complete.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        /// <summary>
        /// Unity also has PathPartial = 1; this stub has none.
        /// </summary>
        PathInvalid = 2
    }

    public sealed class NavMeshPath
    {
        private Vector3[] m_Corners = new Vector3[0];
        private NavMeshPathStatus m_Status = NavMeshPathStatus.PathInvalid;

        // A copy, as in Unity.
        public Vector3[] corners
        {
            get { return (Vector3[])m_Corners.Clone(); }
        }

        public NavMeshPathStatus status
        {
            get { return m_Status; }
        }

        public void ClearCorners()
        {
            m_Corners = new Vector3[0];
            m_Status = NavMeshPathStatus.PathInvalid;
        }

        internal void SetStraight(Vector3 source, Vector3 target)
        {
            m_Corners = new[] { source, target };
            m_Status = NavMeshPathStatus.PathComplete;
        }
    }
}
