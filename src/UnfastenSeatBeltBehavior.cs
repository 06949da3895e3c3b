using UnityEngine;

public class UnfastenSeatBeltBehavior : ElevaidBehavior
{
	private bool completeAfterMoving;

	private Person myCharacter;
	private Animator animator;

	private string direction;
	private int rayCastDirectionMultiplier;

	private float movementDelay;
	private float timeSinceFree;

	private AudioSource myAudioSource;

	// Use this for initialization
	void Start ()
	{
		completed = false;
		completeAfterMoving = false;
		myCharacter = GetComponent<Person> ();
		animator = GetComponent<Animator> ();
		animator.enabled = true;

		// Each passenger waits a random 0.05 to 0.1 seconds before unfastening, so a row does not
		// all start on the same frame.
		movementDelay = Random.Range (0.05f, 0.1f);
		timeSinceFree = 0f;

		// characters that are not passengers move immediately, as soon as they have
		// started this behavior
		if (myCharacter is CrewMember)
		{
			movementDelay = 0f;

			myAudioSource = GetComponent<AudioSource> ();
			myAudioSource.loop = false;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// Only acts once the animator is neither playing the unfasten state nor blending into it;
		// after the trigger is set, this stays false until the clip has played out.
		if (!animator.GetCurrentAnimatorStateInfo (0).IsName ("UnfastenSeatBelt") && !animator.IsInTransition (0))
		{
			// The second time this branch runs, the unfasten animation has finished, so the belt
			// flag is cleared and the behavior completes.
			if (completeAfterMoving)
			{
				myCharacter.hasSeatBeltFastened = false;
				completed = true;
			}
			else
			{
				timeSinceFree += Time.deltaTime;
				if (timeSinceFree >= movementDelay)
				{
					animator.SetTrigger ("UnfastenSeatBelt");
					completeAfterMoving = true;
				}
			}
		}
	}
}
