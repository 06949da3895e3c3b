// Stand-in for UnityEngine.Time: the clock that the stand-in's frame loop advances.
namespace UnityEngine
{
    public static class Time
    {
        internal static float frameDelta, frameUnscaledDelta, levelLoadTime, fixedTimeNow;
        internal static bool inFixedStep;
        internal const float maximumDeltaTime = 0.3333333f;

        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        public static float unscaledDeltaTime { get { return frameUnscaledDelta; } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }

        internal static void Reset()
        {
            time = realtimeSinceStartup = levelLoadTime = fixedTimeNow = 0f;
            frameDelta = frameUnscaledDelta = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            inFixedStep = false;
        }

        internal static void Advance(float unscaled)
        {
            frameUnscaledDelta = unscaled;
            frameDelta = Mathf.Min(unscaled, maximumDeltaTime) * timeScale;
            time += frameDelta;
            // realtimeSinceStartup here is the sum of the unscaled steps the host runs, not
            // wall-clock time as in Unity.
            realtimeSinceStartup += unscaled;
            frameCount++;
        }
    }
}
