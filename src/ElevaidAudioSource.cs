/*
 * Plays its AudioSource on the next frame after another component sets newAudioEvent, then clears
 * the flag so each event plays once.
 */
using System.Collections.Generic;
using UnityEngine;
[RequireComponent(typeof(AudioSource))]
public class ElevaidAudioSource : MonoBehaviour {
	public Queue<Schemas.AudioEventType> audioEventQueue;
	public AudioSource audioSource;
	public bool newAudioEvent;

	protected virtual void Start() {
		audioSource = GetComponent<AudioSource>();
		newAudioEvent = false;
	}

	void Update() {
		if (newAudioEvent) {
			audioSource.Play();
			newAudioEvent = false;
		}
	}
}
