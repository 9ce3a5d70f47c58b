// Stand-in for the Unity engine: NavMeshAgent and NavMeshPath on open, flat ground (straight paths).
namespace UnityEngine
{
    public class NavMeshPath
    {
        private Vector3[] points = new Vector3[0];

        public Vector3[] corners
        {
            get { return (Vector3[])points.Clone(); }
            internal set { points = value; }
        }
    }

    /// <summary>
    /// Walks straight along its path at speed each frame of game time and stops within
    /// stoppingDistance of the end. It moves its transform (baseOffset above the path) while
    /// updatePosition, and faces the way it walks. Stop halts it until it is given a new path.
    /// </summary>
    public class NavMeshAgent : Behaviour, IEngineTick
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float stoppingDistance;
        public float baseOffset;
        public float height = 2f;
        public float radius = 0.5f;
        public int avoidancePriority = 50;
        public bool updatePosition = true;

        private Vector3[] path;
        private int next;
        private bool stopped;
        private Vector3 ground;

        public bool hasPath { get { return path != null; } }

        /// <summary>Along the path from where the agent stands to its end; 0 without a path.</summary>
        public float remainingDistance
        {
            get
            {
                if (path == null) return 0f;
                float d = 0f;
                Vector3 from = Ground;
                for (int i = next; i < path.Length; i++)
                {
                    d += Vector3.Distance(from, path[i]);
                    from = path[i];
                }
                return d;
            }
        }

        private Vector3 Ground
        {
            get { return updatePosition ? transform.position - Vector3.up * baseOffset : ground; }
        }

        /// <summary>A straight path from the agent's feet to the target.</summary>
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.corners = new Vector3[] { transform.position - Vector3.up * baseOffset, targetPosition };
            return true;
        }

        public bool SetPath(NavMeshPath path)
        {
            Vector3[] corners = path.corners;
            if (corners.Length == 0) return false;
            this.path = corners;
            next = 1;
            stopped = false;
            ground = Ground;
            return true;
        }

        public void Stop(bool stopUpdates = false)
        {
            stopped = true;
        }

        void IEngineTick.EngineTick()
        {
            if (path == null) return;
            Vector3 pos = Ground;
            float step = remainingDistance - stoppingDistance;
            if (stopped || step <= 0f) return;
            step = Mathf.Min(step, speed * Time.deltaTime);
            Vector3 heading = Vector3.zero;
            while (step > 0f && next < path.Length)
            {
                Vector3 to = path[next] - pos;
                float length = to.magnitude;
                if (length > 0f) heading = to;
                if (length <= step)
                {
                    pos = path[next++];
                    step -= length;
                }
                else
                {
                    pos += to * (step / length);
                    step = 0f;
                }
            }
            ground = pos;
            if (!updatePosition) return;
            transform.position = pos + Vector3.up * baseOffset;
            heading.y = 0f;
            if (heading.sqrMagnitude > 0f) transform.LookAt(transform.position + heading);
        }
    }
}
