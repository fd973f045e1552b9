// Stand-in for UnityEngine's AsyncOperation: something a coroutine can wait on until isDone (a scene load, a web request).
namespace UnityEngine
{
    /// <summary>
    /// It has no completed event, unlike Unity's.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        private volatile bool m_IsDone;
        private volatile float m_Progress;

        public bool isDone
        {
            get { return m_IsDone; }
            protected internal set { m_IsDone = value; }
        }

        public float progress
        {
            get { return m_Progress; }
            protected internal set { m_Progress = value; }
        }

        // A scene load stops at progress 0.9 until this is true.
        public bool allowSceneActivation { get; set; } = true;
    }
}
