// Stand-in for Unity's engine: UnityEngine.Time. One frame is 1/60 s of unscaled time.
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameLength = 1f / 60f;
        private static float frameDelta;
        internal static bool inFixedStep;

        public static float timeScale { get; set; } = 1f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime => 0.02f;
        public static float unscaledDeltaTime => FrameLength;

        /// <summary>Scaled by timeScale; inside a fixed step it is the fixed step.</summary>
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;

        internal static void BeginFrame()
        {
            frameDelta = FrameLength * timeScale;
            time += frameDelta;
            unscaledTime += FrameLength;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            time = unscaledTime = fixedTime = frameDelta = 0;
            inFixedStep = false;
        }
    }
}
