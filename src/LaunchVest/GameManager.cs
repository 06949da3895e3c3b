/*
 * Runs the round's lifecycle. It switches between the title, info, settings, pause, play and
 * game-over screens, resets every gameplay singleton before a round, raises speed over play time
 * and steps the passenger count by rows passed. It holds the shared stock of throwable objects,
 * capped at 20, which LaunchObject spends and refills through UpdateWakeUpObjectCount. It also
 * counts passengers left without a life vest, and the round ends once that count reaches
 * maxPassengersWithNoLV. Other components read currentState, currentSpeed and passedRows every
 * frame, so PlayGame runs Initialize before it sets State.Game.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace LaunchVest
{
    public class GameManager : MonoBehaviour
    {	
	    /// <summary>
	    /// Set in Awake, which runs before any Start in the scene, so other components can use it
	    /// from their Start methods.
	    /// </summary>
	    public static GameManager instance;
		
		public enum State
		{
			Title,
			Settings,
			Info,
			Pause,
			Game,
			GameOver
		}
		[Header("Game setup")]
		public bool isTest;
		public bool isDebug;
		public GameObject debugPanel;
		public Camera titleCamera;
		private Camera mainCamera;
		
		[Header("Number of passengers")]
		public int newPassengerAmount = 3;
		/// <summary>
		/// Parallel to rowThresholds: amounts[k] becomes newPassengerAmount once passedRows equals
		/// rowThresholds[k]. Thresholds are matched in order, so they must ascend and amounts must
		/// be at least as long.
		/// </summary>
		public int[] amounts;
		public int[] rowThresholds;
		/// <summary>
		/// Index of the next threshold to match; Initialize sets it back to 0.
		/// </summary>
		private int paIdx;
		
		[Range(0f, 1f)]
		public float lifeVestTaking = 0.5f;
		
		public bool wearLifeVestNow;

		[Header("Difficulty")]
		public AnimationCurve difficultyCurve;
		public float minSpeed = 1f, maxSpeed = 3f;
		public float timeToMaxDifficulty = 90f;
		public float currentSpeed;
		/// <summary>
		/// Play time in seconds that drives the difficulty curve. Initialize sets it to -3, so for
		/// the first three seconds of a round the curve is sampled at negative times.
		/// </summary>
		private float timer;
		
		[Header("Object to launch")]
		public int initialAmount;
		public int wakeUpObjectCount;
		
		/// <summary>
		/// The round ends when passengersWithNoLV reaches this value, unless isTest is set.
		/// </summary>
		public int maxPassengersWithNoLV;
		public int passengersWithNoLV;

        //player state
        public State currentState;

        //cache this
        private bool infoScreenSeen;

        public int passedRows;

        public Screen title, settings, pause, info, inGame, gameOver;

        public Animator gameOverMsg, startMsg;

        public ChangeColor launchObjUI;
	
		void Awake()
		{
			//singleton
			instance = this;         

            //check if info screen seen
            int iInfoSeen = PlayerPrefs.GetInt("LV_infoSeen", 0);
            // Any positive stored value counts as seen. ShowInfo writes 1 under this key, and
            // PlayerPrefs keeps it across sessions.
            if(iInfoSeen > 0)
            {
                infoScreenSeen = true;
            }
            else
            {
                infoScreenSeen = false;
            }

			mainCamera = Camera.main;
			
			debugPanel.SetActive(isDebug);
		}

		void Start()
		{			
			// Send data incase logging on device is enabled
			DBManager.sendData();

			// The state we are in - the default at the start is to show the Title screen!
			currentState = State.Title;

			currentSpeed = minSpeed;
			passengersWithNoLV = 0;
			// With n = 0 this only pushes the current stock to the on-screen counter; no increment
			// label is shown.
			UpdateWakeUpObjectCount(0);

			// The title camera renders until Initialize switches to the main camera.
			mainCamera.enabled = false;
			titleCamera.enabled = true;
			
			Time.timeScale = 1f;
		}
		
		void Initialize()
		{
			// Stops this component's pending coroutines, such as a running game-over sequence or a
			// delayed start message, before the new round begins.
			StopAllCoroutines();
			
			// Thrown objects left from the previous round are destroyed; Destroy takes effect at
			// the end of the frame.
			GameObject[] wakeUpObjs = GameObject.FindGameObjectsWithTag("Wake Up Obj");
			foreach (GameObject wakeUp in wakeUpObjs)
				Destroy(wakeUp);
			
			timer = -3;
			// The passenger count and threshold index return to their first step; 3 matches the
			// field's initial value.
			newPassengerAmount = 3;
			paIdx = 0;

			// The stock restarts at initialAmount, and the first draw in PlayGame then spends one,
			// so 10 becomes 9.
			wakeUpObjectCount = initialAmount;
			currentSpeed = minSpeed;
			passengersWithNoLV = 0;

            passedRows = 0;
			
			// Each gameplay singleton resets its own state. LaunchObject clearing its held object
			// is what lets PlayGame draw a fresh one.
			LaunchObject.instance.Initialize();
			MoveThruRows.instance.Initialize();
			ScoreManager.instance.Initialize();
			LaunchVestUIManager.instance.Initialize();

			// The Hide trigger is set only when the game-over animator is initialized.
			if(gameOverMsg.isInitialized)
				gameOverMsg.SetTrigger("Hide");
			
			launchObjUI.Initialize();
			
			mainCamera.enabled = true;
			titleCamera.enabled = false;
			// The camera returns to its start position, and its row count resets, before play.
			mainCamera.GetComponent<MoveCamera>().Initialize();
            StartCoroutine(InitializeCoroutine());
		}
        private IEnumerator InitializeCoroutine()
        {
            // Waits one frame so the Show trigger is set after this frame's resets have run.
            yield return null;
            startMsg.SetTrigger("Show");
        }
		
		void Update()
		{
			if(currentState == State.Game)
			{
				// Mathf.Lerp clamps its factor to 0..1, so speed stays between minSpeed and
				// maxSpeed whatever the curve returns. For example, with 1 and 3,
				// timeToMaxDifficulty 90, timer 45 and a curve value of 0.5, the speed is 2.
				currentSpeed = Mathf.Lerp(minSpeed, maxSpeed, difficultyCurve.Evaluate(timer / timeToMaxDifficulty));
				timer += Time.deltaTime;
			}
			
			// Runs in every state, not only during play.
			UpdatePassengerAmount();
		}

        /// <summary>
		/// Custom Log method for GameManager.
		/// </summary>
		/// <param name="s">The string we want to log.</param>
        public void Log(string s)
        {
            // If you want to log stuff somewhere wish to listen the logs of GameManager.
            // Put those stuff here!
        }		
		
		void UpdatePassengerAmount()
		{
			// Only the next threshold is compared, and only for equality, so each step happens
			// once. For example, rowThresholds {5, 12} with amounts {4, 6} gives 4 passengers from
			// row 5 and 6 from row 12.
			if(paIdx < rowThresholds.Length && passedRows == rowThresholds[paIdx])
			{
				newPassengerAmount = amounts[paIdx];
				paIdx++;
			}
		}
		
		public void StartGame()
		{
            // A player who has never seen the info screen is sent there instead of straight into
            // play.
            if(infoScreenSeen)
            {
                LogPlayWithNoInfoShown();

                PlayGame();
            }
            else
            {
                ShowInfo();
            }
		}
		public void PlayGame()
		{
			// Send data incase logging on device is enabled
			DBManager.sendData();

            // Initialize must come before InstantiateObject, because it empties the launcher and
            // refills the stock that the draw spends from.
            Initialize();
			
			LaunchVestUIManager.instance.ShowMenu(inGame);
            // Rows and other objects tagged Disposable from the last round are removed.
            DestroyDisposableObjs();
			
			LaunchVestUIManager.instance.ShowLauncherUI(true);
			LaunchObject.instance.InstantiateObject();
			
			LaunchVestBGMManager.instance.PauseBGM(false);
			
			Time.timeScale = 1f;
			
			// If we are in the start menu, then set us up to be in game.
			// IMPORTANT! We need this so that pause button works as intended!
			currentState = State.Game;
		}
        public void LogPlayWithNoInfoShown()
        {
            Log("--- LOG --- Starting session with no previous info");
            if(AirSafetyWorldLogger.instance != null)
            {
                AirSafetyWorldLogger.instance.StartLaunchVestSession(false);
            }
        }
        public void LogPlayWithInfoShown()
        {
            Log("--- LOG --- Starting session after info shown");
            if(AirSafetyWorldLogger.instance != null)
            {
                AirSafetyWorldLogger.instance.StartLaunchVestSession(true);
            }
        }

		public void ResumeGame()
		{
			Log("--- LOG --- Game resumed");
			
			if(AirSafetyWorldLogger.instance != null)
			{
				AirSafetyWorldLogger.instance.ResumeSession();
			}
			
			LaunchVestUIManager.instance.ShowMenu(inGame);
			
			LaunchVestBGMManager.instance.PauseBGM(false);
			
			Time.timeScale = 1f;
			currentState = State.Game;
		}

        /// <summary>
        /// Opening settings keeps the music playing and time at normal speed.
        /// </summary>
        public void ShowSettings()
        {
            LaunchVestUIManager.instance.ShowMenu(settings);
            LaunchVestBGMManager.instance.PauseBGM(false);
			Time.timeScale = 1f;
            currentState = State.Settings;
        }
		
		public void PauseGame()
		{
			if(currentState == State.Game)
			{
				Log("--- LOG --- Game paused");
				
				if(AirSafetyWorldLogger.instance != null)
				{
					AirSafetyWorldLogger.instance.PauseSession();
				}
				
				LaunchVestUIManager.instance.ShowMenu(pause);
				
				LaunchVestBGMManager.instance.PauseBGM(true);
                // A tiny scale rather than zero nearly freezes every deltaTime-driven motion and
                // physics step while paused.
                Time.timeScale = 0.0001f;
				currentState = State.Pause;
			}
		}
        public void ShowInfo()
        {
			LaunchVestUIManager.instance.ShowMenu(info);
			
			LaunchVestBGMManager.instance.PauseBGM(false);

            currentState = State.Info;
            // Set here rather than when the info screen closes, so StartGame skips the screen from
            // now on, even later in this session.
            infoScreenSeen = true;

            // save so player doesn't need to see info next time
            PlayerPrefs.SetInt("LV_infoSeen", 1);
        }
		
		/// <summary>
		/// The three StopLaunchVestSession calls differ only in the two flags after the score:
		/// restart passes true, false; quit passes false, true; game over passes false, false.
		/// </summary>
		public void LogQuit()
		{
			Log("--- LOG --- The player has quit the game.");
			
			if(AirSafetyWorldLogger.instance != null)
			{
				AirSafetyWorldLogger.instance.StopLaunchVestSession(ScoreManager.instance.currentAwakenPassengers, passengersWithNoLV, wakeUpObjectCount, ScoreManager.instance.score, false, true, LaunchVestBGMManager.instance.IsActive, AudioManager.instance.IsActive);
			}
		}
		
		public void LogRestart()
		{
			// We just want to log the value of restart button press.
			Log("--- LOG --- The player has restart the game.");
			
			if(AirSafetyWorldLogger.instance != null)
			{
				AirSafetyWorldLogger.instance.StopLaunchVestSession(ScoreManager.instance.currentAwakenPassengers, passengersWithNoLV, wakeUpObjectCount, ScoreManager.instance.score, true, false, LaunchVestBGMManager.instance.IsActive, AudioManager.instance.IsActive);
			}
		}
		
		public void LogGameOver()
		{
			Log("--- LOG --- The player has lost the game.");
			
			if(AirSafetyWorldLogger.instance != null)
			{
				AirSafetyWorldLogger.instance.StopLaunchVestSession(ScoreManager.instance.currentAwakenPassengers, passengersWithNoLV, wakeUpObjectCount, ScoreManager.instance.score, false, false, LaunchVestBGMManager.instance.IsActive, AudioManager.instance.IsActive);
			}

            SocialWrapper.ReportLeaderboardScore("LEADERBOARD_ID_PLACEHOLDER", ScoreManager.instance.score);
		}

        public void ShowMainMenu(float delay)
        {
            StartCoroutine(ShowMainMenuCoroutine(delay));
        }
        IEnumerator ShowMainMenuCoroutine(float delay)
        {
            // WaitForSeconds counts scaled time, so multiplying by Time.timeScale makes the wait
            // last about delay real seconds while the scale stays the same. For example, paused at
            // 0.0001, a 2 s delay waits 0.0002 scaled seconds, which pass in 2 real seconds.
            yield return new WaitForSeconds(delay * Time.timeScale);

            // Reloading the active scene resets everything, unlike ReturnToMainMenu, which only
            // switches the menu and state.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        public void ReturnToMainMenu()
        {
            currentState = State.Title;
            LaunchVestUIManager.instance.ShowMenu(title);
        }

        public void QuitGame(float delay)
        {
            StartCoroutine(QuitGameAfter(delay));
        }
        IEnumerator QuitGameAfter(float waitTime)
        {
            yield return new WaitForSeconds(waitTime * Time.timeScale);
            LaunchVestUIManager.instance.LoadScene("Terminal");
        }

        /// <summary>
        /// Sets the stock without the 0..20 clamp that UpdateWakeUpObjectCount applies.
        /// </summary>
        void SetWakeUpObjectCount(int c)
        {
            wakeUpObjectCount = c;
            LaunchVestUIManager.instance.UpdateWakeUpObjectCount(wakeUpObjectCount);
        }

        // Return false if there's no objects left
        public bool UpdateWakeUpObjectCount(int n)
        {
            // Computed before clamping, so a spend from an empty stock fails: 0 + (-1) gives -1,
            // hadStock is false and the stock stays at 0.
            bool hadStock = wakeUpObjectCount + n >= 0;
            wakeUpObjectCount = Mathf.Max(0, wakeUpObjectCount + n);
            bool isFilled = false;
            // The stock is capped at 20. For example, 19 plus 3 becomes 20, and the label reads
            // MAX! instead of +3.
            if (wakeUpObjectCount < 20)
            {
                isFilled = false;
            }
            else
            {
                isFilled = true;
                wakeUpObjectCount = Mathf.Min(wakeUpObjectCount, 20);
            }
            // The counter is refreshed even when the spend fails.
            LaunchVestUIManager.instance.UpdateWakeUpObjectCount(wakeUpObjectCount);
            if (!hadStock)
                return false;

            if (n > 0)
            {
                if (!isFilled)
                    LaunchVestUIManager.instance.ShowObjCountIncrement("+" + n);
                else
                    LaunchVestUIManager.instance.ShowObjCountIncrement("MAX!");
                // If the stock was empty before this gain, the launcher may be empty, so one is
                // drawn now unless one is held; that draw spends one of the gained objects.
                if (wakeUpObjectCount - n <= 0)
                    LaunchObject.instance.InstantiateObject();
            }

            return true;
        }

        public void IncreaseLVMeter(SetupRow sr, int n)
        {
            StartCoroutine(IncreaseLVMCoroutine(sr, n));
        }
        public IEnumerator IncreaseLVMCoroutine(SetupRow sr, int n)
        {
            // The error sound plays only when n is positive, but a cross is drawn for every seat
            // that SetupRow reports without a vest.
            if(n > 0)
            {
                AudioManager.instance.PlayError();
            }
            for(int i = 0; i < sr.seats.Length; i++)
            {
                if(!sr.HasLifeVest(i))
                {
                    LaunchVestUIManager.instance.ShowErrorCross(i);
                }
            }
            // The tally and the meter update half a second after the crosses appear.
            yield return new WaitForSeconds(0.5f);
            passengersWithNoLV += n;
            LaunchVestUIManager.instance.UpdateLifeVestOMeter(passengersWithNoLV);

            if(!isTest)
            {
                // For example, with maxPassengersWithNoLV at 5 and a tally of 3, a row with 2
                // unvested passengers brings it to 5 and ends the round.
                if (passengersWithNoLV >= maxPassengersWithNoLV)
                    ManageGameOver("Too many passengers did not wear a lifevest");
            }
        }

        public void ManageGameOver(string message)
        {
            // Only while playing, so a second trigger cannot log, save or start the sequence twice.
            if(currentState != State.Game)
                return;

            LogGameOver();

            ScoreManager.instance.SavePassengerAwakenCount();

            StartCoroutine(ManageGameOverCoroutine(message));
        }
		
        IEnumerator ManageGameOverCoroutine(string message)
        {
            // The state changes before the first yield, so it is already GameOver when
            // ManageGameOver returns, and the Update methods that check for State.Game stop at
            // once.
            currentState = State.GameOver;
            // The back button stays off for the 7 seconds until the game-over screen has been
            // shown.
            ManageBackButton.instance.enabled = false;
            AudioManager.instance.PlayGameOver();
            LaunchVestUIManager.instance.DisablePauseButton();
            LaunchVestUIManager.instance.SetGameOverMessage(message);
            gameOverMsg.SetTrigger("Show");

            yield return new WaitForSeconds(6f);
            LaunchVestUIManager.instance.ShowMenu(gameOver);

            yield return new WaitForSeconds(1f);
            ManageBackButton.instance.enabled = true;

            CoinsManager.Add(ScoreManager.instance.coins, AirSafetyWorldLogger.CoinSource.LaunchVest, true);
        }
		
		private void DestroyDisposableObjs()
		{
			GameObject[] rows = GameObject.FindGameObjectsWithTag ("Disposable");
			foreach (GameObject row in rows)
				Destroy (row);
		}
    }
}
