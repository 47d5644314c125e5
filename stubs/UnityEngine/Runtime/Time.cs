// Stand-in for the Unity engine: Time, driven by the frames the host steps (a fixed delta per frame, no wall clock).
namespace UnityEngine
{
    public static class Time
    {
        internal static float s_frameDelta = 1f / 30f;
        static float s_timeScale = 1f;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value < 0f ? 0f : value; }
        }

        internal static void Reset(float frameDelta)
        {
            s_frameDelta = frameDelta;
            s_timeScale = 1f;
            time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = realtimeSinceStartup = 0f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }

        // One frame of game time passes.
        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = s_frameDelta;
            deltaTime = s_frameDelta * s_timeScale;
            unscaledTime += unscaledDeltaTime;
            // Unlike Unity's real clock, this value changes only here, by the frame delta, so it
            // never changes within a frame.
            realtimeSinceStartup += unscaledDeltaTime;
            time += deltaTime;
        }
    }
}
