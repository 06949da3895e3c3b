/*
 * Moves both hands onto target through IK, narrowing their spacing as target nears rightTarget.
 */
using UnityEngine;

public class IKHandController : GenericController
{
    Animator animator;

    private float distance = 0.25f;
    private float minDistance = 0.23f;
	public float effector = 1;

	void Awake()
	{
		Activated = false;
		animator = GetComponent<Animator>();
	}

	void OnAnimatorIK()
	{
        
        if (alpha > 0)
		{
            // dd is 0 when target meets rightTarget and 1 at 0.1 units or more, so each hand's
            // offset runs from 0.23 to 0.25. At 0.05 apart, dd is 0.5 and SmoothStep keeps it
            // there, giving 0.24.
            float dd = Mathf.InverseLerp(0f, 0.1f, Vector3.Distance(target.position, rightTarget.position));
			SetHandTarget(AvatarIKGoal.LeftHand, AvatarIKHint.LeftElbow, target, Vector3.right * Mathf.Lerp(minDistance, distance, Mathf.SmoothStep(0, 1, dd)), Mathf.SmoothStep(0, 1, alpha), true);
			SetHandTarget(AvatarIKGoal.RightHand, AvatarIKHint.RightElbow, target, Vector3.left * Mathf.Lerp(minDistance, distance, Mathf.SmoothStep(0, 1, dd)), Mathf.SmoothStep(0, 1, alpha), false);
		}
	}
	
	void SetHandTarget(AvatarIKGoal IKGoal, AvatarIKHint IKHint, Transform target, Vector3 offset, float alpha, bool invert = false)
	{
		animator.SetIKPosition(IKGoal, target.position+offset);
		animator.SetIKPositionWeight(IKGoal, alpha);
        Quaternion quat = target.rotation; ;
        if (invert)
        {
            // The same rotation as (x, -y, -z, w): the target rotation mirrored across the plane
            // normal to X, used for the left hand.
            quat = new Quaternion(-quat.x, quat.y, quat.z, -quat.w);
        }
		animator.SetIKRotation(IKGoal, quat);
		animator.SetIKRotationWeight(IKGoal, alpha);
	}
}
