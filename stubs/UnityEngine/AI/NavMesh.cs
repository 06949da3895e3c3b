// Stand-in for UnityEngine.AI: there is no navigation mesh; an agent walks straight to its destination at its speed
// (moving and turning its transform unless told not to), and an obstacle only keeps its radius.
using System.Linq;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public class NavMeshPath
    {
        internal Vector3 target;
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    public class NavMeshObstacle : Behaviour
    {
        public float radius = 0.5f;
        public float height = 2f;
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float radius = 0.5f;
        public float stoppingDistance;
        public bool updatePosition = true;
        public bool updateRotation = true;
        Vector3 target;
        bool hasPath;

        public Vector3 velocity { get; set; }

        public Vector3 destination
        {
            get { return hasPath ? target : transform.position; }
            set { SetDestination(value); }
        }

        /// <summary>
        /// Always false; in Unity it is true while a requested path is still being computed.
        /// </summary>
        public bool pathPending { get { return false; } }

        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, target) : 0f; } }

        public Vector3 desiredVelocity
        {
            get
            {
                if (!hasPath || remainingDistance <= Mathf.Max(stoppingDistance, 1e-3f)) return Vector3.zero;
                return (target - transform.position).normalized * speed;
            }
        }

        public bool SetDestination(Vector3 position)
        {
            target = position;
            hasPath = true;
            return true;
        }

        /// <summary>
        /// Always complete and straight; Unity can give partial or invalid paths.
        /// </summary>
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.target = targetPosition;
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        public bool SetPath(NavMeshPath path) { return path.status == NavMeshPathStatus.PathComplete && SetDestination(path.target); }

        void Step()
        {
            Vector3 v = desiredVelocity;
            velocity = v;
            if (v == Vector3.zero) return;
            Vector3 step = Vector3.ClampMagnitude(v * Time.deltaTime, Vector3.Distance(transform.position, target));
            if (updatePosition) transform.position += step;
            // The agent faces its heading at once; Unity turns it at its angular speed.
            if (updateRotation) transform.rotation = Quaternion.LookRotation(new Vector3(v.x, 0f, v.z).sqrMagnitude > 0f ? new Vector3(v.x, 0f, v.z) : transform.forward);
        }

        internal static void StepAll()
        {
            foreach (NavMeshAgent a in World.Live<NavMeshAgent>().ToList()) a.Step();
        }
    }
}
