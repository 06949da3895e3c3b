/*
 * Static front end over Unity's Social API with Google Play Games activated as the platform.
 * Sign-in outcome is remembered in the SocialAuthenticated preference: 0 untried, 1 signed in, 2
 * failed. At startup sign-in is attempted unless the last attempt failed.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class SocialWrapper : MonoBehaviour {

	/// <summary>
	/// Blocks a second sign-in request while a callback is pending.
	/// </summary>
	private static bool waitingForAuthentication = false;

	public static bool Authenticated {
		get {
			return Social.localUser.authenticated;
		}
	}

	// Use this for initialization
	void Awake () {
		PlayGamesPlatform.Activate ();
		AuthenticateAtStart ();
	}

	public static void AuthenticateAtStart() {
		switch (PlayerPrefs.GetInt ("SocialAuthenticated", 0)) {
		case 0: // 1st time
			Authenticate ();
			break;
		case 1: // Authenticated
			Authenticate ();
			break;
		case 2: // Unauthenticated
			break;
		}
	}

	public static void Authenticate() {
		// A failed result stores 2, which stops the automatic attempt on later launches until a
		// manual sign-in succeeds.
		if (!waitingForAuthentication && !(Social.localUser.authenticated)) {
			waitingForAuthentication = true;
			Social.localUser.Authenticate ((bool result) => {
				if (result) {
					PlayerPrefs.SetInt ("SocialAuthenticated", 1);
				} else {
					PlayerPrefs.SetInt ("SocialAuthenticated", 2);
				}
				waitingForAuthentication = false;
			});
		}
	}

	/// <summary>
	/// Only logs the outcome; UnlockAchievement likewise reports 100 percent progress and logs the
	/// result.
	/// </summary>
	public static void ReportLeaderboardScore(string board, long score) {
		Social.ReportScore (score, board, (bool result) => {
			if(result)
			{
				Debug.Log("Success Post");
			}
			else
			{
				Debug.Log("Failed Post");
			}
		});
	}

	public static void UnlockAchievement(string achievementID) {
		Social.ReportProgress (achievementID, 100.0f, (bool result) => {
			if(result)
			{
				Debug.Log("Success Ack");
			}
			else
			{
				Debug.Log("Failed Ack");
			}
		});
	}

	public static void ShowLeaderboardUI() {
		Social.ShowLeaderboardUI ();
	}

	public static void ShowAchievementsUI() {
		Social.ShowAchievementsUI();
	}

	/// <summary>
	/// Empty string when not signed in.
	/// </summary>
	public static string GetPlayerID() {
		if (Social.localUser.authenticated)
			return Social.localUser.id;
		return string.Empty;
	}
}
