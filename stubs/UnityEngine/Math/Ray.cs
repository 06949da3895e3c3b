// Stand-in for the Unity engine type UnityEngine.Ray.
namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 dir;
        public Vector3 origin;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }

        public Vector3 direction { get => dir; set => dir = value.normalized; }

        public Vector3 GetPoint(float distance) => origin + dir * distance;
    }
}
