// Stand-in for the Unity engine: Time, frames of 1/30 s of game time.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameTime = 1f / 30f;
        private static double gameTime;
        private static double realTime;

        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get { return FrameTime; } }
        public static float time { get { return (float)gameTime; } }
        public static float realtimeSinceStartup { get { return (float)realTime; } }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = FrameTime * timeScale;
            gameTime += deltaTime;
            realTime += FrameTime;
        }

        internal static void Reset()
        {
            gameTime = realTime = 0;
            frameCount = 0;
            deltaTime = 0;
            timeScale = 1f;
        }
    }
}
