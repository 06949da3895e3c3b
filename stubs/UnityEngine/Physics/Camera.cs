// Stand-in for UnityEngine.Camera: a perspective projection from the camera's transform, field of view and the
// screen size; Camera.main is the first enabled camera tagged "MainCamera". Nothing is drawn.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;

        public static Camera main
        {
            get { return World.Live<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        float HalfHeight { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        /// <summary>Viewport (0..1, 0..1) to a direction in world space through that point at distance 1 forward.</summary>
        Vector3 ViewportDirection(Vector3 v)
        {
            var local = new Vector3((v.x * 2f - 1f) * HalfHeight * aspect, (v.y * 2f - 1f) * HalfHeight, 1f);
            return transform.rotation * local;
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            return new Ray(transform.position, ViewportDirection(position));
        }

        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewport(position)); }

        static Vector3 ScreenToViewport(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = local.z == 0f ? 1e-6f : local.z;
            return new Vector3((local.x / (z * HalfHeight * aspect) + 1f) / 2f, (local.y / (z * HalfHeight) + 1f) / 2f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        /// <summary>The world point at distance z in front of the camera (the z of the viewport point).</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return transform.position + ViewportDirection(position) * position.z;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewport(position)); }
    }
}
