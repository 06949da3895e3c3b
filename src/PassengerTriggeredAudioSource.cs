/*
 * Counts colliders entering and leaving its trigger. It plays its clip at a random 0.9 to 1.1
 * pitch once more than five are inside and stops it when fewer than five remain, so exactly five
 * keeps the current state.
 */
using UnityEngine;

public class PassengerTriggeredAudioSource : ElevaidAudioSource {
	public int insidePersonsCount;
	private bool stopped;

	protected override void Start() {
		base.Start();

		insidePersonsCount = 0;
		stopped = true;
	}
	
	void Update() { 
		if(newAudioEvent || stopped) {
			if(insidePersonsCount > 5 && audioSource.clip != null) {
				audioSource.pitch = Random.Range(0.9f, 1.1f);
				audioSource.Play();
				stopped = false;
				newAudioEvent = false;
			}
		}

		if(insidePersonsCount < 5 && !stopped) {
			audioSource.Stop();
			stopped = true;
		}
	}

	void OnTriggerEnter(Collider other) {
		insidePersonsCount++;
	}

	void OnTriggerExit(Collider other) {
		insidePersonsCount--;
	}
}
