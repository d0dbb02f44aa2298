// Stand-in for Unity's Time (engine API): simulated clock advanced by EngineHost's frames; not the engine.
namespace UnityEngine
{
    public static class Time
    {
        static float frameDelta, scaledDelta;
        internal static float fixedAccumulator;
        internal static bool inFixedStep;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : scaledDelta; } }
        public static float unscaledDeltaTime { get { return frameDelta; } }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Equals unscaledTime, which is the running sum of the frame deltas passed to BeginFrame,
        /// while Unity reads a real clock that also advances within a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }

        /// <summary>
        /// dt is used as given, with no upper cap; Unity limits deltaTime by Time.maximumDeltaTime.
        /// </summary>
        internal static void BeginFrame(float dt)
        {
            frameDelta = dt;
            scaledDelta = dt * timeScale;
            time += scaledDelta;
            unscaledTime += dt;
            frameCount++;
        }

        internal static void Reset()
        {
            time = unscaledTime = fixedAccumulator = 0f;
            frameDelta = scaledDelta = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
