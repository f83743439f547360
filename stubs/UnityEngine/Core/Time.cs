// Stand-in for UnityEngine (Unity engine): Time — the host's simulated clock; each frame lasts EngineHost.FrameSeconds of unscaled time.
namespace UnityEngine
{
    /// <summary>
    /// Advance moves a simulated clock one frame and scales its delta by timeScale.
    /// realtimeSinceStartup is that same simulated unscaled time, not wall-clock time as in Unity.
    /// </summary>
    public static class Time
    {
        internal static double timeExact;
        internal static double unscaledExact;
        internal static bool inFixedStep;
        private static float delta;
        private static float unscaledDelta;
        private static float scale = 1f;

        public static float time
        {
            get { return (float)timeExact; }
        }

        // Inside FixedUpdate it is the fixed step, as in Unity.
        public static float deltaTime
        {
            get { return inFixedStep ? EngineHost.FixedSeconds : delta; }
        }

        public static float unscaledTime
        {
            get { return (float)unscaledExact; }
        }

        public static float unscaledDeltaTime
        {
            get { return unscaledDelta; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)unscaledExact; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public static int frameCount { get; private set; }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDelta = seconds;
            unscaledExact += seconds;
            delta = seconds * scale;
            timeExact += delta;
        }

        internal static void Reset()
        {
            timeExact = 0;
            unscaledExact = 0;
            delta = 0f;
            unscaledDelta = 0f;
            scale = 1f;
            frameCount = 0;
        }
    }
}
