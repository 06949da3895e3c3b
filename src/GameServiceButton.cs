/*
 * Shows the Active or Deactive child panel to match the game-service sign-in state and forwards
 * button presses to SocialWrapper.
 */
using UnityEngine;

public class GameServiceButton : MonoBehaviour {
	
	public Sprite androidIcon;
	public Sprite iosIcon;

	private GameObject activePanel;
	private GameObject deactivePanel;

	// Use this for initialization
	void Start () {
		// The android icon is assigned whatever the platform.
		ASUtility.RecursiveSearch (transform, "ButtonImage").GetComponent<UnityEngine.UI.Image> ().sprite = androidIcon;
		activePanel = ASUtility.RecursiveSearch (transform, "Active").gameObject;
		deactivePanel = ASUtility.RecursiveSearch (transform, "Deactive").gameObject;
	}

	/// <summary>
	/// Starts false, so while the player is signed out the panels keep their scene state until
	/// sign-in first succeeds.
	/// </summary>
	private bool preState;
	void Update() {
		if (SocialWrapper.Authenticated != preState) {
			if (SocialWrapper.Authenticated) {
				activePanel.SetActive (true);
				deactivePanel.SetActive (false);
			} else {
				activePanel.SetActive (false);
				deactivePanel.SetActive (true);
			}
			preState = SocialWrapper.Authenticated;
		}
	}

	public void AuthenticateGameService() {
		SocialWrapper.Authenticate();
	}

	public void ShowLeaderboardUI() {
		SocialWrapper.ShowLeaderboardUI ();
	}

	public void ShowAchievementsUI() {
		SocialWrapper.ShowAchievementsUI ();
	}
}
