using UnityEngine;

namespace LuggageEscape
{
    /// <summary>
    /// The passenger's body: it turns where it walks and plays the role animations through its
    /// Animator. The NavMeshAgent moves it in the aisle; on the seats the animation's root motion
    /// does.
    /// </summary>
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public float m_MoveSpeedMultiplier = 1f;
        Animator animator;

        void Awake()
        {
            animator = GetComponent<Animator>();
        }

        /// <summary>
        /// Faces the move and sets the walk blend ("Forward") from its length.
        /// </summary>
        public void Move(Vector3 move, bool crouch, bool jump)
        {
            Vector3 flat = new Vector3(move.x, 0f, move.z);
            if (flat.sqrMagnitude > 0f)
                transform.rotation = Quaternion.LookRotation(flat);
            animator.SetFloat("Forward", flat.magnitude * m_MoveSpeedMultiplier);
        }

        public void JumpOnSeats()
        {
            animator.applyRootMotion = true;
            animator.SetTrigger("JumpOnSeats");
        }

        public void RunAway()
        {
            animator.applyRootMotion = false;
            animator.SetTrigger("RunAway");
        }

        public void JumpOffSeats()
        {
            animator.applyRootMotion = false;
            animator.SetTrigger("JumpOffSeats");
        }

        public void LookAround(bool look)
        {
            animator.SetBool("LookAround", look);
        }

        public void DoWheel()
        {
            animator.SetTrigger("Wheel");
        }

        public void DoMoonwalk()
        {
            animator.SetTrigger("Moonwalk");
        }

        public void Fall()
        {
            animator.SetTrigger("Fall");
        }
    }
}
