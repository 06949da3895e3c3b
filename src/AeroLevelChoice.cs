/*
 * Carries the chosen level, game version and tutorial flag across scene loads by not being
 * destroyed on load.
 */
using UnityEngine;

public class AeroLevelChoice : MonoBehaviour {
	
	public enum AeroGameVersion  {Luggage, LifeVest}
	
	public int chosenLevel;
	public AeroGameVersion gameVersion;
	public bool preceededByTutorial;
		
	void Start () {
		DontDestroyOnLoad (this);
	}
}
