/*
 * Each frame Update moves alpha toward 1 or 0 at a rate of 1/motionTime, and OnAnimatorIK eases it
 * with SmoothStep into the weight for both the IK position and the rotation of each hand. instance
 * refers to the component that ran Awake last.
 */
using UnityEngine;

/// <summary>
/// Blends both hands onto their targets while activate is set; SetHandsIK sets it from the coach's
/// animator states.
/// </summary>
public class IKHandsController : MonoBehaviour
{
    public static IKHandsController instance;

    public bool activate;
    public Transform leftHandTarget;
    public Transform rightHandTarget;
    public float motionTime = 0.5f;

    private Animator animator;
    private float alpha;

    void Awake()
    {
        instance = this;
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        // With motionTime 0.5, a full blend in or out takes half a second; the clamp stops alpha
        // from drifting past either end.
        alpha = Mathf.Clamp01(alpha + (activate ? 1 : -1) * Time.deltaTime / motionTime);
    }

    void OnAnimatorIK()
    {
        SetHandTarget(AvatarIKGoal.LeftHand, leftHandTarget, Mathf.SmoothStep(0, 1, alpha));
        SetHandTarget(AvatarIKGoal.RightHand, rightHandTarget, Mathf.SmoothStep(0, 1, alpha));
    }

    void SetHandTarget(AvatarIKGoal IKGoal, Transform target, float weight)
    {
        animator.SetIKPosition(IKGoal, target.position);
        animator.SetIKPositionWeight(IKGoal, weight);
        animator.SetIKRotation(IKGoal, target.rotation);
        animator.SetIKRotationWeight(IKGoal, weight);
    }
}
