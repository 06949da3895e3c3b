/*
 * Keeps a crew member turned nearly away from the target, playing a looping stand-back call, until
 * its condition holds. Start enlarges the obstacle and collider; the condition and SafelyDestroy
 * restore them, stop the audio and clear the pose.
 */
using UnityEngine;
using UnityEngine.AI;

public class StandBackBehavior : ElevaidBehavior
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
		obstacle.radius = 0.6f;
		capsule = GetComponent<CapsuleCollider> ();
		originalCapsuleRadius = capsule.radius;
		capsule.radius = 0.75f;

		myAudioSource = GetComponent<AudioSource> ();
		myAudioSource.clip = Resources.Load<AudioClip>("Sounds/FlightAssistant/Male/StandBack");
		myAudioSource.loop = true;

		initialRotation = transform.rotation;
		targetRotation = GameObject.Find (target).transform.rotation;
		// 187° rather than 180° leaves the heading 7° off the exact opposite of the target.
		targetRotation = Quaternion.AngleAxis (187f, Vector3.up) * targetRotation;
	}

	// Update is called once per frame
	void Update ()
	{
		// Returns at once, so nothing below re-raises the pose or restarts audio in the completing
		// frame.
		if (booleanConditionType != null && BooleanCondition.Evaluate (booleanConditionType, GetComponent<Person> (), target))
		{
			animator.enabled = true;
			animator.SetBool ("StandBack", false);
			myAudioSource.Stop ();
			obstacle.radius = 0.2f;
			capsule.radius = originalCapsuleRadius;
			completed = true;
			return;
		}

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
				// The pose is raised only after the first second and only while the animator is on
				// near the player.
				if (!animator.GetBool ("StandBack"))
				{
					animator.SetBool ("StandBack", true);
				}
			}
		}
		else
		{
			timeFromStart += Time.deltaTime;
			locomotion.Do (0f, 0f);

			transform.rotation = Quaternion.Lerp (initialRotation, targetRotation, timeFromStart);

			// Audio is started only during the first second; after that it keeps looping or stays
			// stopped.
			if (!myAudioSource.isPlaying)
			{
				myAudioSource.Play ();
			}
		}
	}

	public override void SafelyDestroy()
	{
		animator.enabled = true;
		animator.SetBool ("StandBack", false);
		myAudioSource.Stop ();
		obstacle.radius = 0.2f;
		capsule.radius = originalCapsuleRadius;
		base.SafelyDestroy();
	}
}
