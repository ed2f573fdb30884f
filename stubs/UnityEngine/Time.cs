// Stands in for the Unity engine: Time, advanced by the frame driver in simulated steps.
namespace UnityEngine
{
    /// <summary>
    /// Holds the clock that the frame driver advances. Inside a fixed step, time and deltaTime give
    /// the fixed-step values, as in Unity. Reset restores the starting values.
    /// </summary>
    public static class Time
    {
        internal static float timeValue;
        internal static float deltaTimeValue;
        internal static float unscaledDeltaTimeValue;
        internal static float fixedTimeValue;
        internal static float realtimeValue;
        internal static int frameCountValue;
        internal static bool inFixedStep;
        private static float fixedDeltaTimeValue = 0.02f;
        private static float timeScaleValue = 1f;

        public static float time
        {
            get { return inFixedStep ? fixedTimeValue : timeValue; }
        }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTimeValue : deltaTimeValue; }
        }

        public static float unscaledDeltaTime
        {
            get { return unscaledDeltaTimeValue; }
        }

        public static float fixedDeltaTime
        {
            get { return fixedDeltaTimeValue; }
            set { fixedDeltaTimeValue = value; }
        }

        public static float realtimeSinceStartup
        {
            get { return realtimeValue; }
        }

        public static int frameCount
        {
            get { return frameCountValue; }
        }

        public static float timeScale
        {
            get { return timeScaleValue; }
            set { timeScaleValue = value; }
        }

        internal static void Reset()
        {
            timeValue = 0f;
            deltaTimeValue = 0f;
            unscaledDeltaTimeValue = 0f;
            fixedTimeValue = 0f;
            realtimeValue = 0f;
            frameCountValue = 0;
            inFixedStep = false;
            fixedDeltaTimeValue = 0.02f;
            timeScaleValue = 1f;
        }
    }
}
