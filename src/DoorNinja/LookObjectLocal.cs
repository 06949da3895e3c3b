/*
 * Turns subject about its local axis toward target: each frame the target direction is projected
 * onto the plane facing subject.forward, and its signed angle from swingAxis is negated and
 * clamped to [0, maxValue]. The rotation is applied on top of the one captured in Start, so angles
 * do not accumulate, and in edit mode only the debug lines are drawn.
 */
using UnityEngine;

namespace DoorNinja
{
    [ExecuteInEditMode]
    public class LookObjectLocal : MonoBehaviour
    {
        public Transform subject, target;
        public enum Axis { up, down, right, left, forward, back };
        public Vector3 axis = new Vector3(0f, 0f, 1f);

        public Vector3 swingAxis = new Vector3(1f, 0f, 0f);

        public float maxValue;

        private Quaternion startLocalRotation;
        private Quaternion startRotation;

        public float angle;

        void Start()
        {
            startRotation = subject.localRotation; 
            startLocalRotation = subject.localRotation;
        }

        void Update()
        {
            Vector3 tolookat = Vector3.ProjectOnPlane(target.position - subject.position, subject.forward);
            angle = Mathf.Clamp(-SignedAngle(swingAxis, tolookat, axis), 0f, maxValue);

            //linea blu del giocatore 
            Debug.DrawLine(subject.position, subject.position + startRotation * axis * 0.5f, Color.cyan);

            //linea red del giocatore 
            Debug.DrawLine(subject.position, subject.position + startRotation * swingAxis * 0.5f, Color.red);

            //linea nera ipotetica vera linea da cui parte il target
            Debug.DrawLine(subject.position, tolookat + subject.position);
            if(Application.isPlaying)
                subject.localRotation = startLocalRotation * Quaternion.AngleAxis(angle, axis);
        }

        /// <summary>
        /// The unsigned angle comes from acos of the normalized dot, clamped against rounding
        /// outside [-1, 1], and takes its sign from whether A × B points along normal; x to y about
        /// z gives +90.
        /// </summary>
        public static float SignedAngle(Vector3 vectorA, Vector3 vectorB, Vector3 normal)
        {
            float angle = Mathf.Acos(Mathf.Clamp(Vector3.Dot(vectorA.normalized, vectorB.normalized), -1f, 1f));
            Vector3 cross = Vector3.Cross(vectorA, vectorB);
            if(Vector3.Dot(normal, cross) < 0)
                angle = -angle;
            return angle * Mathf.Rad2Deg;
        }
    }
}
