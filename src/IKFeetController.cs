/*
 * Plants both feet on target through IK, weighted by the eased activation alpha.
 */
using UnityEngine;

public class IKFeetController : GenericController
{
	Animator animator;
	
	/// <summary>
	/// Each foot sits this far right or left of target.
	/// </summary>
	private float distance = 0.13f;
	
	void Awake()
	{
		Activated = false;
		animator = GetComponent<Animator>();
	}
	
	void OnAnimatorIK()
	{
		if(alpha > 0)
		{
			// SmoothStep eases the IK weight in and out; at zero nothing is set and the animation
			// plays untouched.
			SetFootTarget(AvatarIKGoal.LeftFoot, AvatarIKHint.LeftKnee, target, Vector3.right * distance, Mathf.SmoothStep(0, 1, alpha));
			SetFootTarget(AvatarIKGoal.RightFoot, AvatarIKHint.RightKnee, target, Vector3.left * distance, Mathf.SmoothStep(0, 1, alpha));
		}
	}


	void SetFootTarget(AvatarIKGoal IKGoal, AvatarIKHint IKHint, Transform target, Vector3 offset, float alpha)
	{
		animator.SetIKPosition(IKGoal, target.position+offset);
		animator.SetIKPositionWeight(IKGoal, alpha);
		
		animator.SetIKRotation(IKGoal, target.rotation);
		animator.SetIKRotationWeight(IKGoal, alpha);
		
		// Each knee hint sits one unit above its foot's goal.
		animator.SetIKHintPosition(IKHint, target.position+Vector3.up+offset);
		animator.SetIKHintPositionWeight(IKHint, alpha);

	}
}
