// Stand-in for the Unity engine: Input with the one finger the player stand-in puts on the screen.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public TouchPhase phase;
    }

    /// <summary>
    /// SetTouch puts the finger down or moves it, ReleaseTouch lifts it. NextFrame, run by the frame loop
    /// at the start of each frame, turns that into this frame's touch: Began on the first frame, then
    /// Moved (with its delta) or Stationary, Ended for one frame after the release, then none.
    /// </summary>
    public static class Input
    {
        private static bool down;
        private static bool begin;
        private static Vector2 fingerPosition;
        private static bool active;
        private static Touch current;

        public static int touchCount { get { return active ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (!active || index != 0) throw new System.ArgumentException("Index out of bounds.");
            return current;
        }

        public static void SetTouch(Vector2 position)
        {
            if (!down && !(active && current.phase != TouchPhase.Ended)) begin = true;
            down = true;
            fingerPosition = position;
        }

        public static void ReleaseTouch()
        {
            down = false;
        }

        internal static void NextFrame()
        {
            Vector2 last = current.position;
            current.deltaPosition = Vector2.zero;
            current.deltaTime = Time.unscaledDeltaTime;
            if (begin)
            {
                begin = false;
                active = true;
                current.phase = TouchPhase.Began;
                current.position = fingerPosition;
            }
            else if (active && current.phase != TouchPhase.Ended)
            {
                if (!down)
                {
                    current.phase = TouchPhase.Ended;
                }
                else
                {
                    current.position = fingerPosition;
                    current.deltaPosition = fingerPosition - last;
                    current.phase = current.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
                }
            }
            else
            {
                active = false;
            }
        }
    }
}
