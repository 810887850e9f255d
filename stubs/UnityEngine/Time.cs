// Stand-in for UnityEngine (Unity's engine): plain replacement so the app's code runs outside Unity.
// Time: simulated, it moves only with the frames the host runs.
namespace UnityEngine
{
    public static class Time
    {
        private static double scaledTime;
        private static double realTime;

        static Time()
        {
            Reset();
        }

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float time
        {
            get { return (float)scaledTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)realTime; }
        }

        public static float timeScale { get; set; }

        public static int frameCount { get; private set; }

        /// <summary>Scaled time kept in double, so waits end on the frame they should.</summary>
        internal static double Exact
        {
            get { return scaledTime; }
        }

        internal static void Advance(float seconds)
        {
            unscaledDeltaTime = seconds;
            deltaTime = seconds * timeScale;
            scaledTime += deltaTime;
            realTime += seconds;
            frameCount++;
        }

        internal static void Reset()
        {
            scaledTime = 0;
            realTime = 0;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
