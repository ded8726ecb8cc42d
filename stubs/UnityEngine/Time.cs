// Stand-in for the Unity engine: Time, advanced by EngineHost.Frame.
namespace UnityEngine
{
    public static class Time
    {
        static float s_TimeScale = 1f;

        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float time { get; internal set; }

        public static float timeSinceLevelLoad { get; internal set; }

        public static float realtimeSinceStartup { get; internal set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value; }
        }

        internal static int frameCount;

        internal static void Advance(float unscaledStep)
        {
            frameCount++;
            unscaledDeltaTime = unscaledStep;
            // The step is only multiplied by timeScale here, with no cap, unlike Unity, which
            // limits deltaTime to Time.maximumDeltaTime after a long frame.
            deltaTime = unscaledStep * s_TimeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            realtimeSinceStartup += unscaledStep;
        }

        internal static void Reset()
        {
            frameCount = 0;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
            timeSinceLevelLoad = 0f;
            realtimeSinceStartup = 0f;
            s_TimeScale = 1f;
        }
    }
}
