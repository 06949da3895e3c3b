/*
 * Plays random clips from a Resources folder chosen by this object's name, only while its volume
 * is above zero, waiting betweenSoundsDelay seconds after each clip ends before picking the next.
 * SetVolume switches playback on, and Stop silences it and resets the wait.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AeroAudioSource : MonoBehaviour {
	
	public AudioSource audioSource;
	public float betweenSoundsDelay;
	public float timeSinceLastClip;
	
	private AudioClip[] audioClips;
	
	protected virtual void Start () {
		audioSource = GetComponent<AudioSource>();
		
		// Starts the wait as already elapsed, so the first clip plays at once.
		timeSinceLastClip = betweenSoundsDelay;
		
		string sex;
		if(name.Substring(0, 1) == "M")
			sex = "Male";
		else if(name.Substring(0, 1) == "F")
			sex = "Female";
		else
			sex = "Object";
		
		// Drops the first letter and the last 11 characters, e.g. "MHurtAudioSource" (16 chars)
		// gives Substring(1, 4) = "Hurt".
		string soundType = name.Substring(1, name.Length - 12);
		
		audioClips = Resources.LoadAll<AudioClip>("Sounds/AeroSims/" + sex + "/" + soundType);
	}
	
	void Update () {
		if(audioSource.volume > 0 && !audioSource.isPlaying){
			if(timeSinceLastClip >= betweenSoundsDelay){
				audioSource.clip = audioClips[Random.Range(0, audioClips.Length)];
				audioSource.Play();
				timeSinceLastClip = 0;
			} else {
				timeSinceLastClip += Time.deltaTime;
			}
		}
	}

	public void SetVolume(float volume){
		audioSource.volume = volume;
	}

	public void Stop(){
		timeSinceLastClip = betweenSoundsDelay;
		audioSource.volume = 0;
		audioSource.Stop();
	}
}
