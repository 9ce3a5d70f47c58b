// Stand-in for the Unity engine: Time, frames of 1/30 s of game time.
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, time moves only on Advance, a fixed 1/30 s, without timeScale.
    /// </summary>
    public static class Time
    {
        internal const float FrameTime = 1f / 30f;
        private static double gameTime;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get { return FrameTime; } }
        public static float time { get { return (float)gameTime; } }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = FrameTime;
            gameTime += deltaTime;
        }

        internal static void Reset()
        {
            gameTime = 0;
            frameCount = 0;
            deltaTime = 0;
        }
    }
}
