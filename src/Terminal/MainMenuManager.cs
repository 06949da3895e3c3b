using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Terminal
{
    /// <summary>
    /// Manages a canvas of buttons to manage the UIKit.
    /// </summary>
    /// <remarks>Attach this class to this canvas. Other classes can request commands to be executed in this app.</remarks>


    public class MainMenuManager : UIManager.MenuManager
    {
        /// <summary>
        /// Unique instance of this class.
        /// </summary>
        public static MainMenuManager instance;

        /// <summary>
        /// Main menu of this app.
        /// </summary>
        public UIManager.Menu main;

        /// <summary>
        /// Menu that list aircraft manufacturers.
        /// </summary>
        public UIManager.Menu manufacterPanel;

        /// <summary>
        /// Menu to select a safety lesson.
        /// </summary>
        public UIManager.Menu lessonPanel;

        /// <summary>
        /// Menu to select a minigame.
        /// </summary>
        public UIManager.Menu minigamePanel;

        /// <summary>
        /// Menu to rate this app.
        /// </summary>
        public UIManager.Menu rateUsMenu;

        /// <summary>
        /// Menu to select a Airbus airplane.
        /// </summary>
        public UIManager.Menu airbusMenu;

        /// <summary>
        /// Menu to select a Boeing airplane.
        /// </summary>
        public UIManager.Menu boeingMenu;

        /// <summary>
        /// Menu to select a Bombardier airplane.
        /// </summary>
        public UIManager.Menu bombardierMenu;

        /// <summary>
        /// Menu to select a Embraer airplane.
        /// </summary>
        public UIManager.Menu embraerMenu;

        /// <summary>
        /// Audio of this application
        /// </summary>
        public AudioSource music;

        /// <summary>
        /// Timer after which the application reaches a latent state
        /// </summary>
        private float inactivityTimer = 0f;

        /// <summary>
        /// Index into ratingTimes. It is persisted in PlayerPrefs so every launch uses the same
        /// rating threshold.
        /// </summary>
        private int selectedTime;
        /// <summary>
        /// Thresholds that Start multiplies by 60 before comparing with TotalAppUsage, so 30 gives
        /// 1800.
        /// </summary>
        private float[] ratingTimes = {30, 40, 50, 60};

        /// <summary>
        /// Activates test features.
        /// </summary>
        public void DebugActivation()
        {
    
        }
        /// <summary>
        /// Init the lesson settings and the rating request time.
        /// </summary>
        void Awake()
        {
            // Set before anything else so other objects reaching instance during startup find this
            // one.
            instance = this;
            DBManager.sendData();
            // The settings object is created from Resources only when none exists, so reloading
            // this scene does not duplicate it.
            if (!SafetyCoachLessonSettings.instance)
            {
                Instantiate(Resources.Load("SafetyCoachLessonSettings"));
            }

            // Random.Range with int arguments excludes the maximum, so the default is an index
            // from 0 to 3. The first launch stores the random pick and later launches read it
            // back.
            selectedTime = PlayerPrefs.GetInt("SelectedTime", Random.Range(0, ratingTimes.Length));
            PlayerPrefs.SetInt("SelectedTime", selectedTime);
        }

        /// <summary>
        /// Pool the timer to detect when the app is inactive.
        /// </summary>
        void FixedUpdate()
        {
            // Idle time accumulates only on the main and lesson menus. Any other menu resets it.
            if (currentMenu == main || currentMenu == lessonPanel) {
                inactivityTimer += Time.fixedDeltaTime;
                if(inactivityTimer > 15f) {
                    AgentSelectionManager.instance.GetCool();
                    // Reset to -10 rather than 0, so after the first call the next one comes 25
                    // seconds later instead of 15.
                    inactivityTimer = -10;
                }
            } else {
                inactivityTimer = 0;
            }
        }

        /// <summary>
        /// Show the Rate request menu.
        /// </summary>
        void ShowRatingRequest()
        {
            // This two-argument overload comes from the base class, so lastMenu and the camera are
            // not updated for this popup.
            ShowMenu(rateUsMenu, true);
        }
        
        /// <summary>
        /// Init the start menus to select the menpower and the lesson.
        /// </summary>
        void Start()
        {
            // bgmActive defaults to 1, so music plays unless the preference holds some other
            // value.
            if (PlayerPrefs.GetInt("bgmActive", 1) == 1)
            {
                music.Play();
            }
            else
            {
                music.Stop();
            }
            
            
            /* Rating Check */
	        int	ratingRequested = PlayerPrefs.GetInt("RatingRequested", 0);
            float totalAppUsage = PlayerPrefs.GetFloat("TotalAppUsage", 0);
	// The flag is saved before showing the popup, so the request appears once only. The early
	// return skips LoadStartMenu while the popup is open. With threshold 40, the request comes at
	// 2400 and ShowIfNeeded(true) at 3600 once the request has been made.
	if(ratingRequested == 0 && totalAppUsage >= ratingTimes[selectedTime]*60)
            {
                    PlayerPrefs.SetInt("RatingRequested", 1);
                    ShowRatingRequest();
                    return;
            } else 
            if(totalAppUsage >= ratingTimes[selectedTime]*60*1.5f)
            {
                    SelfAdsManager.instance.ShowIfNeeded(true);
            } else {
                    SelfAdsManager.instance.ShowIfNeeded(false);
            }

            LoadStartMenu();          
        }
        
        /// <summary>
        /// Save the last page reached.
        /// </summary>
        static string lastMenu = "";

        /// <summary>
        /// Save the last selected procedure.
        /// </summary>
        public static string lastProcedure = "";

        /// <summary>
        /// Loads the last menu reached previously.
        /// </summary>
        public void LoadStartMenu()
        {
            // lastMenu is static, so it survives leaving and reloading this scene. Empty means the
            // start menu.
            if (lastMenu != string.Empty)
            {
                switch (lastMenu)
                {
                    case "SelectBriefing":
                        // The camera is set here with the extra flag before ShowMenu, which sets
                        // it again by menu name.
                        CameraController.instance.SetCamera("Selection", true);
                        ShowMenu(lessonPanel);
                        break;
                    case "SelectManufacturer":
                        CameraController.instance.SetCamera("Airport", true);
                        ShowMenu(manufacterPanel);
                        break;
                    case "SelectModel_AIRBUS":
                        CameraController.instance.SetCamera("Airport", true);
                        ShowMenu(airbusMenu);
                        break;
                    case "SelectModel_BOEING":
                        CameraController.instance.SetCamera("Airport", true);
                        ShowMenu(boeingMenu);
                        break;
                    case "SelectModel_EMBRAER":
                        CameraController.instance.SetCamera("Airport", true);
                        ShowMenu(embraerMenu);
                        break;
                    case "SelectModel_BOMBARDIER":
                        CameraController.instance.SetCamera("Airport", true);
                        ShowMenu(bombardierMenu);
                        break;
                    case "SelectMinigame":
                        CameraController.instance.SetCamera("Airport", true);
                        ShowMenu(minigamePanel);
                        break;
                    default:
                        ShowMenu(startMenu);
                        break;
                }
            }
            else
            {
                ShowMenu(startMenu);
            }
        }
        
        /// <summary>
        /// Loads the menu and closes the Rate request popup.
        /// </summary>
        public void CloseRatingRequest()
        {
            /* Tracking Rating Annullato */
            if (AirSafetyWorldLogger.instance)
            {
                // The second argument records the choice made on the rating popup: 0 here, 1 in
                // OpenStore, 2 in SendFeedback. The first argument is the threshold taken from
                // ratingTimes.
                AirSafetyWorldLogger.instance.SaveRateFeedbackEvent((int)ratingTimes[selectedTime], 0);
            }
            
            LoadStartMenu();
        }

        /// <summary>
        /// Quits this application.
        /// </summary>
        public void QuitApplication()
        {
            Application.Quit();
        }

        /// <summary>
        /// Selects a safety lesson.
        /// </summary>
        /// <param name="lesson">Input string, it can assume these values: "Exits", "FireExtinguisher", "Cabin", "Fusolage" and "DoorOperations".</param>
        public void SelectLesson(string lesson)
        {
            // Only Exits and DoorOperations set aircraftLesson and go on to the manufacturer menu.
            // Other lessons clear the aircraft and load LessonBuilder directly, leaving
            // aircraftLesson at its previous value.
            if (lesson == "Exits")
                aircraftLesson = BriefingsButtonChecker.AircraftLesson.Exits;
            else if (lesson == "DoorOperations")
                aircraftLesson = BriefingsButtonChecker.AircraftLesson.DoorOperations;

            SetGender(AgentSelectionManager.instance.IsMaleSelected());
            SafetyCoachLessonSettings.instance.procedure = lesson;
            lastProcedure = lesson;

            // This is an instance field, so it is false again after every scene load.
            // SelectAircraft then falls back to the static lastProcedure, as when LoadStartMenu
            // reopens a model menu directly.
            procedureSetted = true;
            if (lesson == "Exits" || lesson == "DoorOperations")
                ShowMenu(manufacterPanel);
            else
            {
                SafetyCoachLessonSettings.instance.aircraft = "";
                SceneManager.LoadScene("LessonBuilder");
            }      
        }

        /// <summary>
        /// Returns the aircraft lesson.
        /// </summary>
        public static BriefingsButtonChecker.AircraftLesson aircraftLesson;

        /// <summary>
        /// Selects an aircraft, and sets these values in your SafetyCoachLessonSettings instance.
        /// </summary>
        /// <param name="aircraft">Input string, you can choose of an aircraft taking your manufacter name.</param>
        public void SelectAircraft(string aircraft)
        {
            SetGender(AgentSelectionManager.instance.IsMaleSelected());
            // Without this, a model menu restored from lastMenu would start a lesson with whatever
            // procedure the settings object still holds.
            if (!procedureSetted)
            {
                SafetyCoachLessonSettings.instance.procedure = lastProcedure;
            }
            SafetyCoachLessonSettings.instance.aircraft = aircraft;

            SceneManager.LoadScene("LessonBuilder");
        }

        /// <summary>
        /// Indicates whether a procedure has been selected in this menu.
        /// </summary>
        bool procedureSetted = false;

        /// <summary>
        /// Indicate if a touch input is on a graphic interface.
        /// </summary>
        private bool isTouchingUI = false;

        /// <summary>
        /// Return if a touch input is on a graphic interface.
        /// </summary>
        public bool IsTouchingUI
        {
            get
            {
                if (!Application.isMobilePlatform)
                {
                    // On desktop the check uses the mouse pointer.
                    isTouchingUI = EventSystem.current.IsPointerOverGameObject();
                }
                else
                {
                    // On mobile only touch ids 0 and 1 are checked, so a third finger over UI is
                    // not detected.
                    isTouchingUI = EventSystem.current.IsPointerOverGameObject(0) || EventSystem.current.IsPointerOverGameObject(1);
                }

                return isTouchingUI;
            }
            set
            {
                isTouchingUI = value;
            }
        }


        /// <summary>
        /// Shows the desired menu.
        /// </summary>
        /// <param name="menu">Menu to show.</param>
        public void ShowMenu(UIManager.Menu menu)
        {
            base.ShowMenu(menu);
            // The main menu clears lastMenu so the next load shows startMenu. Other menus are
            // stored by GameObject name, which must match the cases below and in LoadStartMenu.
            if (menu == main)
            {
                lastMenu = "";
            }
            else
            {
                lastMenu = menu.name;
            }

            switch (menu.name)
            {
                case "Main":
                    CameraController.instance.SetCamera("Default");
                    AgentSelectionManager.instance.SetActiveSelection(false);
                    break;
                case "SelectBriefing":
                    CameraController.instance.SetCamera("Selection");
                    AgentSelectionManager.instance.SetActiveSelection(true);
                    break;
                case "SelectManufacturer":
                case "SelectModel_AIRBUS":
                case "SelectModel_BOEING":
                case "SelectModel_EMBRAER":
                case "SelectModel_BOMBARDIER":
                case "SelectMinigame":
                    CameraController.instance.SetCamera("Airport");
                    AgentSelectionManager.instance.SetActiveSelection(false);
                    break;
            }
        }

        /// <summary>
        /// Sets the agent gender.
        /// </summary>
        /// <param name="isMale">Input bool, it receive the boolean value that indicate if agent is male (true) or female (false).</param>
        public void SetGender(bool isMale)
        {
            if (isMale)
            {
                SafetyCoachLessonSettings.instance.demonstratorGender = "Male";
            }
            else
            {
                SafetyCoachLessonSettings.instance.demonstratorGender = "Female";
            }
        }

        /// <summary>
        /// Opens a web address where the other applications of the developers are listed.
        /// </summary>
        public void OpenMoreGames()
        {
            Application.OpenURL("http://apps.airsafety.example/apps/");
        }

        /// <summary>
        /// Opens the store page of this app.
        /// </summary>
        public void OpenStore()
        {
            if (AirSafetyWorldLogger.instance)
            {
                AirSafetyWorldLogger.instance.SaveRateFeedbackEvent((int)ratingTimes[selectedTime], 1);
            }

            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.airsafetyworld");
            // Returning to the start menu replaces the rating popup once the store has been
            // opened.
            LoadStartMenu();
        }

        /// <summary>
        /// Send a feedback message to the development team.
        /// </summary>
        public void SendFeedback()
        {
            if (AirSafetyWorldLogger.instance)
            {
                AirSafetyWorldLogger.instance.SaveRateFeedbackEvent((int)ratingTimes[selectedTime], 2);
            }
            
            string email = "feedback@airsafety.example";
            // EscapeURL turns spaces into "+", which mailto does not read as spaces. Replacing
            // them with %20 keeps the spaces.
            string subject = WWW.EscapeURL("Air Safety World - Feedback").Replace("+", "%20");
            string body = WWW.EscapeURL(string.Empty).Replace("+", "%20");
            Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
            LoadStartMenu();
        }
    }
}
