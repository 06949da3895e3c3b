/*
 * Plays result-panel sounds loaded at Start: a jingle for completion. The error and time checks
 * play a jingle if an active object named Star2 or Star3 is present, and a pop otherwise.
 */
using UnityEngine;

public class AeroResultPanelEvents : MonoBehaviour {
		
	private AudioSource myAudioSource;
	private AudioClip starAudioClip;
	private AudioClip noStarAudioClip;
	
	void Start () {
		myAudioSource = GetComponent<AudioSource>();
		starAudioClip = Resources.Load<AudioClip>("Sounds/AeroSims/Jingle");
		noStarAudioClip = Resources.Load<AudioClip>("Sounds/AeroSims/Pop");
	}
	
	public void PlayCompleteSound(){
		myAudioSource.PlayOneShot(starAudioClip);
	}
	
	public void PlayErrorSound(){
		if(GameObject.Find("Star2"))
			myAudioSource.PlayOneShot(starAudioClip);
		else
			myAudioSource.PlayOneShot(noStarAudioClip);
	}

	public void PlayTimeSound(){
		if(GameObject.Find("Star3"))
			myAudioSource.PlayOneShot(starAudioClip);
		else
			myAudioSource.PlayOneShot(noStarAudioClip);
	}
}
