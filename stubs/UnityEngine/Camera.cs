// Stand-in for the Unity engine: Camera projection for a 1280x720 Screen, Screen and SleepTimeout.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    /// <summary>
    /// A plain projection from the camera's position and rotation (scale ignored) onto its rect of the
    /// screen: perspective with a vertical field of view of 60 degrees.
    /// Screen points are pixels from the bottom left; z is the distance in front of the camera.
    /// </summary>
    public class Camera : Behaviour
    {
        private const float fieldOfView = 60f;
        public float orthographicSize = 5f;
        private const float nearClipPlane = 0.3f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        /// <summary>The first active, enabled camera tagged MainCamera, else the first active one.</summary>
        public static Camera main
        {
            get
            {
                Camera[] cameras = FindObjectsOfType<Camera>();
                foreach (Camera c in cameras)
                {
                    if (c.enabled && c.tag == "MainCamera") return c;
                }
                return cameras.Length > 0 ? cameras[0] : null;
            }
        }

        private Rect PixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
        }

        /// <summary>Half the view's height and width at distance 1.</summary>
        private void HalfView(out float halfWidth, out float halfHeight)
        {
            Rect p = PixelRect;
            halfHeight = MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            halfWidth = p.height > 0f ? halfHeight * p.width / p.height : halfHeight;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float hw, hh;
            HalfView(out hw, out hh);
            float depth = v.z == 0f ? 1f : v.z;
            Rect p = PixelRect;
            return new Vector3(p.x + (v.x / (hw * depth) + 1f) * 0.5f * p.width,
                p.y + (v.y / (hh * depth) + 1f) * 0.5f * p.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float hw, hh;
            HalfView(out hw, out hh);
            float depth = position.z;
            Rect p = PixelRect;
            float nx = p.width > 0f ? (position.x - p.x) / p.width * 2f - 1f : 0f;
            float ny = p.height > 0f ? (position.y - p.y) / p.height * 2f - 1f : 0f;
            Vector3 v = new Vector3(nx * hw * depth, ny * hh * depth, position.z);
            return transform.position + transform.rotation * v;
        }

        /// <summary>From the near plane through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(near, near - transform.position);
        }
    }
}
