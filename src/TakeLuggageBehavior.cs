/*
 * Turns a passenger sideways relative to their seat and plays the take-luggage animation, showing
 * the bag in the right hand and marking the passenger as having luggage. Update reads the animator
 * state each frame; completeAfterMoving records that the animation was started or seen, and the
 * behavior completes on a later frame once the animator has left that state.
 */
using UnityEngine;

public class TakeLuggageBehavior : ElevaidBehavior
{
	private bool completeAfterMoving;

	private Passenger myPassenger;
	private Animator myAnimator;
	private string animationName;
	private GameObject luggage;

	// Use this for initialization
	void Start ()
	{
		completed = false;
		completeAfterMoving = false;
		myPassenger = GetComponent<Passenger> ();
		myAnimator = GetComponent<Animator> ();
		myAnimator.enabled = true;

		animationName = "TakeLuggage";
		// The bag object under the right hand bone; Start expects it to exist.
		luggage = transform.Find ("Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/LuggageHorizontal").gameObject;
	}

	// Update is called once per frame
	void Update ()
	{
		AnimatorStateInfo animatorStateInfo = myAnimator.GetCurrentAnimatorStateInfo (0);
		if (animatorStateInfo.IsName (animationName))
		{
			float normalizedTime = myAnimator.GetCurrentAnimatorStateInfo (0).normalizedTime;
			if (normalizedTime > 0.4f && normalizedTime > 0.7f)
			{
				luggage.SetActive (true);
				myPassenger.hasLuggage = true;
				myPassenger.hadLuggage = true;
			}
			completeAfterMoving = true;
		}
		else if (!myAnimator.IsInTransition (0))
		{
			// While turning on the spot the behavior waits instead of completing or re-triggering.
			if (!myAnimator.GetCurrentAnimatorStateInfo (0).IsName ("TurnOnSpot"))
			{
				if (completeAfterMoving)
				{
					completed = true;
				}
				else
				{
					RotateAndTakeLuggage ();
				}
			}
		}
	}

	public override void SafelyDestroy()
	{
		if (!completed)
		{
			// Fades back to Idle over 0.5 s when removed before completing.
			GetComponent<Animator> ().CrossFade ("Idle", 0.5f);
		}
		base.SafelyDestroy();
	}

	private void RotateAndTakeLuggage()
	{
		Quaternion targetRotation;
		// Faces +90° when the seat lies on the larger-x side, else -90°, relative to the seat's
		// rotation.
		if (myPassenger.initialSeat.gameObject.transform.position.x > transform.position.x)
		{
			targetRotation = Quaternion.Euler (0f, 90f, 0f);
		}
		else
		{
			targetRotation = Quaternion.Euler (0f, -90f, 0f);
		}

		float angleDiff = Utils.FloorAngle (transform.rotation, targetRotation * myPassenger.initialSeat.gameObject.transform.rotation);

		// Differences within ±5° count as aligned; larger ones are turned in one step, e.g. a 30°
		// difference rotates 30° this frame and the trigger fires on a later one.
		if (angleDiff > 5f || angleDiff < -5f)
		{
			myAnimator.SetFloat ("Direction", 0f);
			transform.Rotate (new Vector3 (0f, angleDiff, 0f));
		}
		else
		{
			myAnimator.SetFloat ("Direction", 0f);
			myAnimator.SetTrigger (animationName);
			completeAfterMoving = true;
		}
	}
}
