/*
 * Holds a crew member at an exit: over the first second it turns the body to face away from the
 * target object and raises the blocking pose, then only toggles the animator by distance from the
 * player. Start enlarges the navigation obstacle and collider, and both the completing condition
 * and SafelyDestroy put them back. PlayClip plays voice lines on the character's audio source.
 */
using UnityEngine;
using UnityEngine.AI;

public class BlockExitBehavior : ElevaidBehavior
{
	private Animator animator;
	private ASLocomotion locomotion;
	private Transform user;
	private float timeFromStart;
	private NavMeshObstacle obstacle;
	private CapsuleCollider capsule;

	private AudioSource myAudioSource;
	private Quaternion initialRotation;
	private Quaternion targetRotation;
	private float originalCapsuleRadius;

	private string currentClipPath;

	// Use this for initialization
	void Start ()
	{
		completed = false;
		animator = GetComponent<Animator> ();
		animator.enabled = true;

		locomotion = new ASLocomotion (animator);
		user = GameObject.FindGameObjectWithTag ("Player").transform;

		timeFromStart = 0f;

		obstacle = GetComponent<NavMeshObstacle> ();
		obstacle.radius = 0.4f;
		capsule = GetComponent<CapsuleCollider> ();
		originalCapsuleRadius = capsule.radius;
		// The original capsule radius is saved so it can be restored; the obstacle is set back to
		// 0.2 instead.
		capsule.radius = 0.45f;

		myAudioSource = GetComponent<AudioSource> ();
		myAudioSource.clip = null;
		myAudioSource.pitch = 1f;
		currentClipPath = string.Empty;

		initialRotation = transform.rotation;
		targetRotation = GameObject.Find (target).transform.rotation;
		// Turning the target's rotation 180° about the vertical axis gives the opposite heading.
		targetRotation = Quaternion.AngleAxis (180f, Vector3.up) * targetRotation;
	}

	// Update is called once per frame
	void Update ()
	{
		// With no condition the behavior does not complete on its own.
		if (booleanConditionType != null && BooleanCondition.Evaluate (booleanConditionType, GetComponent<Person> (), target))
		{
			animator.enabled = true;
			animator.SetBool ("BlockedExit", false);
			obstacle.radius = 0.2f;
			capsule.radius = originalCapsuleRadius;
			completed = true;
		}

		// Past one second the animator is switched off when the player is farther than
		// noAnimDistance, but not while it is in a transition.
		if (timeFromStart > 1f)
		{
			float distanceFromUser = Utils.FloorDistance (user.transform.position, transform.position);
			if (distanceFromUser > SimulationManager.simulationManagerInstance.noAnimDistance &&
				!animator.IsInTransition (0))
			{
				animator.enabled = false;
			}
			else
			{
				animator.enabled = true;
			}
		}
		else
		{
			timeFromStart += Time.deltaTime;
			locomotion.Do (0f, 0f);

			// Quaternion.Lerp clamps t to 0..1, so elapsed time doubles as the turn fraction: at
			// 0.5 s the body is halfway to the target heading. timeFromStart is advanced first, so
			// the first frame already turns a little.
			transform.rotation = Quaternion.Lerp (initialRotation, targetRotation, timeFromStart);

			if (!animator.GetBool ("BlockedExit"))
			{
				animator.SetBool ("BlockedExit", true);
			}
		}
	}

	public void PlayClip (string clipPath, bool loop)
	{
		if (clipPath.Equals (string.Empty))
		{
			currentClipPath = string.Empty;
			myAudioSource.clip = null;
			myAudioSource.loop = false;
		}
		else
		{
			// A clip restarts only when the path or loop flag changes; repeating the same call
			// keeps it playing. An empty path clears the clip without calling Stop.
			if (clipPath != currentClipPath || myAudioSource.loop != loop)
			{
				myAudioSource.clip = Resources.Load<AudioClip> (clipPath);
				currentClipPath = clipPath;
				myAudioSource.Play ();
			}
			myAudioSource.loop = loop;
		}
	}

	public override void SafelyDestroy()
	{
		animator.enabled = true;
		animator.SetBool ("BlockedExit", false);
		myAudioSource.Stop ();
		obstacle.radius = 0.2f;
		capsule.radius = originalCapsuleRadius;
		base.SafelyDestroy();
	}
}
