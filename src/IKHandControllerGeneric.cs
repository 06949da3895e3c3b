/*
 * Reaches the right hand to target through IK and carries attachedObject with it. Activate first
 * records the object's pose in a child of rightHand. Setting the public activate flag calls
 * Activate on the next physics step.
 */
using UnityEngine;

public class IKHandControllerGeneric : GenericController
{
	Animator animator;
	public Transform attachedObject;
	public Transform rightHand;

	public bool activate = false;

	Transform prop;
	
	void Awake()
	{
		Activated = false;
		animator = GetComponent<Animator>();
	}

	void FixedUpdate() {
		if (activate) {
			Activate ();
			activate = false;
		}
	}

	public void Activate() {
		Activated = true;
		
		// Records attachedObject's pose relative to the hand; a new holder replaces the previous one
		// on every call.
		if (prop)
			Destroy(prop.gameObject);
		prop = new GameObject().GetComponent<Transform>();
		
		prop.parent = rightHand;
		prop.name = "PROP";
		prop.position = attachedObject.position;
		prop.rotation = attachedObject.rotation;
	}

	void OnAnimatorIK()
	{
		if(alpha > 0)
		{
			SetHandTarget(AvatarIKGoal.RightHand, target, Mathf.SmoothStep(0, 1, alpha));
		}
	}
	
	/// <summary>
	/// Runs after the IK pass, so prop reflects the posed hand. Lerping by the eased alpha each
	/// frame tracks the hold fully at alpha 1 and only part way during the blend.
	/// </summary>
	void LateUpdate()
	{
		if(alpha > 0)
		{
			attachedObject.position = Vector3.Lerp(attachedObject.position, prop.position, Mathf.SmoothStep(0, 1, alpha));
			attachedObject.rotation = Quaternion.Lerp(attachedObject.rotation, prop.rotation, Mathf.SmoothStep(0, 1, alpha));
		}
	}
	
	void SetHandTarget(AvatarIKGoal IKGoal, Transform target, float alpha)
	{
		animator.SetIKPosition(IKGoal, target.position);
		animator.SetIKPositionWeight(IKGoal, alpha);
		
		animator.SetIKRotation(IKGoal, target.rotation);
		animator.SetIKRotationWeight(IKGoal, alpha);
	}
}
