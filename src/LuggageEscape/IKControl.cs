/*
 * Poses a passenger's hands on the luggage it carries. Other code fills one of the three object
 * slots and sets the hand-position transforms and ikActive. Update then bobs the filled slot's
 * anchor with a small sine motion and copies the anchor's pose onto the bag. OnAnimatorIK pins the
 * hands to the hand-position transforms in each animator IK pass. Reset returns every held bag to
 * the pool and clears the hand targets and ikActive, so a reused passenger starts empty-handed.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

namespace LuggageEscape
{
    [RequireComponent(typeof(Animator))]
    public class IKControl : MonoBehaviour
    {
        protected Animator animator;
        /// <summary>
        /// Supplies walkingSpeed, which sets the bob frequency in Update; at a speed of 0 every
        /// sine term is sin(0) = 0, so a standing passenger's bag does not move.
        /// </summary>
        MyAICharacterControl ai;

        public bool ikActive;

        /// <summary>
        /// Bags currently held; Update animates at most one of them per frame, checking right, then
        /// left, then over head.
        /// </summary>
        public Transform rightHandObj;
        public Transform leftHandObj;
        public Transform overHeadObj;

        public bool hasLuggage;

        /// <summary>
        /// Anchors the bags follow: Update moves these and then copies their position and rotation
        /// onto the held bag.
        /// </summary>
        public Transform objPosRightHand;
        public Transform objPosLeftHand;
        public Transform objPosOverHead;

        public Transform leftHandPosOverHead;
        public Transform rightHandPosOverHead;

        /// <summary>
        /// Hand IK targets; OnAnimatorIK reads them whenever ikActive is set and a slot is filled,
        /// so they must be assigned before ikActive is turned on.
        /// </summary>
        public Transform leftHandPosition;
        public Transform rightHandPosition;

        void Awake()
        {
            animator = GetComponent<Animator>();
            ai = GetComponent<MyAICharacterControl>();
        }

        /// <summary>
        /// Clears all three slots, so a bag can only be pooled again if it is still in a slot when
        /// this runs.
        /// </summary>
        public void Reset()
        {
            hasLuggage = false;
            if (rightHandObj != null)
            {
                // Unparenting first means the pooled bag no longer follows the passenger's
                // transform.
                rightHandObj.parent = null;
                ObjectPooler.instance.DisposePooledLuggage(rightHandObj.gameObject);
                rightHandObj= null;
            }

            if (leftHandObj != null)
            {
                
                leftHandObj.parent = null;
                ObjectPooler.instance.DisposePooledLuggage(leftHandObj.gameObject);
                leftHandObj= null;
            }

            if (overHeadObj != null)
            {
                
                overHeadObj.parent = null;
                ObjectPooler.instance.DisposePooledLuggage(overHeadObj.gameObject);
                overHeadObj= null;
            }
            leftHandPosition = null;
            rightHandPosition = null;
            ikActive = false;
        }

        void Update()
        {
            // Bobbing freezes whenever the time scale drops below 1, for example while the game is
            // paused.
            if (ikActive && Time.timeScale >= 1.0f)
            {
                if (rightHandObj)
                {
                    // Each frame the anchor moves up by 0.005·Δt·sin(30·speed·time); at speed 1
                    // one cycle lasts 2π/30 ≈ 0.21 s, and the sine keeps the summed offset
                    // bounded. The anchor also rocks about its local X axis at a 20·speed
                    // frequency.
                    objPosRightHand.position += 0.005f * Vector3.up * Time.deltaTime * Mathf.Sin(Time.time * ai.walkingSpeed * 30);
                    objPosRightHand.RotateAroundLocal(Vector3.right, 0.015f * Mathf.Sin(Time.time * ai.walkingSpeed * 20));
                    rightHandObj.position = objPosRightHand.position;
                    rightHandObj.rotation = objPosRightHand.rotation;
                }
                else if (leftHandObj)
                {
                    objPosLeftHand.position += 0.005f * Vector3.up * Time.deltaTime * Mathf.Sin(Time.time * ai.walkingSpeed * 30);
                    objPosLeftHand.RotateAroundLocal(Vector3.right, 0.015f * Mathf.Sin(Time.time * ai.walkingSpeed * 20));
                    leftHandObj.position = objPosLeftHand.position;
                    leftHandObj.rotation = objPosLeftHand.rotation;
                }
                else if (overHeadObj)
                {
                    // An over-head bag bobs with ten times the amplitude (0.05) and is not rocked.
                    objPosOverHead.position += 0.05f * Vector3.up * Time.deltaTime * Mathf.Sin(Time.time * ai.walkingSpeed * 30);
                    overHeadObj.position = objPosOverHead.position;
                }
            }
        }

        /// <summary>
        /// Runs during the animator's IK pass, which comes after Update in the frame.
        /// </summary>
        void OnAnimatorIK()
        {
            if (animator)
            {
                if (ikActive)
                {
                    if (rightHandObj != null)
                    {
                        animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
                        animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);
                        animator.SetIKPosition(AvatarIKGoal.RightHand, rightHandPosition.position);
                        animator.SetIKRotation(AvatarIKGoal.RightHand, rightHandPosition.rotation);
                    }

                    if (leftHandObj != null)
                    {
                        animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1);
                        animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1);
                        animator.SetIKPosition(AvatarIKGoal.LeftHand, leftHandPosition.position);
                        animator.SetIKRotation(AvatarIKGoal.LeftHand, leftHandPosition.rotation);
                    }

                    // An over-head bag is held with both hands, so it drives both IK goals from
                    // the same two hand targets the side carries use.
                    if (overHeadObj != null)
                    {
                        animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
                        animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);
                        animator.SetIKPosition(AvatarIKGoal.RightHand, rightHandPosition.position);
                        animator.SetIKRotation(AvatarIKGoal.RightHand, rightHandPosition.rotation);

                        animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1);
                        animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1);
                        animator.SetIKPosition(AvatarIKGoal.LeftHand, leftHandPosition.position);
                        animator.SetIKRotation(AvatarIKGoal.LeftHand, leftHandPosition.rotation);
                    }
                }
                else
                {
                    // Zero weights give both arms back to the plain animation.
                    animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);
                    animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);
                    animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 0);
                    animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 0);
                }
            }
        }
    }
}
