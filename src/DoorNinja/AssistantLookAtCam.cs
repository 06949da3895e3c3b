/*
 * Turns the character's gaze toward a camera by giving the look-at goal full weight at the
 * camera's current position during each IK pass.
 */
using UnityEngine;

namespace DoorNinja
{
    public class AssistantLookAtCam : MonoBehaviour
    {
        private Animator animator;
        public Transform camTransform;
        public bool ikActive = true;


        void Start()
        {
            animator = GetComponent<Animator>();
        }

        /// <summary>
        /// Unity calls this only on Animator layers with IK Pass enabled, and the Animator is
        /// looked up in Start.
        /// </summary>
        void OnAnimatorIK()
        {
            if (animator && ikActive)
            {
                if (camTransform != null)
                {
                    animator.SetLookAtWeight(1.0f);
                    animator.SetLookAtPosition(camTransform.position);
                }
            }
        }
    }
}
