/*
 * Plays the assigned clip once on the assigned AudioSource through PlayAudio.
 */
using UnityEngine;

public class AircraftFlyingSoudEffect : MonoBehaviour {
    public AudioSource audio;
    public AudioClip clip;

	public AircraftFlyingSoudEffect () {
	}

    public void PlayAudio () {
        audio.PlayOneShot(clip);
    }
}
