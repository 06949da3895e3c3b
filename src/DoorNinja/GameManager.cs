/*
 * Runs the door game as a state machine over State (title, info, settings, tutorial, play, pause,
 * game over), sending menu changes to DN_UIManager and session events to AirSafetyWorldLogger.
 * During play, Update moves cameraCart forward along z by elapsed time times a speed read from
 * difficultyCurve. Each frame it checks the current door: an opened door scores and advances
 * actualDoor, while passing its cameraPlaceEnd unopened calls EndGame. Game doors live in a
 * five-slot ring indexed by a running count modulo its length, refilled one door ahead at a time,
 * and the tutorial uses a second ring laid out along x. PlayGame runs Initialize before switching
 * to State.Game, and restarting reloads the active scene, so only the static doorKiller carries
 * over between runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using Neocortex;
using Tobii.G2OM;
using UnmmoSDK;
using UnityEngine.SceneManagement;
using AirSafetyWorld;
using Tobii.Gaming;

namespace DoorNinja
{
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake so other scripts, such as GameStateSettings, reach this manager through it;
        /// the last GameManager to wake holds it.
        /// </summary>
        public static GameManager instance;
        public ShowDemo demo;

        //Debug
        public bool debugMode;
        public GameObject debugPanel;
        public bool isExperiment;

        public State currentState;

        public Transform[] doorsPrefabs;
        /// <summary>
        /// Static, so it survives the scene reload in RestartDelayed; EndGame stores the prefab
        /// name of the door that ended the run, and Initialize builds a door from that prefab
        /// first.
        /// </summary>
        public static string doorKiller;

        /// <summary>
        /// The index in the DoorManager[] of the Door the player is looking at right now.
        /// </summary>
        public int actualDoor;

        public Transform cameraCart;

        public GameObject[] tutorialDoorsPrefabs;
        /// <summary>
        /// Slot lastCreated % length is destroyed and refilled for each new tutorial door, so the
        /// array length bounds how many tutorial doors exist at once.
        /// </summary>
        public GameObject[] instantiatedTutorialDoors; //all needs to be istantiated because they all have a countdown and faceboards.
        /// <summary>
        /// Count of tutorial doors activated so far; NextTutorialDoor2 activates slot index %
        /// length and then increments, so the door in play sits at index - 1.
        /// </summary>
        public int tutorialDoorsIndex;
        /// <summary>
        /// Guards the tutorial branch of Update; it is cleared after the last door so the end
        /// coroutine starts only once.
        /// </summary>
        private bool tutorialActivated;

        public GameObject goodJob_image;

        //Infinite track vars.
        public Transform fixedStartPosition;
        public Vector3 startPosition;
        /// <summary>
        /// offset chases targetOffset through SmoothDamp in Update; targetOffset grows when a door
        /// is opened before the cart reaches its cameraPlace, so the cart eases forward instead of
        /// jumping.
        /// </summary>
        private float offset;
        /// <summary>
        /// Runs from 0 to 1 in EndOffsetAnim after a crash; Update subtracts its SmoothStep,
        /// pulling the cart back by up to one unit.
        /// </summary>
        private float hitOffset;
        private float targetOffset;
        /// <summary>
        /// Kept so Initialize can stop a pullback still running from the previous game.
        /// </summary>
        private IEnumerator endOffsetCoroutine;

        // acceleration vars
        private float acceleration = 0f;
        /// <summary>
        /// Game time that drives cart distance; it only advances in State.Game, so forward motion
        /// stops on game over.
        /// </summary>
        public float timer;
        private float speed = 1f;

        //UI StateMachine
        public DN_Menu title;
        public DN_Menu gameOver;
        public DN_Menu pause;
        public DN_Menu inGame;
        public DN_Menu info;
        public DN_Menu tutorial;
        public DN_Menu settings;

        public enum State
        {
            Title,
            Info,
            Tutorial,
            Pause,
            Settings,
            Game,
            GameOver
        }

        //Cheering
        public Transform maleAssistant;
        public Transform femaleAssistant;
        private Animator faAnimator;
        private Animator maAnimator;
        private AudioSource faAudio;
        private AudioSource maAudio;
        private AssistantVoice faVoice;
        private AssistantVoice maVoice;
        
        //Difficulty Curves
        public AnimationCurve difficultyCurve;

        //Difficulty vars
        public float minSpeed = 1;
        public float maxSpeed = 3;
        public float timeToMaxDifficulty = 90;

        /// <summary>
        /// Ring of live game doors where door n goes to slot n % 5; doors from the current one up
        /// to two ahead exist, and a slot is refilled once its door is three behind.
        /// </summary>
        [HideInInspector]
        public DoorManager[] instancedDoors = new DoorManager[5];
        /// <summary>
        /// Running count of created doors minus one; times doorDistance it gives the new door's z,
        /// so doors stand at z 0, 3, 6 and onward.
        /// </summary>
        private int lastDoor = -1;
        /// <summary>
        /// Same running count for tutorial doors, reset to -1 before a tutorial or a game starts.
        /// </summary>
        public int lastCreated = -1;
        private float doorDistance = 3; 
        

        // Use this for initialization
        void Awake ()
        {
            instance = this;
        }

        private float offsetVelocity;

        /// <summary>
        /// Resets a run: removes doors left from a previous game, zeroes timing and offsets, puts
        /// the cart at fixedStartPosition, builds three doors at z 0, 3 and 6, and activates door
        /// 0; with isExperiment set the random seed is fixed, so the random door picks repeat
        /// between sessions.
        /// </summary>
        void Initialize()
        {
            if(isExperiment)
                UnityEngine.Random.InitState(1001);

            Log("Inizializzazione in corso. Istanziazione delle porte...");

            currentState = State.Title;
            int i = -1;
            while(++i < instancedDoors.Length)
                if(instancedDoors[i] != null)
                    Destroy(instancedDoors[i].gameObject);
            
            lastDoor = -1;
            actualDoor = 0;

            if(endOffsetCoroutine != null)
                StopCoroutine(endOffsetCoroutine);


            timer = 0f;
            speed = 1f;
            acceleration = 0f;
            offset = 0f;
            hitOffset = 0f;
            targetOffset = 0;
            offsetVelocity = 0f;

            cameraCart.position = fixedStartPosition.position;
            startPosition = fixedStartPosition.position;

            goodJob_image.SetActive (false);

            // If the last run ended on a door, the first door uses the prefab with that name;
            // otherwise it is picked at random like the others.
            int j = 0;
            if(doorKiller != null)
                while(j < doorsPrefabs.Length)
                {
                    if(doorsPrefabs[j].name == doorKiller)
                    {
                        Transform doorPrefab = doorsPrefabs[j];
                        InstantiateNewDoor(doorPrefab);
                        break;
                    }
                    else
                    {
                        j++;
                    }
                }
            else
                InstantiateNewDoor();
            
            // Two more random doors, so three stand ahead of the player.
            j = 1;
            while(j< 3)
            {
                InstantiateNewDoor();
                j++;
            }
            
            Log("... Fatto.");

            //hide assistants
            if(maleAssistant != null)
                maleAssistant.position = Vector3.up * 30f;
            if(femaleAssistant != null)
                femaleAssistant.position = Vector3.up * 30f;

            ScoreManager.instance.Initialize();
            DN_UIManager.instance.Initialize();
            
            lastCreated = -1;
            // Update only checks the door at actualDoor; each later door is activated when the one
            // before it is opened.
            instancedDoors[0].SetActive();          
        }

        // Use this for initialization
        void Start()
        {

            //update WLA
            DBManager.sendData();
            debugPanel.SetActive(debugMode);

            // Persisted flag written by ShowInfo.
            infoScreenSeen = PlayerPrefs.GetInt("DN_infoSeen", 0) > 0;

            //assistant cheering
            if((femaleAssistant != null) && (maleAssistant != null))
            {
                faAnimator = femaleAssistant.GetComponentInChildren<Animator>();
                maAnimator = maleAssistant.GetComponentInChildren<Animator>();
                faAudio = femaleAssistant.GetComponent<AudioSource>();
                maAudio = maleAssistant.GetComponent<AudioSource>();
                faVoice = femaleAssistant.GetComponent<AssistantVoice>();
                maVoice = maleAssistant.GetComponent<AssistantVoice>();
            }

            goodJob_image.SetActive (false);

            DN_UIManager.instance.Initialize();

            //start demo
            if(demo != null)
                demo.Show();
        }

        //Initialize the tutorial
        public void ActivateTutorial()
        {
            // Two doors are spawned here and a third by NextTutorialDoor2, which also activates
            // the first and moves the cart there at once, leaving the newest door two steps ahead
            // of the one in play.
            demo.Stop();

            // Coroutine waits such as PlaceCamDelayed count scaled time, so the scale must be 1
            // for them to last their nominal seconds.
            Time.timeScale = 1f;
            lastCreated = -1;

            DN_UIManager.instance.ShowMenu(tutorial);

            currentState = State.Tutorial;
            tutorialActivated = true;

            for(int i = 0; i < 2; i++)
                InstantiateNewTutorialDoor();
            
            NextTutorialDoor2(true);
            WorldInteraction.enableInteraction = true;

            Log("--- LOG --- Tutorial started.");

            if(AirSafetyWorldLogger.instance != null)
                AirSafetyWorldLogger.instance.StartDoorNinjaSession(true);
        }

        //wait a moment and then go back to the title screen
        IEnumerator TerminateTutorialDelayed()
        {
            // Waits two seconds, shows the good-job image for three more, then reloads the scene
            // through ShowMainMenu.
            yield return new WaitForSeconds(2f);
            goodJob_image.SetActive (true);
            yield return new WaitForSeconds (3f);
            ShowMainMenu();
        }

        /// <summary>
        /// Activates the next (tutorial) DoorManager and moves the cameraman to the only predefined place in that DoorManager.
        /// </summary>
        public void NextTutorialDoor2(bool immediate = false)
        {
            // instantiate new door
            InstantiateNewTutorialDoor();

            //activate the door into the array (not instantiate, the door is active also befor activating)
			DoorManager activatedDoor = instantiatedTutorialDoors[tutorialDoorsIndex % instantiatedTutorialDoors.Length].GetComponent<DoorManager>();
            activatedDoor.SetActive();			

			Vector3 pos = activatedDoor.cameraPlace.transform.position;

            // The first door moves the cart at once; later doors move it after the two-second wait
            // in PlaceCamDelayed.
            if(immediate)
            {
                cameraCart.position = pos;
				activatedDoor.StartTutorialUI();
            }
            else
                StartCoroutine(PlaceCamDelayed(pos, activatedDoor));

            // Incremented after activation, so Update checks slot (index - 1) for completion and
            // the logging methods count from this value.
            tutorialDoorsIndex++;
        }

        IEnumerator PlaceCamDelayed(Vector3 position, DoorManager dm)
        {
            yield return new WaitForSeconds(2f);
		
            cameraCart.position = position;
            dm.StartTutorialUI();
        }

        //MAIN GAME LOGIC LOOP
        void Update()
        {
            if(currentState == State.Tutorial && tutorialActivated)
            {
                // The checked door is the one last activated; NextTutorialDoor2 increments the
                // index immediately, so the next frame checks the new, uncompleted door and the
                // tutorial does not advance twice.
                if(instantiatedTutorialDoors[(tutorialDoorsIndex - 1)%instantiatedTutorialDoors.Length].GetComponent<DoorManager>().Completed)
                {
                    if(tutorialDoorsIndex >= tutorialDoorsPrefabs.Length) //if we are in the last tutorial door and we completed it
                    {
                        // Cleared so this branch stops firing while TerminateTutorialDelayed
                        // waits.
                        tutorialActivated = false;

                        LogTutorialEnd();

                        StartCoroutine(TerminateTutorialDelayed());
                    }
                    else
                    {
                        NextTutorialDoor2();
                    }
                }
            }
            else if(currentState == State.Game || currentState == State.GameOver)
            {
                // SmoothDamp with a one-second smooth time moves offset toward targetOffset, and
                // it keeps running after game over.
                offset = Mathf.SmoothDamp(offset, targetOffset, ref offsetVelocity, 1f);
                // acceleration grows by 0.5 per second, and SmoothStep clamps it, so the timer's
                // rate ramps from 0 to full over the first two seconds of a game.
                acceleration = acceleration + Time.deltaTime/2f;
                // The timer freezes on game over while the offsets keep animating.
                if(currentState == State.Game)
                    timer += Time.deltaTime * Mathf.SmoothStep(0f, 1f, acceleration);
                // Maps timer / timeToMaxDifficulty through the curve onto [minSpeed, maxSpeed],
                // and Lerp clamps curve values outside [0, 1]; with the defaults and a linear
                // curve, a timer of 45 gives speed 2.
                speed = Mathf.Lerp(minSpeed, maxSpeed, difficultyCurve.Evaluate(timer/timeToMaxDifficulty));
                // Distance is timer times the current speed rather than an accumulated sum, so a
                // speed change rescales the whole distance; at timer 45 and speed 2 the cart is 90
                // units ahead of startPosition, plus offset, minus up to one unit of pullback.
                cameraCart.position = (startPosition + (Vector3.forward*timer*speed)) + (Vector3.forward * (offset - (Mathf.SmoothStep(0f, 1f, hitOffset))));
                if(instancedDoors[actualDoor%instancedDoors.Length].Completed)
                {
					ScoreManager.instance.NewDoorOpened ();

                    //should be incorporated into close calls detection of challenge system
                    float c = (100f * Vector3.Distance(cameraCart.position, (instancedDoors[actualDoor%instancedDoors.Length].cameraPlaceEnd.position)));
                    if(c < 20f)
                    {
                        DoorNinjaSFXManager.instance.PlaySuccess();
                        ScoreManager.instance.ShowCloseCallBonus(500);
                    }


                    // If the door was opened before the cart reached its cameraPlace, the gap goes
                    // into targetOffset; cart z 10 and cameraPlace z 12 add 2, and offset then
                    // eases the cart forward.
                    Vector3 pointA = instancedDoors[actualDoor%instancedDoors.Length].cameraPlace.position;
                    Vector3 pointB = cameraCart.position;
                    if(pointB.z < pointA.z)
                        targetOffset += (pointA.z - cameraCart.position.z);

                    // The next door already exists, two places ahead of the newest build, and only
                    // needs activating.
                    actualDoor++;
                    instancedDoors[actualDoor%instancedDoors.Length].SetActive();

                    // A threshold door pays the threshold bonus and cheers at the door just opened
                    // (actualDoor - 1); any other door adds ceil(c), so c = 123.4 adds 124.
                    if(ScoreManager.instance.CheckCheeringThreshold(actualDoor))
                    {
                        int bonus = ScoreManager.instance.GetThresholdScore();
                        int nDoors = actualDoor;
                        ScoreManager.instance.ShowDoorBonus(nDoors + " DOORS!", bonus);

                        StartCoroutine(ShowAssistantCheering(instancedDoors[(actualDoor-1)%instancedDoors.Length]));
                    }
                    else
                    {
                        ScoreManager.instance.Add((int)Mathf.Ceil(c));
                    }

                    // Builds door lastDoor + 1 so three doors stay ready; the slot it reuses held
                    // a door already passed.
                    StartCoroutine(InstantiateNewDoorCoroutine());
                }
                else if(currentState == State.Game)
                {
                    // Passing the door's end point unopened ends the run; the State.Game check
                    // makes EndGame fire only once, since it switches to GameOver.
                    if(cameraCart.position.z > instancedDoors[actualDoor%instancedDoors.Length].cameraPlaceEnd.position.z)
                    {
                        EndGame();
                    }
                }
            }
        }

        /// <summary>
        /// Synchronous spawn used by Initialize: it advances lastDoor, destroys whatever held that
        /// slot, takes the given prefab or a random one and places it at z = lastDoor *
        /// doorDistance.
        /// </summary>
        private void InstantiateNewDoor(Transform prefab = null)
        {
            lastDoor++;

            if(instancedDoors[lastDoor%instancedDoors.Length] != null)
                Destroy(instancedDoors[lastDoor%instancedDoors.Length].gameObject);
			
            Transform doorPrefab;

            if(prefab == null)
                doorPrefab = doorsPrefabs[UnityEngine.Random.Range(0, doorsPrefabs.Length)];
            else
                doorPrefab = prefab;
            
            instancedDoors[lastDoor%instancedDoors.Length] = ASUtility.Instantiate(doorPrefab, null).GetComponent<DoorManager>();
            instancedDoors[lastDoor%instancedDoors.Length].transform.position = Vector3.forward * lastDoor * doorDistance;
        }

        /// <summary>
        /// Spread over frames during play: the slot is cleared at once, the prefab is chosen and
        /// spawned on later frames, and the displaced door object is destroyed one second after
        /// that.
        /// </summary>
        IEnumerator InstantiateNewDoorCoroutine(Transform prefab = null)
        {
            lastDoor++;

            GameObject oldDoor =  null;

            if(instancedDoors[lastDoor%instancedDoors.Length] != null)
            {
                oldDoor = instancedDoors[lastDoor%instancedDoors.Length].gameObject;
                instancedDoors[lastDoor%instancedDoors.Length] = null;
            }

            yield return null;

            Transform doorPrefab;

            if(prefab == null)
                doorPrefab = doorsPrefabs[UnityEngine.Random.Range(0, doorsPrefabs.Length)];
            else
                doorPrefab = prefab;

            yield return null;

            Transform instancedDoor = ASUtility.Instantiate(doorPrefab, null);

            instancedDoors[lastDoor%instancedDoors.Length] = instancedDoor.GetComponent<DoorManager>();
            instancedDoors[lastDoor%instancedDoors.Length].transform.position = Vector3.forward * lastDoor * doorDistance;

            //1s for the challenging methods to disappear
            yield return new WaitForSeconds(1f);

            if(oldDoor != null)
                Destroy(oldDoor);                
        }

        /// <summary>
        /// Prefabs are taken in order by lastCreated % prefab count, so they repeat once all have
        /// been used, and door k stands at x = (k + 1) * 20, giving 20, 40 and 60 for the first
        /// three.
        /// </summary>
        private void InstantiateNewTutorialDoor()
        {
            lastCreated++;

            if(instantiatedTutorialDoors[lastCreated%instantiatedTutorialDoors.Length] != null)
                Destroy(instantiatedTutorialDoors[lastCreated%instantiatedTutorialDoors.Length]);

            instantiatedTutorialDoors[lastCreated%instantiatedTutorialDoors.Length] = Instantiate(tutorialDoorsPrefabs[lastCreated%tutorialDoorsPrefabs.Length]);
            instantiatedTutorialDoors[lastCreated%instantiatedTutorialDoors.Length].transform.position = Vector3.right * (lastCreated + 1) * 20;
        }
        
        //assistant cheering
        IEnumerator ShowAssistantCheering(DoorManager dm)
        {
            // After one frame, moves one assistant, picked with even odds, to a random
            // assistantPos of the given door and plays a random reaction; only clapping plays the
            // AudioSource, and only when sound effects are active, while the others stop it and
            // shout through AssistantVoice.
            yield return null;
            
            if((femaleAssistant == null) || (maleAssistant == null))
                yield break;
            
            Transform chosenLocation = dm.assistantPos[UnityEngine.Random.Range(0, dm.assistantPos.Length)];
            
            float gender = UnityEngine.Random.Range(0f, 1f);
            
            if(gender >= 0.5f)
            {
                femaleAssistant.position = chosenLocation.position;
                femaleAssistant.rotation = chosenLocation.rotation;
                // The integer overload of Range excludes its upper bound, so i runs from 0 to 4.
                int i = UnityEngine.Random.Range(0, 5);
                switch(i)
                {
                    case 0: 
                        faAnimator.SetTrigger("Clapping");
                        if(DoorNinjaSFXManager.instance.IsActive)
                            faAudio.Play(); //with clapping cheering
                        break;
                    case 1: 
                        faAnimator.SetTrigger("ThumbsUp") ; 
                        faAudio.Stop();
                        faVoice.ShoutExclamation(0.2f); 
                        break;
                    case 2: 
                        faAnimator.SetTrigger("FistPump") ; 
                        faAudio.Stop();
                        faVoice.ShoutExclamation(0.2f); 
                        break;
                    case 3: 
                        faAnimator.SetTrigger("FistPumpAlt") ; 
                        faAudio.Stop(); //no clapping without thumbs up
                        faVoice.ShoutExclamation(0.2f); 
                        break;
                    case 4:
                        faAnimator.SetTrigger("Cheering"); 
                        faAudio.Stop(); //no clapping without thumbs up
                        faVoice.ShoutExclamation(0.2f); 
                        break;
                    default: 
                        faAnimator.SetTrigger("Cheering"); 
                        faAudio.Stop(); //no clapping without thumbs up
                        faVoice.ShoutExclamation(0.2f); 
                        break;
                }
            }
            else
            {
                maleAssistant.position = chosenLocation.position;
                maleAssistant.rotation = chosenLocation.rotation;
                int i = UnityEngine.Random.Range(0, 5);
                switch(i)
                {
                    case 0: 
                        maAnimator.SetTrigger("Clapping"); 
                        if(DoorNinjaSFXManager.instance.IsActive)
                            maAudio.Play (); 
                        yield break;
                    case 1: 
                        maAnimator.SetTrigger("ThumbsUp"); 
                        maAudio.Stop();
                        maVoice.ShoutExclamation(0.2f); 
                        yield break;
                    case 2: 
                        maAnimator.SetTrigger("FistPump"); 
                        maAudio.Stop();
                        maVoice.ShoutExclamation(0.2f); 
                        yield break;
                    case 3: 
                        maAnimator.SetTrigger("FistPumpAlt"); 
                        maAudio.Stop();
                        maVoice.ShoutExclamation(0.2f); 
                        yield break;
                    case 4: 
                        maAnimator.SetTrigger("Cheering"); 
                        maAudio.Stop();
                        maVoice.ShoutExclamation(0.2f); 
                        yield break;
                }
                
                maAnimator.SetTrigger("Cheering"); 
                maAudio.Stop();
                maVoice.ShoutExclamation(0.2f);
            }
        }

        //Initialize our ingame gameplay
        public void StartGame()
        {
            PlayGame();
        }

        //Initialize our ingame gameplay
        public void PlayGame()
        {
            // Initialize leaves State.Title, and the final assignment below is what switches
            // Update into play.
            demo.Stop();

            //update WLA
            DBManager.sendData();

            Initialize();

            DN_UIManager.instance.ShowMenu(inGame);
            DestroyDisposableObjs();
            DoorNinjaBGMManager.instance.PauseBGM(false);
            Time.timeScale = 1;
            WorldInteraction.enableInteraction = true;
            currentState = State.Game;

            // -- LOG --
            Log("--- LOG --- Game started.");

            if(AirSafetyWorldLogger.instance != null)
                AirSafetyWorldLogger.instance.StartDoorNinjaSession(false);
        }

        //Restarts the current gameplay
        public void RestartGame(float delay = 0.5f)
        {
            StartCoroutine(RestartDelayed(delay));
        }

        IEnumerator RestartDelayed(float delay)
        {
            // WaitForSeconds counts scaled time, so the delay is multiplied by timeScale to stay
            // near real seconds; from pause at 0.0001, a delay of 0.5 waits 0.00005 scaled
            // seconds, about half a real second.
            yield return new WaitForSeconds(delay * Time.timeScale);
            // timeScale is global and loading a scene does not restore it, so it is reset before
            // the reload.
            Time.timeScale = 1;
            UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        /// <summary>
        /// The two booleans after the score mark restart and quit: LogRestart passes true, false
        /// and this method passes false, true.
        /// </summary>
        public void LogQuit()
        {
            // -- LOG --
            Log("--- LOG --- The player has quit the current game.");

            if(AirSafetyWorldLogger.instance != null)
                AirSafetyWorldLogger.instance.StopDoorNinjaSession(actualDoor, string.Empty, ScoreManager.instance.score, false, true,
                    DoorNinjaBGMManager.instance.IsActive, DoorNinjaSFXManager.instance.IsActive);
        }

        public void LogRestart()
        {
            // -- LOG --
            Log("--- LOG --- The player has restarted the game.");

            if(AirSafetyWorldLogger.instance != null)
                AirSafetyWorldLogger.instance.StopDoorNinjaSession(actualDoor, string.Empty, ScoreManager.instance.score, true, false,
                    DoorNinjaBGMManager.instance.IsActive, DoorNinjaSFXManager.instance.IsActive);
        }

        public void LogTutorialEnd()
        {
            // -- LOG --
            Log("--- LOG --- The tutorial has ended after opening " + tutorialDoorsIndex + " doors.");

            if(AirSafetyWorldLogger.instance != null)
                AirSafetyWorldLogger.instance.StopDoorNinjaSession(tutorialDoorsIndex, string.Empty, 0, false, false,
                    DoorNinjaBGMManager.instance.IsActive, DoorNinjaSFXManager.instance.IsActive);
        }

        /// <summary>
        /// tutorialDoorsIndex already counts the door in play, so minus one gives the doors
        /// completed; LogTutorialEnd uses it whole because the last door is done.
        /// </summary>
        public void LogTutorialQuit()
        {
            // -- LOG --
            Log("--- LOG --- The player has quit the tutorial after opening " + (tutorialDoorsIndex - 1) + " doors.");

            if(AirSafetyWorldLogger.instance != null)
                AirSafetyWorldLogger.instance.StopDoorNinjaSession(tutorialDoorsIndex - 1, string.Empty, 0, false, true,
                    DoorNinjaBGMManager.instance.IsActive, DoorNinjaSFXManager.instance.IsActive);
        }

        public void PauseGame()
        {
            // Only a running game pauses, and timeScale is set near zero rather than to zero.
            if(currentState == State.Game)
            {
                // -- LOG --
                Log("--- LOG --- Game paused.");

                if(AirSafetyWorldLogger.instance != null)
                    AirSafetyWorldLogger.instance.PauseSession();

                DN_UIManager.instance.ShowMenu(pause);
                DoorNinjaBGMManager.instance.PauseBGM(true);
                Time.timeScale = 0.0001f;
                currentState = State.Pause;
            }
        }

        /// <summary>
        /// No state check: this sets State.Game from whatever state it is called in.
        /// </summary>
        public void ResumeGame()
        {
            // -- LOG --
            Log("--- LOG --- Game resumed.");

            if(AirSafetyWorldLogger.instance != null)
                AirSafetyWorldLogger.instance.ResumeSession();

            DN_UIManager.instance.ShowMenu(inGame);
            DoorNinjaBGMManager.instance.PauseBGM(false);
            Time.timeScale = 1f;
            WorldInteraction.enableInteraction = true;
            currentState = State.Game;
        }

        private bool infoScreenSeen;

        public void ShowInfo()
        {
            DN_UIManager.instance.ShowMenu(info);
            currentState = State.Info;
            DoorNinjaBGMManager.instance.PauseBGM(false);

            infoScreenSeen = true;
            // Persists across sessions; Start reads it back into infoScreenSeen.
            PlayerPrefs.SetInt("DN_infoSeen", 1);
        }

        public void ShowSettings()
        {
            currentState = State.Settings;
            DN_UIManager.instance.ShowMenu(settings);
            DoorNinjaBGMManager.instance.PauseBGM(false);
            Time.timeScale = 1f;
        }

        public void ShowMainMenu()
        {
            // Reloads the active scene, which resets this manager's instance state; only the
            // static doorKiller remains.
            DN_UIManager.instance.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, Time.timeScale);
        }

        //Invoked by the back pod menu button
        public void ReturnToMainMenu()
        {
            currentState = State.Title;
            DN_UIManager.instance.ShowMenu(title);
        }

        //Stops everything and shows the game over screen
        private void EndGame()
        {
            // Taken before the state changes; dropping the last seven characters turns an instance
            // name such as "DoorA(Clone)" into "DoorA", the form Initialize compares to prefab
            // names.
            doorKiller = instancedDoors[actualDoor%instancedDoors.Length].name;
            doorKiller = doorKiller.Substring(0, doorKiller.Length-7); //substring to ge the name of the killing prefab

            currentState = State.GameOver;
            // The back button stays off until ManageEarnedCoins re-enables it one second later,
            // together with the coin award.
            ManageBackButton.instance.enabled = false;

            ScreenShake.instance.Shake(1f);

            DoorNinjaSFXManager.instance.PlayCrash();

            WorldInteraction.enableInteraction = false;

            // Stored so Initialize can stop it if a new game starts during the pullback.
            endOffsetCoroutine = EndOffsetAnim();
            StartCoroutine(endOffsetCoroutine);

            DN_UIManager.instance.DisablePauseButton();

            StartCoroutine(ManageEarnedCoins(ScoreManager.instance.coins, 1f)); 

            DN_UIManager.instance.ShowMenu(gameOver);

            // -- LOG --
            Log("--- LOG --- Game over with score " + ScoreManager.instance.score + ".");
            if(AirSafetyWorldLogger.instance != null)
                AirSafetyWorldLogger.instance.StopDoorNinjaSession(actualDoor, doorKiller, ScoreManager.instance.score,
                    false, false, DoorNinjaBGMManager.instance.IsActive, DoorNinjaSFXManager.instance.IsActive);
            
            SocialWrapper.ReportLeaderboardScore("LEADERBOARD_ID_PLACEHOLDER", ScoreManager.instance.score);

            ScoreManager.instance.SaveOpenedDoorsCount();
        }

        IEnumerator EndOffsetAnim()
        {
            // The pullback starts after one second and lasts five: hitOffset grows by deltaTime /
            // 5 per frame until it reaches 1, and SmoothStep in Update clamps any overshoot.
            yield return new WaitForSeconds(1f);
            hitOffset = 0f;
            while(hitOffset < 1f)
            {
                hitOffset += Time.deltaTime/5f;
                yield return null;
            }

        }

        //Add coins earned
        IEnumerator ManageEarnedCoins(int coins, float delay)
        {
            yield return new WaitForSeconds(delay);
            ManageBackButton.instance.enabled = true;
            CoinsManager.Add(coins, AirSafetyWorldLogger.CoinSource.DoorNinja, true);
        }

        //Invoked by the GO button: animate the GameOver menu and go back to the terminal
        public void QuitGame(float delay) // taken from GameOver=>gameoverbuttons=>toterminal
        {
            StartCoroutine(QuitGameCoroutine(delay));
                
        }

        /// <summary>
        /// Waits in scaled time, then loads the Terminal scene through DN_UIManager.
        /// </summary>
        IEnumerator QuitGameCoroutine(float delay)
        {         
            yield return new WaitForSeconds(delay);
                        
            DN_UIManager.instance.LoadScene("Terminal");
        }

        private void DestroyDisposableObjs()
        {
            GameObject[] gos = GameObject.FindGameObjectsWithTag("Disposable");
            foreach(GameObject go in gos)
                Destroy(go);
        }

        #region Logging and debugging

        public void Log(string s)
		{	
        }

        #endregion
    }
}
