/*
 * Randomizes its AudioSource on Start: start time anywhere in the clip, pitch between 0.85 and
 * 1.15, volume 0.8.
 */
using UnityEngine;

public class AircraftSoundEffects : MonoBehaviour {

	AudioSource audio;
	float volumeReducer = 0.8f;

	public AircraftSoundEffects () {
	}

	void Start () {
		audio = GetComponent<AudioSource> ();
		audio.time = Random.Range (0.0f, audio.clip.length);
		audio.pitch = Random.Range (-0.15f, 0.15f) + 1.0f;
		audio.volume = volumeReducer;
	}
	
	void Update () {
	}
}
