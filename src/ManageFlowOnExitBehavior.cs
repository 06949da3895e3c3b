/*
 * Posts a crew member at the CrewPlace child of the target object and keeps one hand on its
 * CrewHandle while calling out random instructions. Over the first second it slides and turns
 * toward CrewPlace; afterwards it only switches the animator off or on by distance from the
 * player. OnAnimatorIK places the hand only while the animator is enabled, so IK stops when the
 * character is far away.
 */
using UnityEngine;

public class ManageFlowOnExitBehavior : ElevaidBehavior
{
	private Animator personAnimator;
	private ASLocomotion locomotion;
	private Transform user;
	private float timeFromStart;
	/// <summary>
	/// Holds the same Transform as transform, so each frame lerps from the current pose rather than
	/// from a stored start: at t 0.5 it covers half the remaining gap.
	/// </summary>
	private Transform initialTransform;
	private Transform crewPlaceTransform;
	private Transform crewHandleTransform;

	private AudioSource myAudioSource;
	private AudioClip[] myAudioClips;
	private Person myPerson;

	// Use this for initialization
	void Start ()
	{
		myPerson = GetComponent<Person>();
		personAnimator = GetComponent<Animator> ();
		personAnimator.enabled = true;

		locomotion = new ASLocomotion (personAnimator);
		user = GameObject.FindGameObjectWithTag ("Player").transform;

		timeFromStart = 0f;
		initialTransform = transform;

		// Start expects the target to have a CrewPlace child that has a CrewHandle child.
		crewPlaceTransform = GameObject.Find (target).transform.FindChild ("CrewPlace");
		crewHandleTransform = crewPlaceTransform.FindChild ("CrewHandle");

		myAudioSource = GetComponent<AudioSource> ();
		myAudioClips = new AudioClip[5];
		myAudioClips [0] = Resources.Load<AudioClip>("Sounds/FlightAssistant/Male/OneAtATime");
		myAudioClips [1] = Resources.Load<AudioClip>("Sounds/FlightAssistant/Male/FormOneLine");
		myAudioClips [2] = Resources.Load<AudioClip>("Sounds/FlightAssistant/Male/HurryHurry");
		myAudioClips [3] = Resources.Load<AudioClip>("Sounds/FlightAssistant/Male/KeepMoving");
		myAudioClips [4] = Resources.Load<AudioClip>("Sounds/FlightAssistant/Male/ComeThisWay");
		myAudioSource.loop = false;
	}

	// Update is called once per frame
	void Update ()
	{
		if (timeFromStart > 1f)
		{
			float distanceFromUser = Utils.FloorDistance (user.transform.position, transform.position);
			if (distanceFromUser > SimulationManager.simulationManagerInstance.noAnimDistance &&
				!personAnimator.IsInTransition (0))
			{
				personAnimator.enabled = false;
			}
			else
			{
				personAnimator.enabled = true;
			}
		}
		else
		{
			transform.position = Vector3.Lerp (initialTransform.position, crewPlaceTransform.position, timeFromStart);
			transform.rotation = Quaternion.Lerp (initialTransform.rotation, crewPlaceTransform.rotation, timeFromStart);
			timeFromStart += Time.deltaTime;
			locomotion.Do (0f, 0f);
		}

		if (!myAudioSource.isPlaying)
		{
			// Random.Range with ints excludes the upper bound, so each pick is one of the five
			// clips, repeats allowed; a new one starts as soon as the last ends.
			myAudioSource.clip = myAudioClips [Random.Range (0, myAudioClips.Length)];
			myAudioSource.Play ();
		}
	}

	private void OnAnimatorIK()
	{
		if (personAnimator.enabled)
		{
			int multiplierScalar = 1;
			int multiplierAngle = 1;
			// A target name containing "L" mirrors the hand's yaw from 90° to -90°.
			if (target.Contains ("L"))
			{
				multiplierScalar = -1;
			}

			AvatarIKGoal rightLeftHand = AvatarIKGoal.RightHand;
			// Left hand when the target contains "L" and the person faces front, or contains "R"
			// and faces back; the roll then flips from -90° to 90°. Example: an "L" target while
			// facing front gives the left hand at Euler(0, -90, 90).
			if ((target.Contains ("L") && myPerson.IsFacedTowardsFront()) ||
				(target.Contains ("R") && !myPerson.IsFacedTowardsFront()))
			{
				rightLeftHand = AvatarIKGoal.LeftHand;
				multiplierAngle = -1;
			}

			// Full weights let IK override the animated hand completely.
			personAnimator.SetIKPositionWeight (rightLeftHand, 1f);
			personAnimator.SetIKRotationWeight (rightLeftHand, 1f);

			if (crewHandleTransform != null)
			{
				personAnimator.SetIKPosition (rightLeftHand, crewHandleTransform.position);
				Quaternion rotation = Quaternion.Euler (0f, multiplierScalar * 90f, multiplierAngle * -90);
				personAnimator.SetIKRotation (rightLeftHand, rotation);
			}
		}
	}
}
