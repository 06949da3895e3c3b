/*
 * Animates a cabin door with coroutines that enable its Animator, set the Opened bool, wait, then
 * disable the Animator so the door holds its final pose. Start clears the state flags and disables
 * the Animator until a start method runs; normal opening also plays a clip loaded from Resources.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Door : MonoBehaviour {

	public GameObject doorModel; // Model of this door
	public Transform handTarget; // Spot where some persons are going to want to cling
	public Queue<Schemas.DoorStatusEventType> statusEventQueue;
	public bool openable, opening, open, free;
	public bool isFloorLevel, isOnWings, isPlaceholderOnly; // Identificators
	public Animator doorAnimator;
	private AudioSource doorAudioSource;

	// Use this for initialization
	void Start () {
		openable = false;
		opening = false;
		open = false;
		free = true;
		doorAnimator = doorModel.GetComponent<Animator>();
		doorAnimator.enabled = false;
		doorAudioSource = GetComponent<AudioSource>();
	}

	public void StartOpeningFloorLevel() {
		StartCoroutine(OpenFloorLevel());
	}

	public void StartClosingFloorLevel() {
		StartCoroutine(ClosedFloorLevel());
	}

	public void StartForcingOpenFloorLevel() {
		StartCoroutine(ForceOpenFloorLevel());
	}

	IEnumerator OpenFloorLevel() {
		if (doorAnimator) {
			doorAnimator.enabled = true;
			doorAnimator.SetBool("Opened", true);
			opening = true;
		}
		if (doorAudioSource) {
			doorAudioSource.loop = false;
			doorAudioSource.clip = Resources.Load<AudioClip>("Sounds/Plane/FloorLevelDoorOpening");
			doorAudioSource.Play();
		}

		// Normal opening lasts three seconds: opening is true during the wait, and open becomes
		// true only after it.
		yield return new WaitForSeconds(3);

		if (doorAnimator) {
			doorAnimator.enabled = false;
			opening = false;
			open = true;
		}
	}

	IEnumerator ClosedFloorLevel() {
		if (doorAnimator) {
			doorAnimator.enabled = true;
			doorAnimator.SetBool("Opened", false);
			// open is cleared as soon as closing starts, not after the animation ends.
			open = false;
		}

		yield return new WaitForSeconds(3);

		if (doorAnimator) {
			doorAnimator.enabled = false;
		}
	}

	IEnumerator ForceOpenFloorLevel() {
		if (doorAnimator) {
			doorAnimator.enabled = true;
			doorAnimator.SetBool("Opened", true);
            // A zero-length CrossFade jumps straight into the Opened state, which is why this path
            // waits only half a second.
            doorAnimator.CrossFade("Opened", 0);
            opening = true;
		}

		yield return new WaitForSeconds(0.5f);

		if (doorAnimator) {
			doorAnimator.enabled = false;
			opening = false;
			open = true;
		}
	}
}
