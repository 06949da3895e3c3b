/*
 * Tracks passengers inside this trigger volume and, each frame, counts them by current behavior
 * and by isFemale. It then drives one child AeroAudioSource per category: a nonzero count sets
 * that source's volume and a zero count stops it. The child sources are looked up by name at
 * Start, in the same order as audioSourcePrefixes.
 */
using UnityEngine;
using System.Collections.Generic;

public class AeroAudioZone : MonoBehaviour {

	private AeroAudioSource[] aeroAudioSources;
	private List<Passenger> insidePassengers;
	private int[] soundCount;

	/// <summary>
	/// Order matters: Update writes soundCount by fixed index (0-4 female, 5-9 male, 10 object),
	/// and each entry plus "AudioSource" must name a direct child.
	/// </summary>
	private readonly string[] audioSourcePrefixes = new string[]{
		"FEffort",
		"FHurt",
		"FMumbling",
		"FScared",
		"FWrongInflate",
		"MEffort",
		"MHurt",
		"MMumbling",
		"MScared",
		"MWrongInflate",
		"OEffort"
	};
	
	void Start () {
		aeroAudioSources = new AeroAudioSource[audioSourcePrefixes.Length];
       	for (int i = 0; i < audioSourcePrefixes.Length; i++)
           	aeroAudioSources[i] = transform.Find(audioSourcePrefixes[i] + "AudioSource").GetComponent<AeroAudioSource>();

		insidePassengers = new List<Passenger>();
	}
	
	void Update () {
		// A fresh array each frame lets categories with no passengers fall back to zero, so their
		// sources are stopped below.
		soundCount = new int[audioSourcePrefixes.Length];

		foreach(Passenger pass in insidePassengers){
			if(pass.currentLeafBehavior != null){
				if(pass.currentLeafBehavior.Name == "TakeLuggage" && !pass.hasLuggage){
					if(pass.isFemale)
						soundCount[0]++;
					else
						soundCount[5]++;
					
					// Every passenger taking luggage also counts toward the object sound, whatever
					// their sex.
					soundCount[10]++;
				} else if(pass.currentLeafBehavior.Name == "StandUp" && pass.hasSeatBeltFastened){
					if(pass.isFemale)
						soundCount[1]++;
					else
						soundCount[6]++;
				} else if((pass.currentLeafBehavior.Name == "ThinkAbout" ||
					pass.currentLeafBehavior.Name == "IdleHesitating" ||
					pass.currentLeafBehavior.Name == "Wait")){
					
					if(pass.isFemale)
						soundCount[2]++;
					else
						soundCount[7]++;
				} else if(pass.currentLeafBehavior.Name == "IdleScared"){
					if(pass.isFemale)
						soundCount[3]++;
					else
						soundCount[8]++;
				} else if(pass.currentLeafBehavior.Name == "InflateLifeVest"){
					if(pass.isFemale)
						soundCount[4]++;
					else
						soundCount[9]++;
				}
			}
		}

		for(int i = 0; i < soundCount.Length; i++){
            // Volume is 0.5 plus count/5, capped at 1: one passenger gives 0.7, two give 0.9,
            // three or more give 1.
            if(soundCount[i] > 0)
                aeroAudioSources[i].SetVolume(Mathf.Min(0.5f + soundCount[i]/5f, 1f));
            else
                aeroAudioSources[i].Stop();
		}
	}

	void OnTriggerEnter(Collider other){
		Passenger pass = other.GetComponent<Passenger>();
		if(pass)
			insidePassengers.Add(pass);
	}

	void OnTriggerExit(Collider other){
		Passenger pass = other.GetComponent<Passenger>();
		if(pass)
			insidePassengers.Remove(pass);
	}
}
