using UnityEngine;

namespace DoorNinja
{
    /// <summary>
    /// A door handle, a child of its door. The player drags its grip (a collider on the "Handler"
    /// layer, moved by WorldInteraction) round the handle's axis, and the handle follows between 0
    /// and maxAngle degrees; reaching maxAngle turns it for good. The attract demo turns it by
    /// itself.
    /// </summary>
    public class ControlRotation : MonoBehaviour
    {
        public Transform grip;

        /// <summary>
        /// The local axis the handle turns about, and the local direction of the grip at rest.
        /// </summary>
        public Vector3 axis = Vector3.forward;
        public Vector3 swingAxis = Vector3.right;
        public float maxAngle = 90f;

        /// <summary>
        /// Degrees per second of the demo's turn.
        /// </summary>
        public float autoSpeed = 360f;

        public bool turned;

        private float angle;
        private bool autoRotation;
        private Quaternion startRotation;

        void Awake()
        {
            startRotation = transform.localRotation;
        }

        void Update()
        {
            if (autoRotation)
            {
                angle = Mathf.Min(angle + autoSpeed * Time.deltaTime, maxAngle);
            }
            else if (!turned)
            {
                Vector3 toGrip = Vector3.ProjectOnPlane(transform.parent.InverseTransformPoint(grip.position) - transform.localPosition, startRotation * axis);
                angle = Mathf.Clamp(LookObjectLocal.SignedAngle(startRotation * swingAxis, toGrip, startRotation * axis), 0f, maxAngle);
            }
            turned = angle >= maxAngle;
            transform.localRotation = startRotation * Quaternion.AngleAxis(angle, axis);
        }

        /// <summary>
        /// True turns the handle by itself; false stops and puts it back at rest.
        /// </summary>
        public void StartAutoRotation(bool doIt)
        {
            autoRotation = doIt;
            if (!doIt)
            {
                angle = 0f;
                turned = false;
            }
        }
    }
}
