// Stand-in for UnityEngine's Time: game time in fixed frames of 1/30 s, scaled by timeScale (the frame loop advances it).
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;
        private static float m_TimeScale = 1f;

        // Seconds of game time in the current frame (FrameTime * timeScale).
        public static float deltaTime { get; private set; } = EngineLoop.FrameTime;

        public static float unscaledDeltaTime
        {
            get { return EngineLoop.FrameTime; }
        }

        public static float time
        {
            get { return (float)timeD; }
        }

        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return m_TimeScale; }
            set
            {
                m_TimeScale = value < 0f ? 0f : value;
                deltaTime = EngineLoop.FrameTime * m_TimeScale;
            }
        }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = EngineLoop.FrameTime * m_TimeScale;
            timeD += deltaTime;
        }

        internal static void ResetClock()
        {
            timeD = 0;
            frameCount = 0;
            m_TimeScale = 1f;
            deltaTime = EngineLoop.FrameTime;
        }
    }
}
