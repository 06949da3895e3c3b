using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LuggageEscape
{
    /// <summary>
    /// Drives the round: sends waves of evacuating passengers from the pool with their roles, each
    /// wave faster and the wave lights nearer their last colour, counts errors against the lives,
    /// and switches screens between states.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static GameManager instance;

        public enum State
        {
            Title,
            Pause,
            Game,
            GameOver
        }

        public State currentState;

        [Tooltip("Lets passengers without luggage stop and stand still")]
        public bool noLuggageForStillRunaways = true;
        public int luggagesDropped;

        [Header("Waves")]
        public Transform start;
        public Transform[] targets;
        public int passengersPerWave = 5;
        public float passengerInterval = 1f;
        public float waveInterval = 10f;
        [Range(0f, 1f)]
        public float seatRunawayChance = 0.2f, luggageChance = 0.4f, stillRunawayChance = 0.1f;
        [Tooltip("Each wave's passengers walk this much faster than the wave before")]
        public float speedIncreasePerWave = 0.1f;
        [Tooltip("Lights that turn from their default colour to the last wave colour as the waves go on")]
        public LE_Colorize[] waveLights = new LE_Colorize[0];
        public Color lastWaveColor = Color.red;
        public int wavesToLastColor = 5;

        public Screen pause, inGame, gameOver;

        string gameOverMessage;

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            // A reloaded scene may come from a paused state at 0.0001.
            Time.timeScale = 1f;
        }

        public void PlayGame()
        {
            DBManager.sendData();
            LE_ManageUI.instance.Initialize();
            LE_ManageUI.instance.ShowMenu(inGame);
            LE_BGMManager.instance.PauseBGM(false);
            currentState = State.Game;
            if (AirSafetyWorldLogger.instance != null)
                AirSafetyWorldLogger.instance.StartLuggageEscapeSession(false);
            StartCoroutine(SendWaves());
        }

        IEnumerator SendWaves()
        {
            for (int wave = 0; currentState != State.GameOver; wave++)
            {
                LE_ManageAudio.instance.WaveApproaching();
                foreach (LE_Colorize light in waveLights)
                    light.SetColor(Color.Lerp(light.defaultColor, lastWaveColor, (float)wave / wavesToLastColor), waveInterval);
                for (int i = 0; i < passengersPerWave && currentState != State.GameOver; i++)
                {
                    bool onSeats = Random.value < seatRunawayChance;
                    GameObject passenger = ObjectPooler.instance.GetPooledPassenger();
                    passenger.transform.position = start.position;
                    passenger.transform.rotation = start.rotation;
                    // One frame, so that a new passenger has started before it gets its role.
                    yield return null;
                    passenger.GetComponent<LE_characterSpeedManager>().UpdateSpeed(1f + wave * speedIncreasePerWave);
                    MyAICharacterControl ai = passenger.GetComponent<MyAICharacterControl>();
                    ai.SetTarget(targets[Random.Range(0, targets.Length)]);
                    if (onSeats)
                        ai.SetAsSeatRunaway();
                    else
                    {
                        ai.SetAsRunaway();
                        if (Random.value < luggageChance)
                            GiveLuggage(passenger.GetComponent<IKControl>(), ai);
                        else if (Random.value < stillRunawayChance)
                            ai.SetAsStillRunaway();
                    }
                    yield return new WaitForSeconds(passengerInterval);
                }
                yield return new WaitForSeconds(waveInterval);
            }
        }

        /// <summary>
        /// Puts a bag from the pool in the passenger's hand or over the head, for IKControl to
        /// carry.
        /// </summary>
        void GiveLuggage(IKControl ik, MyAICharacterControl ai)
        {
            LuggageCarriage bag = ObjectPooler.instance.GetPooledLuggage().GetComponent<LuggageCarriage>();
            bag.transform.SetParent(ik.transform);
            LuggageCarriage.Location where = (LuggageCarriage.Location)Random.Range(0, 3);
            bag.SetLuggageRotation(where);
            if (where == LuggageCarriage.Location.top)
            {
                ik.overHeadObj = bag.transform;
                ik.leftHandPosition = bag.leftHandTop;
                ik.rightHandPosition = bag.rightHandTop;
            }
            else if (where == LuggageCarriage.Location.left)
            {
                ik.leftHandObj = bag.transform;
                ik.leftHandPosition = bag.handleSide;
            }
            else
            {
                ik.rightHandObj = bag.transform;
                ik.rightHandPosition = bag.handleSide;
            }
            ik.hasLuggage = true;
            ik.ikActive = true;
            ai.hasLuggage = true;
        }

        /// <summary>
        /// A cross flies from the error to the next life; the message is kept for the game-over
        /// screen.
        /// </summary>
        public void AddError(Vector3 screenPosition, string message)
        {
            gameOverMessage = message;
            LE_ManageUI.instance.ShowErrorCross(screenPosition, inGame.transform as RectTransform);
        }

        /// <summary>
        /// Ends the round once: play stops at once, the game-over screen and the coins follow
        /// after the delay.
        /// </summary>
        public void GameOver(float delay)
        {
            if (currentState != State.Game)
                return;
            currentState = State.GameOver;
            FindObjectOfType<ManageControls>().StopCoroutines();
            LE_ManageUI.instance.DisablePauseButton();
            StartCoroutine(GameOverCoroutine(delay));
        }

        IEnumerator GameOverCoroutine(float delay)
        {
            yield return new WaitForSeconds(delay);
            // Logged after the wait: the error that ends the round is counted after AddError returns.
            StopSession(false, false);
            LE_ManageAudio.instance.PlayGameOver();
            LE_ManageUI.instance.gameOverMessage.text = gameOverMessage;
            LE_ManageUI.instance.ShowMenu(gameOver);
            CoinsManager.Add(ScoreManager.instance.coins, AirSafetyWorldLogger.CoinSource.PlaneEscape, true);
        }

        public void PauseGame()
        {
            if (currentState != State.Game)
                return;
            if (AirSafetyWorldLogger.instance != null)
                AirSafetyWorldLogger.instance.PauseSession();
            LE_ManageUI.instance.ShowMenu(pause);
            LE_BGMManager.instance.PauseBGM(true);
            // A tiny scale rather than 0, so scaled waits still advance, very slowly.
            Time.timeScale = 0.0001f;
            currentState = State.Pause;
        }

        public void ResumeGame()
        {
            if (AirSafetyWorldLogger.instance != null)
                AirSafetyWorldLogger.instance.ResumeSession();
            LE_ManageUI.instance.ShowMenu(inGame);
            LE_ManageUI.instance.UpdateUIOnResume();
            LE_BGMManager.instance.PauseBGM(false);
            Time.timeScale = 1f;
            currentState = State.Game;
        }

        /// <summary>
        /// Reloads the scene; a paused round is logged as restarted.
        /// </summary>
        public void RestartGame()
        {
            if (currentState == State.Pause)
                StopSession(true, false);
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        /// <summary>
        /// Back to the terminal; a paused round is logged as left.
        /// </summary>
        public void QuitGame()
        {
            if (currentState == State.Pause)
                StopSession(false, true);
            LE_ManageUI.instance.LoadScene("Terminal");
        }

        void StopSession(bool restart, bool exit)
        {
            ScoreManager s = ScoreManager.instance;
            if (AirSafetyWorldLogger.instance != null)
                AirSafetyWorldLogger.instance.StopLuggageEscapeSession(s.correctPassengersErrors, s.passengersWithLuggageErrors, s.stillPassengersErrors, s.jumpingPassengersErrors, s.correctedPassengers, s.score, restart, exit, LE_BGMManager.instance.IsActive, LE_ManageAudio.instance.IsActive);
        }
    }
}
