using UnityEngine;

namespace MyFleet
{
    /// <summary>
    /// A camera point of an animation (beside its CameraPlace): it keeps turning towards its target aircraft and
    /// gives the camera its field of view when it becomes the live one.
    /// </summary>
    public class Point : MonoBehaviour
    {
        public Aircraft target;

        /// <summary>
        /// Field of view of the camera at this point; 0 leaves it as it is.
        /// </summary>
        public float fieldOfView;

        /// <summary>
        /// aimNow turns the point to the aircraft at once; otherwise the point is the live camera and it sets its
        /// field of view.
        /// </summary>
        public void SetTargets(Aircraft aircraft, bool aimNow)
        {
            target = aircraft;
            if (aimNow)
            {
                Aim(1f);
            }
            else if (fieldOfView > 0f)
            {
                Camera.main.fieldOfView = fieldOfView;
            }
        }

        void LateUpdate()
        {
            if (target)
            {
                Aim(Time.deltaTime * 6f);
            }
        }

        void Aim(float blend)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(target.transform.position - transform.position), blend);
        }
    }
}
