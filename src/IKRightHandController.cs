/*
 * Drives a right-hand reach step. While it is active, IK pulls the hand toward target, and an
 * animator state is scrubbed by how close target and rightTarget are. An attached object is
 * carried to a pose stored under the hand.
 */
using UnityEngine;

public class IKRightHandController : GenericController
{
	private Animator animator;

	public Transform attachedObject;
	public Transform rightHand;
	Transform prop;

	bool initialized = false;

	public string animatorState;
	float alphaNorm;

	public float maxAnimationStateTime = 0.19f;

	public float maxDistance = 0.3f;


	void Awake()
	{
		this.motionTime = 0.1f;
		this.Activated = false;
		animator = GetComponent<Animator>();
	}

	void FixedUpdate ()
	{

		// Activate runs once, on the first physics step after activation; initialized is never
		// cleared here.
		if (activated && !initialized) {
			initialized = true;
			Activate ();
		}
	}

	void Update ()
	{
		base.Update ();

		// With maxDistance 0.3, a distance of 0.06 gives 1 − 0.2 = 0.8; a distance of 0.3 or more
		// gives 0.
		alphaNorm = 1f - Mathf.InverseLerp (0, maxDistance, Vector3.Distance (target.position, rightTarget.position));

		//cuando esté activado y el alpha sea distinto de cero, reproducir animación
		if (activated && this.alpha > 0 && animatorState != string.Empty) {
			// Normalized time only reaches alphaNorm × 0.19 by default, so only the start of the
			// state is scrubbed.
			animator.Play (animatorState, 0, alphaNorm * maxAnimationStateTime);

			//Al avanzar la animación, desactivar acciones
			if (alphaNorm > 0.8f) {				this.Activated = false;
				// Past 0.8 (under 0.06 with defaults) the step ends: it deactivates, marks itself
				// correct and pauses the slider spring.
				slider.pauseSpringEffect = true;

				isCorrect = true;

				//Soltar el objeto si es un move3Dobject
				if (Move3DObject.instance) {
					Move3DObject.instance.ReleaseTarget ();
				}
			}
		}

	}
		
	public void Activate ()
	{
		// PROP stores the attached object's pose as a child of the hand, so that pose then moves
		// with the hand.
		prop = rightHand.FindChild ("PROP");

		if (!prop) {
			prop = new GameObject ().GetComponent<Transform> ();
			prop.parent = rightHand;
			prop.name = "PROP";
		}

		prop.position = attachedObject.position;
		prop.rotation = attachedObject.rotation;
	}

	void OnAnimatorIK ()
	{
		if (this.alpha > 0) {
			// The IK weight falls as the hand closes in, leaving the pose to the animation.
			SetHandTarget (AvatarIKGoal.RightHand, target, Mathf.SmoothStep (0, 1, this.alpha * (1f - alphaNorm)));
		}
	}

	void LateUpdate ()
	{
		if (this.alpha > 0 && prop) {
			attachedObject.position = Vector3.Lerp (attachedObject.position, prop.position, Mathf.SmoothStep (0, 1, this.alpha));			
			attachedObject.rotation = Quaternion.Lerp (attachedObject.rotation, prop.rotation, Mathf.SmoothStep (0, 1, this.alpha));			
		}
	}

	private void SetHandTarget (AvatarIKGoal IKGoal, Transform target, float alpha)
	{
		animator.SetIKPosition (IKGoal, target.position);
		animator.SetIKPositionWeight (IKGoal, alpha);
		animator.SetIKRotation (IKGoal, target.rotation);
		animator.SetIKRotationWeight (IKGoal, alpha);
	}
}
