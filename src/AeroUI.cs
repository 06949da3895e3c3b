/*
 * Drives the heads-up display, pause, result and fail screens of one evacuation level, and reads
 * all progress from the shared SimulationManager singleton instead of keeping its own counts.
 * Start looks up every panel by child path, loads audio from Resources and starts the simulation,
 * and it must run before Update. Each frame, Update refreshes the clock, the evacuated percentage
 * and the error icons, fires one-shot time warnings, and toggles left and right reminders from
 * either luggage zones or a physics box query. UI events enter through HandleClick, which swaps a
 * tapped passenger's behaviour, and ButtonClicked, which dispatches on the button's GameObject
 * name. ShowResults and ShowFailPanel end the level by hiding the info panel and pause button, and
 * every path out of the scene resets Time.timeScale and, if paused, closes the logger session
 * before fading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// Manages the UI of the aeronautical simulation. In particular, pause menu, level completed screen,
/// generic and ingame info panels and the in-game reminder panel.
/// </summary>
public class AeroUI : MonoBehaviour {
	
	// Canvases
	public bool useItalian;
	
	// Panels
	private GameObject resultPanel;
	private GameObject infoPanel;
	private GameObject pauseButton;
	private GameObject failPanel;
	private GameObject pausePanel;

	// Texts and images
	private GameObject leftWarning;
	private GameObject rightWarning;
	private GameObject lastSelectedGameObject;
	private Passenger lastSelectedPassenger;
	private int uiLayer;

	// Global progressive vars
	private float maxTime;

	// Info panel vars
	private Text fixButtonText;
	private Text timeElapsedText;
	private Text passengersToSaveText;
	private Text passengersPercentageSavedText;
	private Image clockInsidePanel;
	private Image savedInsidePanel;
	private Text errorCountText;
	/// <summary>
	/// Five error icons, filled in Start from Panel0 to Panel4; Update enables the first N of them,
	/// where N is the current error count for the game version.
	/// </summary>
	private Image[] errorInsidePanels;

	// Ae references
	private AeroController myAeroController;

	// Audio
	private AudioSource aero2DFeedback;
	/// <summary>
	/// These clips are loaded from Resources in Start and all play through aero2DFeedback. The
	/// array fields pick a random entry on each use, so each of those folders needs at least one
	/// clip.
	/// </summary>
	private AudioClip unfastenAudioClip;
	private AudioClip inflateAudioClip;
	private AudioClip successAudioClip;
	private AudioClip dingAudioClip;
	private AudioClip[] dropAudioClips;
	private AudioClip[] maleReliefAudioClips;
	private AudioClip[] maleRealizingAudioClips;
	private AudioClip[] maleStoppingErrorAudioClips;
	private AudioClip[] femaleReliefAudioClips;
	private AudioClip[] femaleRealizingAudioClips;
	private AudioClip[] femaleStoppingErrorAudioClips;
	private AudioClip clickAudioClip;

	// Warnings triggered
	private bool firstTimeWarningTriggered;
	/// <summary>
	/// Together with firstTimeWarningTriggered, each flag latches once its time warning has fired,
	/// so each warning plays at most once per scene load; Start clears them all.
	/// </summary>
	private bool secondTimeWarningTriggered;
	private bool thirdTimeWarningTriggered;
	private bool finalTimeWarningTriggered;
	private Animator infoPanelAnimator;
	private AudioClip clockTickAudioClip;
	private AudioClip timeUpAudioClip;

	// Instructions panels
	private int currentInstructionPanel;
	private const int lastInstructionPanel = 3;

	/// <summary>
	/// Bit mask holding only the InteractiveItems layer, used by the life vest box queries in
	/// Update.
	/// </summary>
	private LayerMask interactiveItemsLayerMask;
	// Check if the life vests and the lifevests packages are touching the camera left point
	private Vector3 cameraLeftPoint;
	// Check if the life vests and the lifevests packages are touching the camera right point
	private Vector3 cameraRightPoint;
	// Half size of the box representing the space around the camera used to check if there are any life vests we have to show the left warning for
	private Vector3 iiBoxHalfSize;
	// Position of the center of the box representing the space around the camera used to check if there are any life vests we have to show the left warning for
	private Vector3 iiBoxPosition;
	/// <summary>
	/// Luggage detection zones found once in Start, so zones created after that are not in this
	/// array.
	/// </summary>
	private AeroDetectLuggage[] aeroDetectLuggageZones;

	// Stars
	public Sprite fullStar;

	// Reward
	private const float scoreToRewardDiv = 50f;

	/// <summary>
	/// Resolves every UI element by child name under this canvas, so renaming a child in the scene
	/// breaks the matching Find here. Panels are looked up and then hidden; infoPanel and
	/// pauseButton are switched back on further down once setup is done.
	/// </summary>
	void Start(){
		DBManager.sendData();
		// Setting up the canvases
		resultPanel = transform.Find("ResultPanel").gameObject;
		// Only these labels and the fail title are localized; every other text this class writes
		// later is English whatever useItalian holds.
		if (useItalian) {
			resultPanel.transform.Find("TitleText").GetComponent<Text> ().text = "LIVELLO COMPLETATO!";
			resultPanel.transform.Find("FinalText").GetComponent<Text> ().text = "PUNTEGGIO FINALE!";
			resultPanel.transform.Find("BaseText").GetComponent<Text> ().text = "Punteggio livello";
		}
		resultPanel.SetActive(false);

		pauseButton = transform.Find("PauseButton").gameObject;
		pauseButton.SetActive(false);
		pausePanel = transform.Find("PausePanel").gameObject;
		pausePanel.SetActive(false);

		failPanel = transform.Find("FailPanel").gameObject;
		if (useItalian) {
			failPanel.transform.Find("TitleText").GetComponent<Text> ().text = "LIVELLO FALLITO!";
		}
		failPanel.SetActive(false);

		infoPanel = transform.Find("InfoPanel").gameObject;

		// Setting up the info panel texts
		savedInsidePanel = infoPanel.transform.Find("SavedOutsidePanel/SavedInsidePanel").GetComponent<Image>();
		savedInsidePanel.fillAmount = 0;

		// Panel0 to Panel4 must exist under the error group; a missing one makes Find return null
		// and the GetComponent call throw.
		errorInsidePanels = new Image[5];
		for (int i = 0; i < errorInsidePanels.Length; i++) {
			errorInsidePanels[i] = infoPanel.transform.Find("ErrorOutsidePanel/HorizontalGroupPanel/Panel" + i + "/ErrorInsidePanel").GetComponent<Image>();
		}

		clockInsidePanel = infoPanel.transform.Find("ClockOutsidePanel/ClockInsidePanel").GetComponent<Image>();
		// The clock starts full, and Update drains it as secondsElapsed approaches maxTime.
		clockInsidePanel.fillAmount = 1;

		infoPanelAnimator = infoPanel.GetComponent<Animator>();

		timeElapsedText = infoPanel.transform.Find("ClockOutsidePanel/ClockText").GetComponent<Text>();
		passengersPercentageSavedText = infoPanel.transform.Find("SavedOutsidePanel/SavedPercentText").GetComponent<Text>();
		errorCountText = infoPanel.transform.Find("ErrorOutsidePanel/ErrorPercentText").GetComponent<Text>();

		infoPanel.SetActive(false);

		// Setting up the in game reminder panels
		leftWarning = transform.Find("LeftWarning").gameObject;
		leftWarning.SetActive(false);
		rightWarning = transform.Find("RightWarning").gameObject;
		rightWarning.SetActive(false);

		uiLayer = LayerMask.NameToLayer("UI");

		// Audio
		myAeroController = Camera.main.GetComponent<AeroController>();
		// GameObject.Find only sees active objects, so Aero2DFeedback must be active in the scene
		// when Start runs.
		aero2DFeedback = GameObject.Find("Aero2DFeedback").GetComponent<AudioSource>();
		unfastenAudioClip = Resources.Load<AudioClip>("Sounds/AeroSims/Object/Unfasten");
		inflateAudioClip = Resources.Load<AudioClip>("Sounds/AeroSims/Object/Inflate/InflateLifeVest");
		dropAudioClips = Resources.LoadAll<AudioClip>("Sounds/AeroSims/Object/LuggageDrop");
		maleRealizingAudioClips = Resources.LoadAll<AudioClip>("Sounds/AeroSims/Male/Realizing");
		maleReliefAudioClips = Resources.LoadAll<AudioClip>("Sounds/AeroSims/Male/Relief");
		maleStoppingErrorAudioClips = Resources.LoadAll<AudioClip>("Sounds/AeroSims/Male/StoppingError");
		femaleRealizingAudioClips = Resources.LoadAll<AudioClip>("Sounds/AeroSims/Female/Realizing");
		femaleReliefAudioClips = Resources.LoadAll<AudioClip>("Sounds/AeroSims/Female/Relief");
		femaleStoppingErrorAudioClips = Resources.LoadAll<AudioClip>("Sounds/AeroSims/Female/StoppingError");
		clickAudioClip = Resources.Load<AudioClip>("Sounds/AeroSims/Click_Active");
		clockTickAudioClip = Resources.Load<AudioClip>("Sounds/AeroSims/ClockTick");
		timeUpAudioClip = Resources.Load<AudioClip>("Sounds/AeroSims/TimeUp");
		successAudioClip = Resources.Load<AudioClip>("Sounds/AeroSims/Unlock");
		dingAudioClip = Resources.Load<AudioClip>("Sounds/AeroSims/Ding");

		// Warnings
		firstTimeWarningTriggered = false;
		secondTimeWarningTriggered = false;
		thirdTimeWarningTriggered = false;
		finalTimeWarningTriggered = false;

		// Activating UI elements
		pauseButton.SetActive(true);
		infoPanel.SetActive(true);

		// Setup warnings
		interactiveItemsLayerMask = new LayerMask();
		// Shifting 1 by the layer index gives a mask with only that layer's bit set.
		interactiveItemsLayerMask = 1 << LayerMask.NameToLayer("InteractiveItems");

		// Viewport x values 0 and 1 are the left and right screen edges at mid height, 13.1 units
		// in front of the camera. Update converts them to world space every frame and uses only
		// the resulting z coordinate.
		cameraLeftPoint = new Vector3(0, 0.5f, 13.1f);
		cameraRightPoint = new Vector3(1, 0.5f, 13.1f);

		// Only x and y of this box stay fixed; Update overwrites its z centre and z half size each
		// frame. With these values the box covers x from -2.5 to 2.5 and y from 3.5 to 6.5.
		iiBoxPosition = new Vector3(0, 5, 0);
		iiBoxHalfSize = new Vector3(2.5f, 1.5f, 100);

		aeroDetectLuggageZones = FindObjectsOfType<AeroDetectLuggage>();

		// Start simulation
		SimulationManager.simulationManagerInstance.StartSimulation();

		// Start message
		Transform StartMessageTransform = transform.Find("Start message");
		// The start banner is optional. When present, its sprite is the chosenLevel-th entry of
		// the sprites under GUI/AS Levels, so that folder needs more entries than the highest
		// level index.
		if (StartMessageTransform) {
			StartMessageTransform.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("GUI/AS Levels") [SimulationManager.simulationManagerInstance.chosenLevel];
			StartMessageTransform.GetComponent<Animator>().SetTrigger("Show");
		}
	}

	/// <summary>
	/// Updates the info in the panel, handles warnings triggering and window closing.
	/// </summary>
	void Update() {
		// Escape acts on the topmost screen: on the result panel it exits, on the pause panel it
		// resumes, and otherwise it pauses while the pause button is visible. When the fail panel
		// is up the pause button is hidden, so Escape does nothing.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (resultPanel.activeSelf) {
				ExitGame();
			} else if (pausePanel.activeSelf) {
				ResumeGame();
			} else if (pauseButton.activeSelf) {
				PauseGame();
			}
		}

		GameObject clickedObject = EventSystem.current.currentSelectedGameObject;
		
		// Everything in this block reads live counts from SimulationManager, and nothing is cached
		// between frames.
		if (infoPanel.activeSelf) {
			// Clock
			int minutes = (int)SimulationManager.simulationManagerInstance.secondsElapsed / 60;
			// The cast applies before the division, so 125.7 seconds becomes 125, which gives 2
			// minutes and 5 seconds, shown as 02:05.
			int seconds = (int)SimulationManager.simulationManagerInstance.secondsElapsed % 60;

			timeElapsedText.text = minutes.ToString("00") + ":" + seconds.ToString("00");
			// Percentage of passengers no longer waiting to evacuate, truncated to an int. For
			// example, 20 passengers with 5 still in passengersToEvacuate gives 15 / 20 * 100 =
			// 75, shown as 75% evacuated.
			passengersPercentageSavedText.text = (int)((float)(SimulationManager.simulationManagerInstance.passengers.Length - SimulationManager.simulationManagerInstance.passengersToEvacuate.Count) / SimulationManager.simulationManagerInstance.passengers.Length * 100) + "% evacuated";

			if (SimulationManager.simulationManagerInstance.gameVersion == AeroLevelChoice.AeroGameVersion.Luggage) {
				errorCountText.text = SimulationManager.simulationManagerInstance.exitLuggages + " bags missed";
			} else {
				// The two ints are added before the string is appended, so 2 missing and 1 not
				// inflated shows as 3 uninflated life vests.
				errorCountText.text = SimulationManager.simulationManagerInstance.missingLifeVests + SimulationManager.simulationManagerInstance.notInflatedLifeVests + " uninflated life vests";
			}
			
			// Saved
			savedInsidePanel.fillAmount = 1 - (float)SimulationManager.simulationManagerInstance.passengersToEvacuate.Count / SimulationManager.simulationManagerInstance.passengers.Length;
			
			// Errors
			for (int i = 0; i < errorInsidePanels.Length; i++) {
				// With 3 errors, icons 0, 1 and 2 are enabled. Counts above five just enable all
				// five icons.
				if (SimulationManager.simulationManagerInstance.gameVersion == AeroLevelChoice.AeroGameVersion.Luggage) {
					errorInsidePanels[i].enabled = i < SimulationManager.simulationManagerInstance.exitLuggages;
				} else {
					errorInsidePanels[i].enabled = i < SimulationManager.simulationManagerInstance.missingLifeVests + SimulationManager.simulationManagerInstance.notInflatedLifeVests;
				}
			}

			// Clock fillamount
			clockInsidePanel.fillAmount = (1 - SimulationManager.simulationManagerInstance.secondsElapsed / SimulationManager.simulationManagerInstance.maxTime);
			
			// Above one half, the tint moves from the shared middle colour at 0.5 toward the
			// second colour as the fill nears 1. Below one half, it moves from a third colour at
			// zero toward that same middle colour at 0.5, so the tint is continuous at the
			// midpoint.
			if (clockInsidePanel.fillAmount > 0.5f) {
				clockInsidePanel.color = Color.Lerp(new Color(0.8984375f, 0.8984375f, 0.1015625f), new Color(0.56981134f, 0.7265625f, 0.19921875f), (clockInsidePanel.fillAmount - 0.5f) / 0.5f);
			} else {
				clockInsidePanel.color = Color.Lerp(new Color(0.78125f, 0.390625f, 0.27734375f), new Color(0.8984375f, 0.8984375f, 0.1015625f), clockInsidePanel.fillAmount / 0.5f);
			}

			// Warnings
			if (!firstTimeWarningTriggered) {
				// Because this is an else-if chain, at most one warning fires per frame. The first
				// fires on the first frame the info panel is active, whatever the time. The next
				// two fire once elapsed time reaches 50% and 75% of maxTime, and the last, which
				// flashes without a tick sound, fires within 2 seconds of maxTime. With maxTime
				// 120, these fire at 60, 90 and 118 seconds.
				firstTimeWarningTriggered = true;
				aero2DFeedback.PlayOneShot(clockTickAudioClip);
				StartCoroutine(FlashInfoPanel());
			} else if (!secondTimeWarningTriggered && SimulationManager.simulationManagerInstance.secondsElapsed / SimulationManager.simulationManagerInstance.maxTime >= 0.5f) {
				secondTimeWarningTriggered = true;
				aero2DFeedback.PlayOneShot(clockTickAudioClip);
				StartCoroutine(FlashInfoPanel());
			} else if (!thirdTimeWarningTriggered && SimulationManager.simulationManagerInstance.secondsElapsed / SimulationManager.simulationManagerInstance.maxTime >= 0.75f) {
				thirdTimeWarningTriggered = true;
				aero2DFeedback.PlayOneShot(clockTickAudioClip);
				StartCoroutine(FlashInfoPanel());
			} else if (!finalTimeWarningTriggered && SimulationManager.simulationManagerInstance.secondsElapsed >= SimulationManager.simulationManagerInstance.maxTime - 2) {
				finalTimeWarningTriggered = true;
				StartCoroutine(FlashInfoPanel());
			}
		}

		// Here we check if there are any luggages or life vests to the left or to the right of the player and enable and disable the respective warning accordingly.
		if (SimulationManager.simulationManagerInstance.gameVersion != AeroLevelChoice.AeroGameVersion.LifeVest) {
			// Check left
			leftWarning.SetActive(false);
			// Both reminders are cleared and re-evaluated every frame, so each one shows only
			// while its condition holds. A zone counts as left of the view when its z is below the
			// world z of the left screen edge and it still holds luggage, and the loop stops at
			// the first match.
			float cameraLeftPointZ = Camera.main.ViewportToWorldPoint(cameraLeftPoint).z;
			for (int i = 0; i < aeroDetectLuggageZones.Length; i++) {
				if (aeroDetectLuggageZones[i].myPosition.z < cameraLeftPointZ && aeroDetectLuggageZones[i].HasLuggageInside()) {
					leftWarning.SetActive(true);
					break;
				}
			}

			// Check right
			rightWarning.SetActive(false);
			// Mirror of the left check: a zone triggers the right reminder when its z is beyond
			// the right screen edge's world z.
			float cameraRightPointZ = Camera.main.ViewportToWorldPoint(cameraRightPoint).z;
			for (int i = 0; i < aeroDetectLuggageZones.Length; i++) {
				if (aeroDetectLuggageZones[i].myPosition.z > cameraRightPointZ && aeroDetectLuggageZones[i].HasLuggageInside()) {
					rightWarning.SetActive(true);
					break;
				}
			}
		} else {
			// Life vest levels query physics instead of zones, using a box that reaches from the
			// left screen edge back to z = -13. With leftBoundwards = -3, triggerDimension is 10,
			// the centre z is -8 and the half size is 5, so the box spans z -13 to -3.
			float leftBoundwards = Camera.main.ViewportToWorldPoint(cameraLeftPoint).z;
			float triggerDimension = leftBoundwards + 13;
			iiBoxPosition.z = leftBoundwards - triggerDimension / 2;
			iiBoxHalfSize.z = triggerDimension / 2;
			// Triggers are ignored, so only non-trigger colliders on the InteractiveItems layer
			// light the reminder.
			leftWarning.SetActive(Physics.CheckBox(iiBoxPosition, iiBoxHalfSize, Quaternion.identity, interactiveItemsLayerMask, QueryTriggerInteraction.Ignore));

			float rightBoundwards = Camera.main.ViewportToWorldPoint(cameraRightPoint).z;
			// The right box spans from the right screen edge up to z = 14. With rightBoundwards =
			// 4, triggerDimension is 10, the centre is 9 and the half size is 5, covering z 4 to
			// 14.
			triggerDimension = 14 - rightBoundwards;
			iiBoxPosition.z = rightBoundwards + triggerDimension / 2;
			iiBoxHalfSize.z = triggerDimension / 2;
			rightWarning.SetActive(Physics.CheckBox(iiBoxPosition, iiBoxHalfSize, Quaternion.identity, interactiveItemsLayerMask, QueryTriggerInteraction.Ignore));
		}
	}

	/// <summary>
	/// Holds the Flash animator bool on for three seconds. WaitForSeconds uses scaled time, so the
	/// wait stalls while the game is paused. Both ends recheck that the panel is active and the
	/// animator exists, because a level end can hide the panel during the wait.
	/// </summary>
	IEnumerator FlashInfoPanel() {
		if (infoPanel.activeSelf && infoPanelAnimator) {
			infoPanelAnimator.SetBool("Flash", true);
		}
		yield return new WaitForSeconds(3);
		if (infoPanel.activeSelf && infoPanelAnimator) {
			infoPanelAnimator.SetBool("Flash", false);
		}
	}
	
	/// <summary>
	/// Shows the results of the gameplay round and calculate the score for it.
	/// </summary>
	/// <param name="totalPassengers">Total number of passengers.</param>
	/// <param name="exitLuggages">Number of passengers exiting with luggage.</param>
	/// <param name="missingLifeVest">Number of passengers that did not take the life vest.</param>
	/// <param name="lifeVestsNotInflated">Number of passengers that did not inflate the life vest.</param>
	/// <param name="secondsLeft">Seconds left when the level ended.</param>
	/// <param name="finalScore">Final score of the level.</param>
	/// <param name="timeStar">Whether the time star was earned.</param>
	/// <param name="errorStar">Whether the error star was earned.</param>
	public void ShowResults(int totalPassengers, int exitLuggages, int missingLifeVest, int lifeVestsNotInflated, int secondsLeft, int finalScore, bool timeStar, bool errorStar) {
		// Results panel elements declaration
		pauseButton.SetActive(false);
		// Share of all passengers left after subtracting the three error counts. For example, 20
		// passengers with 2 luggage, 1 missing vest and 1 uninflated gives 16 / 20 * 100 = 80.
		resultPanel.transform.Find("CorrectText").GetComponent<Text>().text = (int)((float)(totalPassengers - (exitLuggages + missingLifeVest + lifeVestsNotInflated)) / totalPassengers * 100) + "% passengers evacuated correctly";
		resultPanel.transform.Find("LuggagesText").GetComponent<Text>().text = exitLuggages + " passengers exited with luggage";
		resultPanel.transform.Find("NotTakenLifeVestText").GetComponent<Text>().text = missingLifeVest + " passengers did not take life vest";
		resultPanel.transform.Find("NotInflatedLifeVestText").GetComponent<Text>().text = lifeVestsNotInflated + " passengers did not inflate life vest";
		resultPanel.transform.Find("SavedTimeText").GetComponent<Text>().text = secondsLeft + " of 120 seconds left";
		resultPanel.transform.Find("FinalScoreText").GetComponent<Text>().text = finalScore.ToString();

		// Calculates cumulative score
		int totalScore = 0;
		// Sums the saved scores for levels 0 to 9 of the current game version from PlayerPrefs; a
		// level with no saved key adds 0.
		for (int i = 0; i <= 9; i++) {
			totalScore += PlayerPrefs.GetInt("AeroSims" + SimulationManager.simulationManagerInstance.gameVersion.ToString() + "Level" + i + "Score", 0);
		}

		resultPanel.transform.Find("Background/BestLabel/Value").GetComponent<Text>().text = totalScore.ToString();

		// Disabling NextButton if this is the last level
		if (SimulationManager.simulationManagerInstance.levelChoiceGO) {
			// Next is offered only for level indexes below 9, and only when a level choice object
			// exists.
			resultPanel.transform.Find("NextButton").gameObject.SetActive(SimulationManager.simulationManagerInstance.chosenLevel < 9);
		} else {
			resultPanel.transform.Find("NextButton").gameObject.SetActive(false);
		}

		// Stars are only ever switched to the full sprite, so an unearned star keeps whatever
		// sprite the scene gave it.
		if (errorStar) {
			resultPanel.transform.Find("Star2").GetComponent<Image>().sprite = fullStar;
		}
		if (timeStar) {
			resultPanel.transform.Find("Star3").GetComponent<Image>().sprite = fullStar;
		}

		// Update panels, timers and warnings state
		infoPanel.SetActive(false);
		pauseButton.SetActive(false);
		resultPanel.SetActive(true);

		// The reward shrinks more for lower level indexes, because the divisor is (9 - level) / 3
		// + 1. A score of 1000 gives 1000 / 50 = 20 before scaling. At level 0 that becomes 20 / 4
		// = 5, at level 3 it becomes 20 / 3 truncated to 6, and at level 9 it stays 20.
		int reward = (int)(finalScore / scoreToRewardDiv / ((9 - SimulationManager.simulationManagerInstance.chosenLevel) / 3f + 1));

		// The panels are switched before the coroutine starts, so the count-up runs on a result
		// panel that is already visible.
		StartCoroutine(UpdateReward(reward));
	}

	/// <summary>
	/// Plays the success sound, triggers the texts-and-stars animation 0.2 s later, and after
	/// another 1.5 s credits the coins. It then copies CoinsManager's animated coin value into
	/// RewardNum every frame until that value reaches the target. With a reward of 0 the loop body
	/// never runs and the final text is written directly. These waits use scaled time, so they rely
	/// on timeScale not being 0 at level end.
	/// </summary>
	IEnumerator UpdateReward(int rewardToReach) {
		// Play success sound.
		aero2DFeedback.PlayOneShot(successAudioClip);
		yield return new WaitForSeconds(0.2f);
		resultPanel.GetComponent<Animator>().SetTrigger("ShowTextsAndStars");

		yield return new WaitForSeconds(1.5f);
		// Update reward texts.
		if (SimulationManager.simulationManagerInstance.gameVersion == AeroLevelChoice.AeroGameVersion.Luggage) {
			CoinsManager.Add(rewardToReach, AirSafetyWorldLogger.CoinSource.AirEvacLand, AeroSoundManager.instance.sfxActive);
		} else {
			CoinsManager.Add(rewardToReach, AirSafetyWorldLogger.CoinSource.AirEvacSea, AeroSoundManager.instance.sfxActive);
		}
		while (CoinsManager.GetCoinsAnim() < rewardToReach) {
			resultPanel.transform.Find("Reward/RewardNum").GetComponent<Text>().text = CoinsManager.GetCoinsAnim().ToString();
			yield return null;
		}
		// This final write makes the shown number exact even when the animated value steps past
		// the target.
		resultPanel.transform.Find("Reward/RewardNum").GetComponent<Text>().text = rewardToReach.ToString();
	}

	/// <summary>
	/// Shows the fail window.
	/// </summary>
	/// <param name="motivationText">Motivation text.</param>
	public void ShowFailPanel(string motivationText) {
		// Shows the fail screen with the given reason and the same ten-level saved score total as
		// the result screen. Hiding the pause button here also disables the Escape handling in
		// Update.
		aero2DFeedback.PlayOneShot(timeUpAudioClip);
		failPanel.transform.Find("FailMotivationText").GetComponent<Text>().text = motivationText;
		int totalScore = 0;
		for (int i = 0; i <= 9; i++) {
			totalScore += PlayerPrefs.GetInt("AeroSims" + SimulationManager.simulationManagerInstance.gameVersion.ToString() + "Level" + i + "Score", 0);
		}

		failPanel.transform.Find("Background/BestLabel/Value").GetComponent<Text>().text = totalScore.ToString();

		infoPanel.SetActive(false);
		pauseButton.SetActive(false);
		failPanel.SetActive(true);

		// Reports a zero-coin reward, choosing the land or sea source by the same rule as
		// UpdateReward.
		if (SimulationManager.simulationManagerInstance.gameVersion == AeroLevelChoice.AeroGameVersion.Luggage) {
			CoinsManager.Add(0, AirSafetyWorldLogger.CoinSource.AirEvacLand, AeroSoundManager.instance.sfxActive);
		} else {
			CoinsManager.Add(0, AirSafetyWorldLogger.CoinSource.AirEvacSea, AeroSoundManager.instance.sfxActive);
		}
	}

	/// <summary>
	/// Deals with the click on passengers.
	/// </summary>
	public void HandleClick() {
		// Reads the tapped passenger from the current UI selection, so the selected object must
		// carry a Passenger component. The cases are tested in order and only the first match
		// runs. Behaviour names are matched by substring, so a name containing several keys takes
		// the earliest branch.
		lastSelectedGameObject = EventSystem.current.currentSelectedGameObject;
		lastSelectedPassenger = lastSelectedGameObject.GetComponent<Passenger>();

		// The destination is captured before the old behaviour is destroyed, so the replacement
		// behaviour heads to the same target. The original behaviour is also kept so the end of
		// the method can tell whether the tap replaced it.
		string target = lastSelectedPassenger.mainBehavior.target;
		ElevaidBehavior tappedBehavior = lastSelectedPassenger.mainBehavior;

		// Has luggage but not fastened
		if (lastSelectedPassenger.hasLuggage) {
			// A passenger with hasLuggage set gets the ExitPlane_DropLuggage behaviour, and a
			// random drop sound plays.
			if (lastSelectedPassenger.mainBehavior) {
				lastSelectedPassenger.mainBehavior.SafelyDestroy();
			}
			lastSelectedPassenger.mainBehavior = BehaviorManager.behaviorManagerInstance.AddElevaidBehavior(lastSelectedPassenger.gameObject,"ExitPlane_DropLuggage",target);
			aero2DFeedback.PlayOneShot(dropAudioClips[Random.Range(0, dropAudioClips.Length)]);
		}
		// Has luggage and fastened
		else if (lastSelectedPassenger.mainBehavior.behaviorName.Contains("WithLuggage")) {
			// Each branch follows the same pattern: destroy the current behaviour if it still
			// exists, then attach a new one through BehaviorManager with the saved target.
			if (lastSelectedPassenger.mainBehavior) {
				lastSelectedPassenger.mainBehavior.SafelyDestroy();
			}
			lastSelectedPassenger.mainBehavior = BehaviorManager.behaviorManagerInstance.AddElevaidBehavior(lastSelectedPassenger.gameObject,"ExitPlane",target);
			aero2DFeedback.PlayOneShot(dropAudioClips[Random.Range(0, dropAudioClips.Length)]);
		}
		// Stopping to inflate when not requested to do so
		else if (lastSelectedPassenger.mainBehavior.behaviorName.Contains("InflateAfterAisle")) {
			if (lastSelectedPassenger.mainBehavior) {
				lastSelectedPassenger.mainBehavior.SafelyDestroy();
			}
			lastSelectedPassenger.mainBehavior = BehaviorManager.behaviorManagerInstance.AddElevaidBehavior(lastSelectedPassenger.gameObject,"ExitPlane",target);

			if (lastSelectedPassenger.isFemale) {
				aero2DFeedback.PlayOneShot(femaleRealizingAudioClips[Random.Range(0, femaleRealizingAudioClips.Length)]);
			} else {
				aero2DFeedback.PlayOneShot(maleRealizingAudioClips[Random.Range(0, maleRealizingAudioClips.Length)]);
			}

			// This count is subtracted from errorObservedFrequencies[4] when a paused session is
			// logged on retry or exit.
			SimulationManager.simulationManagerInstance.stoppedInflatingInside += 1;
		}
		// No life vest
		else if (lastSelectedPassenger.mainBehavior.behaviorName.Contains("NoLifeVest")) {
			if (lastSelectedPassenger.mainBehavior) {
				lastSelectedPassenger.mainBehavior.SafelyDestroy();
			}
			lastSelectedPassenger.mainBehavior = BehaviorManager.behaviorManagerInstance.AddElevaidBehavior(lastSelectedPassenger.gameObject,"ExitPlane",target);
			if (lastSelectedPassenger.isFemale) {
				aero2DFeedback.PlayOneShot(femaleRealizingAudioClips[Random.Range(0, femaleRealizingAudioClips.Length)]);
			} else {
				aero2DFeedback.PlayOneShot(maleRealizingAudioClips[Random.Range(0, maleRealizingAudioClips.Length)]);
			}
		}
		// No life vest inflation
		else if (lastSelectedPassenger.mainBehavior.behaviorName.Contains("NoInflate")) {
			if (lastSelectedPassenger.mainBehavior) {
				lastSelectedPassenger.mainBehavior.SafelyDestroy();
			}
			lastSelectedPassenger.mainBehavior = BehaviorManager.behaviorManagerInstance.AddElevaidBehavior(lastSelectedPassenger.gameObject,"ExitPlane",target);

			// The inflate clip is assigned to the source itself rather than played as a one-shot.
			// PlayDelayed then starts it after 1 second for targets whose name contains Overwing,
			// and otherwise at once.
			aero2DFeedback.clip = inflateAudioClip;

			// These lines are added just to delay the life vest inflation SFX in case the overwing exit is selected
			if (target.Contains("Overwing")) {
				aero2DFeedback.PlayDelayed(1);
			} else {
				aero2DFeedback.PlayDelayed(0);
			}
		}
		// Here the only remaining option is a passenger by default heading towards the exit so no changes are needed
		else if (!lastSelectedPassenger.IsOnSeatBlock()) {
			// Only passengers not on a seat block are redirected. A seated passenger reaching this
			// fallback keeps the same behaviour, so the check below leaves userSet unchanged.
			if (lastSelectedPassenger.mainBehavior) {
				lastSelectedPassenger.mainBehavior.SafelyDestroy();
			}
			lastSelectedPassenger.mainBehavior = BehaviorManager.behaviorManagerInstance.AddElevaidBehavior(lastSelectedPassenger.gameObject,"ExitPlane",target);
		}
		// A passenger whose behaviour the tap replaced no longer takes scripted events.
		if (lastSelectedPassenger.mainBehavior != tappedBehavior) {
			lastSelectedPassenger.userSet = true;
		}
	}

	/// <summary>
	/// Buttons callback. This method deals with the buttons present in the UI.
	/// </summary>
	public void ButtonClicked() {
		// Dispatches on the selected button's GameObject name, so scene button names must match
		// these case labels exactly; any other name only plays the click.
		GameObject clickedButton = EventSystem.current.currentSelectedGameObject;

		aero2DFeedback.PlayOneShot(clickAudioClip, 0.3f);

		switch (clickedButton.name) {
			case "RetryButton":						
				// Time.timeScale is global and persists across scene loads, so it is reset here to
				// keep the reloaded scene from starting frozen.
				Time.timeScale = 1;
				// The logging session is closed here only when gamePaused is true, and it is
				// resumed before it is stopped. The first figure is the percentage of passengers
				// out with no error: 20 passengers with 2 luggage, 1 missing vest, 0 uninflated
				// and 3 still waiting gives 14 / 20 * 100 = 70.
				if (SimulationManager.simulationManagerInstance.gamePaused) {
					SimulationManager.simulationManagerInstance.gamePaused = false;
					AirSafetyWorldLogger.instance.ResumeSession();
					// The two boolean flags just before the audio states are true, false here and
					// false, true in ExitGame; the other arguments are computed the same way.
					if (SimulationManager.simulationManagerInstance.gameVersion != AeroLevelChoice.AeroGameVersion.LifeVest) {
						AirSafetyWorldLogger.instance.StopAeroSimLuggageSession((float)(SimulationManager.simulationManagerInstance.passengers.Length - (SimulationManager.simulationManagerInstance.exitLuggages + SimulationManager.simulationManagerInstance.missingLifeVests + SimulationManager.simulationManagerInstance.notInflatedLifeVests + SimulationManager.simulationManagerInstance.passengersToEvacuate.Count)) / SimulationManager.simulationManagerInstance.passengers.Length * 100, 
						                                                        SimulationManager.simulationManagerInstance.exitLuggages, SimulationManager.simulationManagerInstance.maxTime - (int)SimulationManager.simulationManagerInstance.secondsElapsed, 0, false,
						                                                        false, false, 0, true, false,
						                                                        AeroSoundManager.instance.bgmActive, AeroSoundManager.instance.sfxActive);
					} else {
						AirSafetyWorldLogger.instance.StopAeroSimLifeVestSession((float)(SimulationManager.simulationManagerInstance.passengers.Length - (SimulationManager.simulationManagerInstance.exitLuggages + SimulationManager.simulationManagerInstance.missingLifeVests + SimulationManager.simulationManagerInstance.notInflatedLifeVests + SimulationManager.simulationManagerInstance.passengersToEvacuate.Count)) / SimulationManager.simulationManagerInstance.passengers.Length * 100, SimulationManager.simulationManagerInstance.missingLifeVests,
						                                                        SimulationManager.simulationManagerInstance.notInflatedLifeVests, SimulationManager.simulationManagerInstance.errorObservedFrequencies[4] - SimulationManager.simulationManagerInstance.stoppedInflatingInside, SimulationManager.simulationManagerInstance.maxTime - (int)SimulationManager.simulationManagerInstance.secondsElapsed, 0, false,
						                                                        false, false, 0, true, false,
						                                                        AeroSoundManager.instance.bgmActive, AeroSoundManager.instance.sfxActive);
					}
				}
				StartCoroutine(WaitAndLoad(SimulationManager.simulationManagerInstance.chosenLevel));
				break;
			case "ExitButton":
				ExitGame();
				break;
			case "NextButton":
				// When a level choice object exists, its chosen level and tutorial flag are
				// updated before the reload. Both branches then reload the same game-version
				// scene.
				if (SimulationManager.simulationManagerInstance.levelChoiceGO) {
					SimulationManager.simulationManagerInstance.levelChoiceGO.GetComponent<AeroLevelChoice>().chosenLevel = SimulationManager.simulationManagerInstance.chosenLevel + 1; // La numerazione è umana, non array human
					SimulationManager.simulationManagerInstance.levelChoiceGO.GetComponent<AeroLevelChoice>().preceededByTutorial = false;
					StartCoroutine(WaitAndLoad(SimulationManager.simulationManagerInstance.chosenLevel + 1));
				} else {
					StartCoroutine(WaitAndLoad(SimulationManager.simulationManagerInstance.chosenLevel + 1));
				}
				break;
			case "PauseButton":
				PauseGame();
				break;
			case "ResumeButton":
				ResumeGame();
				break;
			case "BGMButton":
				AeroSoundManager.instance.ToggleBgm();
				// Clearing the selection keeps the toggle button from staying selected after the
				// click.
				EventSystem.current.SetSelectedGameObject(null);
				break;
			case "SFXButton":
				AeroSoundManager.instance.ToggleSfx();
				EventSystem.current.SetSelectedGameObject(null);
				break;
		}
	}

	/// <summary>
	/// Fades out, loads the scene named after the game version, then fades back in. The Luggage
	/// version, for example, loads AeroSimsLuggage.
	/// </summary>
	IEnumerator WaitAndLoad(int levelNumber) {
		yield return UIManager.FadeLoading.Instance.Out();
		SceneManager.LoadScene("AeroSims" + SimulationManager.simulationManagerInstance.gameVersion.ToString());
		yield return UIManager.FadeLoading.Instance.In();
	}

	/// <summary>
	/// Setting timeScale to 0 freezes scaled time and the WaitForSeconds-based coroutines in this
	/// class. Update keeps running, so Escape still responds.
	/// </summary>
	private void PauseGame() {
		SimulationManager.simulationManagerInstance.gamePaused = true;
		AirSafetyWorldLogger.instance.PauseSession();
		pausePanel.SetActive(true);
		Time.timeScale = 0;
	}

	/// <summary>
	/// Reverses PauseGame: it hides the pause panel, restores the time scale and the gamePaused
	/// flag, and resumes the logger session.
	/// </summary>
	private void ResumeGame() {
		pausePanel.SetActive(false);
		currentInstructionPanel = 0;
		Time.timeScale = 1;
		SimulationManager.simulationManagerInstance.gamePaused = false;
		AirSafetyWorldLogger.instance.ResumeSession();
	}

	/// <summary>
	/// Leaves for the game version's menu scene. If the game was paused, the logger session is
	/// resumed and then stopped with the same figures as a paused retry, differing only in the two
	/// flags noted there.
	/// </summary>
	private void ExitGame() {
		pausePanel.SetActive(false);
		Time.timeScale = 1;
		if (SimulationManager.simulationManagerInstance.gamePaused) {
			SimulationManager.simulationManagerInstance.gamePaused = false;
			AirSafetyWorldLogger.instance.ResumeSession();
			if (SimulationManager.simulationManagerInstance.gameVersion != AeroLevelChoice.AeroGameVersion.LifeVest) {
				AirSafetyWorldLogger.instance.StopAeroSimLuggageSession((float)(SimulationManager.simulationManagerInstance.passengers.Length - (SimulationManager.simulationManagerInstance.exitLuggages + SimulationManager.simulationManagerInstance.missingLifeVests + SimulationManager.simulationManagerInstance.notInflatedLifeVests + SimulationManager.simulationManagerInstance.passengersToEvacuate.Count)) / SimulationManager.simulationManagerInstance.passengers.Length * 100, 
				                                                        SimulationManager.simulationManagerInstance.exitLuggages, SimulationManager.simulationManagerInstance.maxTime - (int)SimulationManager.simulationManagerInstance.secondsElapsed, 0, false,
				                                                        false, false, 0, false, true,
				                                                        AeroSoundManager.instance.bgmActive, AeroSoundManager.instance.sfxActive);
			} else {
				AirSafetyWorldLogger.instance.StopAeroSimLifeVestSession((float)(SimulationManager.simulationManagerInstance.passengers.Length - (SimulationManager.simulationManagerInstance.exitLuggages + SimulationManager.simulationManagerInstance.missingLifeVests + SimulationManager.simulationManagerInstance.notInflatedLifeVests + SimulationManager.simulationManagerInstance.passengersToEvacuate.Count)) / SimulationManager.simulationManagerInstance.passengers.Length * 100, SimulationManager.simulationManagerInstance.missingLifeVests,
				                                                        SimulationManager.simulationManagerInstance.notInflatedLifeVests, SimulationManager.simulationManagerInstance.errorObservedFrequencies[4] - SimulationManager.simulationManagerInstance.stoppedInflatingInside, SimulationManager.simulationManagerInstance.maxTime - (int)SimulationManager.simulationManagerInstance.secondsElapsed, 0, false,
				                                                        false, false, 0, false, true,
				                                                        AeroSoundManager.instance.bgmActive, AeroSoundManager.instance.sfxActive);
			}
		}
		// GameObject.Find returns only an active MenuCanvas; if one is found, it is destroyed
		// before the menu scene loads.
		GameObject menuCanvas = GameObject.Find("MenuCanvas");
		if (menuCanvas) {
			Destroy(menuCanvas);
		}
		StartCoroutine(FadeAndExit());
	}
	
	/// <summary>
	/// Same fade pattern as WaitAndLoad, but it loads the menu scene, for example
	/// AeroSimsLuggageMenu for the Luggage version.
	/// </summary>
	private IEnumerator FadeAndExit() {
		yield return UIManager.FadeLoading.Instance.Out();
		SceneManager.LoadScene("AeroSims" + SimulationManager.simulationManagerInstance.gameVersion.ToString() + "Menu");
		yield return UIManager.FadeLoading.Instance.In();
	}
}
