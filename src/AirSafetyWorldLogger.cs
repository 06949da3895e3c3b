using UnityEngine;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Security.Cryptography;


public class AirSafetyWorldLogger : MonoBehaviour {

	
	public static AirSafetyWorldLogger instance;		

	const string CurrentVersion ="1.9";

	

	// Session stats
	DateTime sessionStartTime;
	int sessionTimezone;
	DateTime sessionStopTime;

	float playSeconds;

	int frameCount; 
	long totalFrameCount;
	int fpsMin;
	int fpsMax;
	int fpsMeasureNum;
	float timeSinceLastFps;
	    
	
	bool started;
	bool paused;

	public enum AcquirableItemType {
		Aircraft, Livery, Sticker, Condition
	}
	
	public enum CoinSource {
		SafetyCoach, PlaneEscape, DoorNinja, LaunchVest, AirEvacSea, AirEvacLand, MyFleetFlight, MyFleetSale
	}

	// Safety Coach Session stats
	string mySafetyCoachLesson;
	string mySafetyCoachAircraft;
	short mySafetyCoachChosenTrainer;
	
	List<Trial> myTrials;
	List<Step> mySteps;
	Trial currentTrial;
	Step currentStep;


	// AeroSim Session stats
	short myAeroSimsLevel;
	bool myAeroSimsPreceededByTutorial;
		
	bool myDoorNinjaIsTutorial;
	
	bool myLuggageEscapePreceededByTutorial;
	
	bool myLaunchVestPreceededByTutorial;	
	
	
	

	void Awake() {

		instance = this;
		DontDestroyOnLoad(gameObject);
		
		started = false;
		paused = false;

	}

	
	void Update() {
		if(started && !paused) {
			playSeconds += Time.deltaTime;
			
			timeSinceLastFps += Time.deltaTime;
			frameCount++;
			if(timeSinceLastFps>=1.0f) {
				fpsMeasureNum++;
				if(fpsMeasureNum>1) { // Discard first fps measure, containing all frames of start-up
					totalFrameCount += frameCount;
					if(frameCount<fpsMin) fpsMin = Mathf.RoundToInt((float)frameCount);
					if(frameCount>fpsMax) fpsMax = Mathf.RoundToInt((float)frameCount);
				}
				timeSinceLastFps = 0.0f;
				frameCount = 0;
			}
		}
	}
	

	
	public void SaveDeviceProfile() {

		
		string platform = "UNKNOWN";
		
		#if UNITY_IPHONE
		platform = "MOBILE_IOS";
		#endif
		
		#if UNITY_ANDROID
		platform = "MOBILE_AND";
		#endif
		
		
		JSONObject deviceProfileSO = new JSONObject(JSONObject.Type.OBJECT);
		
		deviceProfileSO.AddField("DeviceID", PlayerPrefs.GetString("DeviceID",string.Empty));
		deviceProfileSO.AddField("Platform", platform);		
		deviceProfileSO.AddField("FirstOperatingSystem", SystemInfo.operatingSystem);
		deviceProfileSO.AddField("DeviceModel", SystemInfo.deviceModel);
		deviceProfileSO.AddField("CPUModel", SystemInfo.processorType);
		deviceProfileSO.AddField("DeviceRAM", SystemInfo.systemMemorySize);
		deviceProfileSO.AddField("GPUModel", SystemInfo.graphicsDeviceName);
		deviceProfileSO.AddField("GPURAM", SystemInfo.graphicsMemorySize);
		deviceProfileSO.AddField("GPUAPI", SystemInfo.graphicsDeviceType.ToString());
		
		int screenWidth = PlayerPrefs.GetInt("MobileMaxWidth",0);
		int screenHeight = PlayerPrefs.GetInt("MobileMaxHeight",0);
		int dpi = PlayerPrefs.GetInt("MobileMaxDPI",0);
		
		deviceProfileSO.AddField("ScreenWidth", screenWidth);
		deviceProfileSO.AddField("ScreenHeight", screenHeight);
		deviceProfileSO.AddField("Dpi", dpi);
		deviceProfileSO.AddField("ScreenSize", Mathf.Sqrt(screenWidth*screenWidth+screenHeight*screenHeight)/dpi);		
		
		deviceProfileSO.AddField("FirstTimestamp", DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss"));
		deviceProfileSO.AddField("FirstTimezone", sessionTimezone);
		deviceProfileSO.AddField("FirstLanguage", ASUtility.GetApplicationSystemLanguage().ToString());

		
		deviceProfileSO.AddField("LastVersion",CurrentVersion);	
		deviceProfileSO.AddField("LastPlayerID",SocialWrapper.GetPlayerID());
		
		deviceProfileSO.AddField("SafetyCoachUsage", PlayerPrefs.GetFloat("SafetyCoachUsage",0));
		deviceProfileSO.AddField("MiniGamesUsage", PlayerPrefs.GetFloat("MiniGamesUsage",0));
		deviceProfileSO.AddField("MyFleetUsage", PlayerPrefs.GetFloat("MyFleetUsage",0));
		deviceProfileSO.AddField("TotalAppUsage", PlayerPrefs.GetFloat("TotalAppUsage",0));

		DBManager.saveData("DeviceProfile",deviceProfileSO);
	}
	
	
	void StartSession() {
		sessionStartTime = DateTime.Now;
		sessionTimezone = DateTimeOffset.Now.Offset.Hours - (DateTimeOffset.Now.LocalDateTime.IsDaylightSavingTime()?1:0);

		sessionStopTime = DateTime.Now;		

		timeSinceLastFps = 0;
		fpsMin = int.MaxValue;
		fpsMax = 0;
		fpsMeasureNum = 0;
		frameCount = 0;
		totalFrameCount = 0;
		playSeconds = 0.0f;

		started = true;
		paused = false;
	}

	

	
	
	public void StartSafetyCoachSession(string safetyCoachLesson, string safetyCoachAircraft, string safetyCoachChosenTrainer) {
		
		mySafetyCoachLesson = safetyCoachLesson;
		mySafetyCoachAircraft = safetyCoachAircraft;
		if(safetyCoachChosenTrainer.Equals("Female")) mySafetyCoachChosenTrainer = 1;
		else mySafetyCoachChosenTrainer = 0;
		
		
		myTrials = new List<Trial>();

		StartSession();
		
	}
	
	public void SafetyCoachStartTrial() {
		
		currentTrial = new Trial();
		mySteps = new List<Step>();
		currentStep = new Step();
		currentStep.StartDateTime = DateTime.Now;
		
	}
	
	public void SafetyCoachStepChange(int stepNumber, float duration, int hintsOffered, int hintsGiven, int errors, int interactionExplanations, int procedureExplanations) {
	
		currentStep.StepNumber = stepNumber;
		currentStep.Duration = duration;
		currentStep.Errors = errors;
		currentStep.GivenHints = hintsGiven;
		currentStep.OfferedHints = hintsOffered;
		currentStep.InteractionExplanations = interactionExplanations;
		currentStep.ProcedureExplanations = procedureExplanations;
		currentStep.StopDateTime = DateTime.Now;
		
		mySteps.Add(currentStep);
		
		
		currentStep = new Step();
		currentStep.StartDateTime = DateTime.Now;
		
	}
	
	public void SafetyCoachStopTrial(float duration) {
		currentTrial.Duration = duration;
		currentTrial.Steps = mySteps.ToArray();
		for (int i = 0; i < currentTrial.Steps.Length; i++) {
			currentTrial.Errors = currentTrial.Errors + currentTrial.Steps[i].Errors;
			currentTrial.GivenHints = currentTrial.GivenHints + currentTrial.Steps[i].GivenHints;
			currentTrial.InteractionExplanations = currentTrial.InteractionExplanations + currentTrial.Steps[i].InteractionExplanations;
			currentTrial.OfferedHints = currentTrial.OfferedHints + currentTrial.Steps[i].OfferedHints;
			currentTrial.ProcedureExplanations = currentTrial.ProcedureExplanations + currentTrial.Steps[i].ProcedureExplanations;

		}
		
		myTrials.Add(currentTrial);
	}
	
	
	public void StopSafetyCoachSession(int demonstrations, int additionalExplanations, bool userRestart, bool userExit, bool withMusic, bool withSoundEffects) {
		
		started = false;
		paused = false;
		
		sessionStopTime = DateTime.Now;
		
		PlayerPrefs.SetFloat("SafetyCoachUsage",PlayerPrefs.GetFloat("SafetyCoachUsage",0)+playSeconds);
		PlayerPrefs.SetFloat("TotalAppUsage",PlayerPrefs.GetFloat("TotalAppUsage",0)+playSeconds);	
		PlayerPrefs.Save();
		
		SaveDeviceProfile();
		
		
		
		JSONObject sessionSO = new JSONObject(JSONObject.Type.OBJECT);
		

		sessionSO.AddField("DeviceID", PlayerPrefs.GetString("DeviceID",string.Empty));
		sessionSO.AddField("Version",CurrentVersion);
		sessionSO.AddField("Lesson", mySafetyCoachLesson);
		sessionSO.AddField("Aircraft", mySafetyCoachAircraft);
		sessionSO.AddField("ChosenTrainer", mySafetyCoachChosenTrainer);


		if(fpsMeasureNum>1) {
			sessionSO.AddField("MinFps",fpsMin);
			sessionSO.AddField("MaxFps",fpsMax);
			sessionSO.AddField("AvgFps",Mathf.RoundToInt((float)totalFrameCount/(fpsMeasureNum-1)));
		}
		else {
			sessionSO.AddField("MinFps",-1);
			sessionSO.AddField("MaxFps",-1);
			sessionSO.AddField("AvgFps",-1);
		}
		
		sessionSO.AddField("StartTime",sessionStartTime.ToString("yyyy-MM-dd-HH-mm-ss"));
		sessionSO.AddField("StopTime",sessionStopTime.ToString("yyyy-MM-dd-HH-mm-ss"));
		sessionSO.AddField("Timezone",sessionTimezone);
		sessionSO.AddField("SecondsSpent", (int)playSeconds);
		
		sessionSO.AddField("Demonstrations", demonstrations);
		sessionSO.AddField("AdditionalExplanations", additionalExplanations);
			
		sessionSO.AddField("PlayerID",SocialWrapper.GetPlayerID());
		
		if(userRestart)	sessionSO.AddField("UserRestart",1);
		else sessionSO.AddField("UserRestart",0);
		if(userExit) sessionSO.AddField("UserExit",1);
		else sessionSO.AddField("UserExit",0);
		if(withMusic) sessionSO.AddField("WithMusic",1);
		else sessionSO.AddField("WithMusic",0);
		if(withSoundEffects) sessionSO.AddField("WithSoundEffects",1);
		else sessionSO.AddField("WithSoundEffects",0);
		
		JSONObject trialSO;
		
		JSONObject trialsSO=new JSONObject(JSONObject.Type.ARRAY);
		Trial[] trials = myTrials.ToArray();
		for(int trialNumber = 0; trialNumber < trials.Length; trialNumber++) {
			Trial trial = trials[trialNumber];
			trialSO = new JSONObject(JSONObject.Type.OBJECT);
			trialSO.AddField("TrialNumber",trialNumber);
			
			trialSO.AddField("SecondsSpent",trial.Duration);
			trialSO.AddField("OfferedHints",trial.OfferedHints);
			trialSO.AddField("GivenHints",trial.GivenHints);
			trialSO.AddField("Errors",trial.Errors);
			trialSO.AddField("InteractionExplanations",trial.InteractionExplanations);
			trialSO.AddField("ProcedureExplanations",trial.ProcedureExplanations);
			
			JSONObject stepSO;
			JSONObject stepsSO =new JSONObject(JSONObject.Type.ARRAY);
			foreach(Step step in trial.Steps) {
				stepSO = new JSONObject(JSONObject.Type.OBJECT);
				stepSO.AddField("StepNumber",step.StepNumber);
				
				stepSO.AddField("SecondsSpent",step.Duration);
				stepSO.AddField("OfferedHints",step.OfferedHints);
				stepSO.AddField("GivenHints",step.GivenHints);
				stepSO.AddField("Errors",step.Errors);
				stepSO.AddField("InteractionExplanations",step.InteractionExplanations);
				stepSO.AddField("ProcedureExplanations",step.ProcedureExplanations);
				
				stepsSO.Add(stepSO);
			}
			trialSO.AddField("SafetyCoachSteps",stepsSO);
			
			
			trialsSO.Add(trialSO);
		}
		sessionSO.AddField("SafetyCoachTrials", trialsSO);
		
		
		DBManager.saveData("SafetyCoachSession", sessionSO);
		
	}


	
	
	
	public void StartAeroSimSession(
		short aeroSimsLevel, 
		bool aeroSimsPreceededByTutorial) {
		
		myAeroSimsLevel = aeroSimsLevel;
		myAeroSimsPreceededByTutorial = aeroSimsPreceededByTutorial;


		StartSession();
		

	}
	
	
	public void StopAeroSimLuggageSession(
		float correctlyEvacuatedPercentage, 
		int exitedWithLuggage, 
		int secondsLeft, 
		int score, 
		bool starCompleted,
		bool starErrors,
		bool starSeconds, 
		short totalStars,
		bool userRestart,
		bool userExit,
		bool withMusic,
		bool withSoundEffects) {
		
		started = false;
		paused = false;
		
		sessionStopTime = DateTime.Now;
		
		PlayerPrefs.SetFloat("MiniGamesUsage",PlayerPrefs.GetFloat("MiniGamesUsage",0)+playSeconds);
		PlayerPrefs.SetFloat("TotalAppUsage",PlayerPrefs.GetFloat("TotalAppUsage",0)+playSeconds);		
		PlayerPrefs.Save();
		
		SaveDeviceProfile();

		
		JSONObject sessionSO = new JSONObject(JSONObject.Type.OBJECT);
		

		sessionSO.AddField("DeviceID", PlayerPrefs.GetString("DeviceID",string.Empty));
		sessionSO.AddField("Version",CurrentVersion);
		sessionSO.AddField("PreceededByTutorial",myAeroSimsPreceededByTutorial);
		sessionSO.AddField("Level", myAeroSimsLevel);
				
		if(fpsMeasureNum>1) {
			sessionSO.AddField("MinFps",fpsMin);
			sessionSO.AddField("MaxFps",fpsMax);
			sessionSO.AddField("AvgFps",Mathf.RoundToInt((float)totalFrameCount/(fpsMeasureNum-1)));
		}
		else {
			sessionSO.AddField("MinFps",-1);
			sessionSO.AddField("MaxFps",-1);
			sessionSO.AddField("AvgFps",-1);
		}
		
		sessionSO.AddField("StartTime",sessionStartTime.ToString("yyyy-MM-dd-HH-mm-ss"));
		sessionSO.AddField("StopTime",sessionStopTime.ToString("yyyy-MM-dd-HH-mm-ss"));
		sessionSO.AddField("Timezone",sessionTimezone);
		sessionSO.AddField("PlaySeconds", (int)playSeconds);


		sessionSO.AddField("CorrectlyEvacuatedPercentage", correctlyEvacuatedPercentage);
		sessionSO.AddField("ExitedWithLuggage", exitedWithLuggage);
		sessionSO.AddField("SecondsLeft", secondsLeft);
		sessionSO.AddField("Score", score);
		sessionSO.AddField("StarCompleted", starCompleted);
		sessionSO.AddField("StarErrors", starErrors);
		sessionSO.AddField("StarSeconds", starSeconds);
		sessionSO.AddField("TotalStars", totalStars);
		
		sessionSO.AddField("PlayerID",SocialWrapper.GetPlayerID());


		if(userRestart)	sessionSO.AddField("UserRestart",1);
		else sessionSO.AddField("UserRestart",0);
		if(userExit) sessionSO.AddField("UserExit",1);
		else sessionSO.AddField("UserExit",0);
		if(withMusic) sessionSO.AddField("WithMusic",1);
		else sessionSO.AddField("WithMusic",0);
		if(withSoundEffects) sessionSO.AddField("WithSoundEffects",1);
		else sessionSO.AddField("WithSoundEffects",0);
		
		
		DBManager.saveData("AeroSimLuggageSession", sessionSO);

	}
	
	public void StopAeroSimLifeVestSession(
		float correctlyEvacuatedPercentage, 
		int exitedWithoutLifeVest,
		int exitedWithoutInflating,
		int inflatedInside, 
		int secondsLeft, 
		int score, 
		bool starCompleted,
		bool starErrors,
		bool starSeconds, 
		short totalStars,
		bool userRestart,
		bool userExit,
		bool withMusic,
		bool withSoundEffects) {
		
		started = false;
		paused = false;

		sessionStopTime = DateTime.Now;
		
		PlayerPrefs.SetFloat("MiniGamesUsage",PlayerPrefs.GetFloat("MiniGamesUsage",0)+playSeconds);
		PlayerPrefs.SetFloat("TotalAppUsage",PlayerPrefs.GetFloat("TotalAppUsage",0)+playSeconds);	
		PlayerPrefs.Save();
		
		SaveDeviceProfile();
		

		JSONObject sessionSO = new JSONObject(JSONObject.Type.OBJECT);
		

		sessionSO.AddField("DeviceID", PlayerPrefs.GetString("DeviceID",string.Empty));
		sessionSO.AddField("Version",CurrentVersion);
		sessionSO.AddField("PreceededByTutorial",myAeroSimsPreceededByTutorial);
		sessionSO.AddField("Level", myAeroSimsLevel);
		
		if(fpsMeasureNum>1) {
			sessionSO.AddField("MinFps",fpsMin);
			sessionSO.AddField("MaxFps",fpsMax);
			sessionSO.AddField("AvgFps",Mathf.RoundToInt((float)totalFrameCount/(fpsMeasureNum-1)));
		}
		else {
			sessionSO.AddField("MinFps",-1);
			sessionSO.AddField("MaxFps",-1);
			sessionSO.AddField("AvgFps",-1);
		}
				
		sessionSO.AddField("StartTime",sessionStartTime.ToString("yyyy-MM-dd-HH-mm-ss"));
		sessionSO.AddField("StopTime",sessionStopTime.ToString("yyyy-MM-dd-HH-mm-ss"));
		sessionSO.AddField("Timezone",sessionTimezone);
		sessionSO.AddField("PlaySeconds", (int)playSeconds);


		sessionSO.AddField("CorrectlyEvacuatedPercentage", correctlyEvacuatedPercentage);
		sessionSO.AddField("ExitedWithoutLifeVest", exitedWithoutLifeVest);
		sessionSO.AddField("ExitedWithoutInflating", exitedWithoutInflating);
		sessionSO.AddField("InflatedInside", inflatedInside);
		sessionSO.AddField("SecondsLeft", secondsLeft);
		sessionSO.AddField("Score", score);
		sessionSO.AddField("StarCompleted", starCompleted);
		sessionSO.AddField("StarErrors", starErrors);
		sessionSO.AddField("StarSeconds", starSeconds);
		sessionSO.AddField("TotalStars", totalStars);
		sessionSO.AddField("PlayerID",SocialWrapper.GetPlayerID());
		
		
		
		if(userRestart)	sessionSO.AddField("UserRestart",1);
		else sessionSO.AddField("UserRestart",0);
		if(userExit) sessionSO.AddField("UserExit",1);
		else sessionSO.AddField("UserExit",0);
		if(withMusic) sessionSO.AddField("WithMusic",1);
		else sessionSO.AddField("WithMusic",0);
		if(withSoundEffects) sessionSO.AddField("WithSoundEffects",1);
		else sessionSO.AddField("WithSoundEffects",0);
		
		
		DBManager.saveData("AeroSimLifeVestSession", sessionSO);
	}
	
	
	
	public void StartDoorNinjaSession(
		bool doorNinjaIsTutorial) {
		
		myDoorNinjaIsTutorial = doorNinjaIsTutorial;
		
		StartSession();
		

	}
	
	public void StopDoorNinjaSession(
		int openedDoors, 
		string wrongDoor, 
		int score,
		bool userRestart,
		bool userExit,
		bool withMusic,
		bool withSoundEffects) {
		
		started = false;
		paused = false;
		
		sessionStopTime = DateTime.Now;
		
		PlayerPrefs.SetFloat("MiniGamesUsage",PlayerPrefs.GetFloat("MiniGamesUsage",0)+playSeconds);
		PlayerPrefs.SetFloat("TotalAppUsage",PlayerPrefs.GetFloat("TotalAppUsage",0)+playSeconds);	
		PlayerPrefs.Save();
		
		SaveDeviceProfile();

		
		JSONObject sessionSO = new JSONObject(JSONObject.Type.OBJECT);
		

		sessionSO.AddField("DeviceID", PlayerPrefs.GetString("DeviceID",string.Empty));
		sessionSO.AddField("Version",CurrentVersion);
		sessionSO.AddField("IsTutorial",myDoorNinjaIsTutorial);
				
		if(fpsMeasureNum>1) {
			sessionSO.AddField("MinFps",fpsMin);
			sessionSO.AddField("MaxFps",fpsMax);
			sessionSO.AddField("AvgFps",Mathf.RoundToInt((float)totalFrameCount/(fpsMeasureNum-1)));
		}
		else {
			sessionSO.AddField("MinFps",-1);
			sessionSO.AddField("MaxFps",-1);
			sessionSO.AddField("AvgFps",-1);
		}
		
		sessionSO.AddField("StartTime",sessionStartTime.ToString("yyyy-MM-dd-HH-mm-ss"));
		sessionSO.AddField("StopTime",sessionStopTime.ToString("yyyy-MM-dd-HH-mm-ss"));
		sessionSO.AddField("Timezone",sessionTimezone);
		sessionSO.AddField("PlaySeconds", (int)playSeconds);

		sessionSO.AddField("OpenedDoors", openedDoors);
		sessionSO.AddField("WrongDoor", wrongDoor);
		sessionSO.AddField("Score", score);
		sessionSO.AddField("PlayerID",SocialWrapper.GetPlayerID());
		
		if(userRestart)	sessionSO.AddField("UserRestart",1);
		else sessionSO.AddField("UserRestart",0);
		if(userExit) sessionSO.AddField("UserExit",1);
		else sessionSO.AddField("UserExit",0);
		if(withMusic) sessionSO.AddField("WithMusic",1);
		else sessionSO.AddField("WithMusic",0);
		if(withSoundEffects) sessionSO.AddField("WithSoundEffects",1);
		else sessionSO.AddField("WithSoundEffects",0);
		
		
		DBManager.saveData("DoorNinjaSession", sessionSO);
		
	}
	
	public void StartLuggageEscapeSession(
		bool luggageEscapePreceededByTutorial) {
		
		myLuggageEscapePreceededByTutorial = luggageEscapePreceededByTutorial;
		
		StartSession();
	}
	
	
	public void StopLuggageEscapeSession( 
		int rightPersonError,
		int luggagePersonError,
		int stopPersonError, 
		int jumpingPersonError,
		int correctedPersons, 
		int score, 
		bool userRestart,
		bool userExit,
		bool withMusic,
		bool withSoundEffects) {
		
		started = false;
		paused = false;
		
		sessionStopTime = DateTime.Now;
		
		PlayerPrefs.SetFloat("MiniGamesUsage",PlayerPrefs.GetFloat("MiniGamesUsage",0)+playSeconds);
		PlayerPrefs.SetFloat("TotalAppUsage",PlayerPrefs.GetFloat("TotalAppUsage",0)+playSeconds);	
		PlayerPrefs.Save();
		
		SaveDeviceProfile();

		
		JSONObject sessionSO = new JSONObject(JSONObject.Type.OBJECT);
		

		sessionSO.AddField("DeviceID", PlayerPrefs.GetString("DeviceID",string.Empty));
		sessionSO.AddField("Version",CurrentVersion);
		sessionSO.AddField("PreceededByTutorial",myLuggageEscapePreceededByTutorial);
				
		if(fpsMeasureNum>1) {
			sessionSO.AddField("MinFps",fpsMin);
			sessionSO.AddField("MaxFps",fpsMax);
			sessionSO.AddField("AvgFps",Mathf.RoundToInt((float)totalFrameCount/(fpsMeasureNum-1)));
		}
		else {
			sessionSO.AddField("MinFps",-1);
			sessionSO.AddField("MaxFps",-1);
			sessionSO.AddField("AvgFps",-1);
		}
		
		sessionSO.AddField("StartTime",sessionStartTime.ToString("yyyy-MM-dd-HH-mm-ss"));
		sessionSO.AddField("StopTime",sessionStopTime.ToString("yyyy-MM-dd-HH-mm-ss"));
		sessionSO.AddField("Timezone",sessionTimezone);
		sessionSO.AddField("PlaySeconds", (int)playSeconds);

		sessionSO.AddField("RightPersonError", rightPersonError);
		sessionSO.AddField("LuggagePersonError", luggagePersonError);
		sessionSO.AddField("StopPersonError", stopPersonError);
		sessionSO.AddField("JumpingPersonError", jumpingPersonError);
		sessionSO.AddField("CorrectedPersons", correctedPersons);
		sessionSO.AddField("Score", score);
		sessionSO.AddField("PlayerID",SocialWrapper.GetPlayerID());
		
		if(userRestart)	sessionSO.AddField("UserRestart",1);
		else sessionSO.AddField("UserRestart",0);
		if(userExit) sessionSO.AddField("UserExit",1);
		else sessionSO.AddField("UserExit",0);
		if(withMusic) sessionSO.AddField("WithMusic",1);
		else sessionSO.AddField("WithMusic",0);
		if(withSoundEffects) sessionSO.AddField("WithSoundEffects",1);
		else sessionSO.AddField("WithSoundEffects",0);
		
		
		DBManager.saveData("LuggageEscapeSession", sessionSO);

	}
	
	
	public void StartLaunchVestSession(
		bool launchVestSessionPreceededByTutorial) {
		
		myLaunchVestPreceededByTutorial = launchVestSessionPreceededByTutorial;
		
		StartSession();

	}
	

	
	public void StopLaunchVestSession(
		int wokenPersons,
		int missedPersons, 
		int leftObjects, 
		int score, 
		bool userRestart,
		bool userExit,
		bool withMusic,
		bool withSoundEffects) {
		
		started = false;
		paused = false;
		
		sessionStopTime = DateTime.Now;
		
		PlayerPrefs.SetFloat("MiniGamesUsage",PlayerPrefs.GetFloat("MiniGamesUsage",0)+playSeconds);
		PlayerPrefs.SetFloat("TotalAppUsage",PlayerPrefs.GetFloat("TotalAppUsage",0)+playSeconds);	
		PlayerPrefs.Save();
		
		SaveDeviceProfile();

		
		JSONObject sessionSO = new JSONObject(JSONObject.Type.OBJECT);
		

		sessionSO.AddField("DeviceID", PlayerPrefs.GetString("DeviceID",string.Empty));
		sessionSO.AddField("Version",CurrentVersion);
		sessionSO.AddField("PreceededByTutorial",myLaunchVestPreceededByTutorial);
				
		if(fpsMeasureNum>1) {
			sessionSO.AddField("MinFps",fpsMin);
			sessionSO.AddField("MaxFps",fpsMax);
			sessionSO.AddField("AvgFps",Mathf.RoundToInt((float)totalFrameCount/(fpsMeasureNum-1)));
		}
		else {
			sessionSO.AddField("MinFps",-1);
			sessionSO.AddField("MaxFps",-1);
			sessionSO.AddField("AvgFps",-1);
		}
		
		sessionSO.AddField("StartTime",sessionStartTime.ToString("yyyy-MM-dd-HH-mm-ss"));
		sessionSO.AddField("StopTime",sessionStopTime.ToString("yyyy-MM-dd-HH-mm-ss"));
		sessionSO.AddField("Timezone",sessionTimezone);
		sessionSO.AddField("PlaySeconds", (int)playSeconds);

		sessionSO.AddField("WokenPersons", wokenPersons);
		sessionSO.AddField("MissedPersons", missedPersons);
		sessionSO.AddField("LeftObjects", leftObjects);
		sessionSO.AddField("Score", score);
		sessionSO.AddField("PlayerID",SocialWrapper.GetPlayerID());
		
		if(userRestart)	sessionSO.AddField("UserRestart",1);
		else sessionSO.AddField("UserRestart",0);
		if(userExit) sessionSO.AddField("UserExit",1);
		else sessionSO.AddField("UserExit",0);
		if(withMusic) sessionSO.AddField("WithMusic",1);
		else sessionSO.AddField("WithMusic",0);
		if(withSoundEffects) sessionSO.AddField("WithSoundEffects",1);
		else sessionSO.AddField("WithSoundEffects",0);
		
		
		DBManager.saveData("LaunchVestSession", sessionSO);
		
	}
	
	
	
	
	public void StartMyFleetMainSession() {
		
		StartSession();
	}
	
	public void StopMyFleetMainSession(
		int secondsInShop,
		int secondsInStats,
		int secondsInFlights,
		int secondsInFirstPersonExplore,
		int secondsInThirdPersonExplore,
		int secondsInConditions,
		bool exitToMenu,
		bool withMusic,
		bool withSoundEffects) {
		
		started = false;
		paused = false;
		
		sessionStopTime = DateTime.Now;
		
		PlayerPrefs.SetFloat("MyFleetUsage",PlayerPrefs.GetFloat("MyFleetUsage",0)+playSeconds);
		PlayerPrefs.SetFloat("TotalAppUsage",PlayerPrefs.GetFloat("TotalAppUsage",0)+playSeconds);		
		PlayerPrefs.Save();
		
		SaveDeviceProfile();

		
		JSONObject sessionSO = new JSONObject(JSONObject.Type.OBJECT);
		

		sessionSO.AddField("DeviceID", PlayerPrefs.GetString("DeviceID",string.Empty));
		sessionSO.AddField("Version",CurrentVersion);
				
		if(fpsMeasureNum>1) {
			sessionSO.AddField("MinFps",fpsMin);
			sessionSO.AddField("MaxFps",fpsMax);
			sessionSO.AddField("AvgFps",Mathf.RoundToInt((float)totalFrameCount/(fpsMeasureNum-1)));
		}
		else {
			sessionSO.AddField("MinFps",-1);
			sessionSO.AddField("MaxFps",-1);
			sessionSO.AddField("AvgFps",-1);
		}
		
		sessionSO.AddField("StartTime",sessionStartTime.ToString("yyyy-MM-dd-HH-mm-ss"));
		sessionSO.AddField("StopTime",sessionStopTime.ToString("yyyy-MM-dd-HH-mm-ss"));
		sessionSO.AddField("Timezone",sessionTimezone);
		sessionSO.AddField("SecondsSpent", (int)playSeconds);

		sessionSO.AddField("SecondsInShop", secondsInShop);
		sessionSO.AddField("SecondsInStats", secondsInStats);
		sessionSO.AddField("SecondsInFlights", secondsInFlights);
		sessionSO.AddField("SecondsInFirstPersonExplore", secondsInFirstPersonExplore);
		sessionSO.AddField("SecondsInThirdPersonExplore", secondsInThirdPersonExplore);
		sessionSO.AddField("SecondsInConditions", secondsInConditions);
		sessionSO.AddField("PlayerID",SocialWrapper.GetPlayerID());
		
		if(exitToMenu) sessionSO.AddField("ExitToMenu",1);
		else sessionSO.AddField("ExitToMenu",0);
		if(withMusic) sessionSO.AddField("WithMusic",1);
		else sessionSO.AddField("WithMusic",0);
		if(withSoundEffects) sessionSO.AddField("WithSoundEffects",1);
		else sessionSO.AddField("WithSoundEffects",0);
		
		
		DBManager.saveData("MyFleetMainSession", sessionSO);
	}
	
	
	public void StartMyFleetAircraftSession() {
		
		StartSession();
	}
	
	public void StopMyFleetAircraftSession(
		string aircraftModel,
		int secondsInCustomize,
		int secondsInTravel,
		int secondsInSpecs,
		int secondsInTour,
		bool withMusic,
		bool withSoundEffects) {
		
		started = false;
		paused = false;
		
		sessionStopTime = DateTime.Now;
		
		PlayerPrefs.SetFloat("MyFleetUsage",PlayerPrefs.GetFloat("MyFleetUsage",0)+playSeconds);
		PlayerPrefs.SetFloat("TotalAppUsage",PlayerPrefs.GetFloat("TotalAppUsage",0)+playSeconds);	
		PlayerPrefs.Save();
		
		SaveDeviceProfile();

		
		JSONObject sessionSO = new JSONObject(JSONObject.Type.OBJECT);
		

		sessionSO.AddField("DeviceID", PlayerPrefs.GetString("DeviceID",string.Empty));
		sessionSO.AddField("Version",CurrentVersion);
				
		if(fpsMeasureNum>1) {
			sessionSO.AddField("MinFps",fpsMin);
			sessionSO.AddField("MaxFps",fpsMax);
			sessionSO.AddField("AvgFps",Mathf.RoundToInt((float)totalFrameCount/(fpsMeasureNum-1)));
		}
		else {
			sessionSO.AddField("MinFps",-1);
			sessionSO.AddField("MaxFps",-1);
			sessionSO.AddField("AvgFps",-1);
		}
		
		sessionSO.AddField("StartTime",sessionStartTime.ToString("yyyy-MM-dd-HH-mm-ss"));
		sessionSO.AddField("StopTime",sessionStopTime.ToString("yyyy-MM-dd-HH-mm-ss"));
		sessionSO.AddField("Timezone",sessionTimezone);
		sessionSO.AddField("SecondsSpent", (int)playSeconds);

		sessionSO.AddField("AircraftModel", aircraftModel);
		sessionSO.AddField("SecondsInCustomize", secondsInCustomize);
		sessionSO.AddField("SecondsInTravel", secondsInTravel);
		sessionSO.AddField("SecondsInSpecs", secondsInSpecs);
		sessionSO.AddField("SecondsInTour", secondsInTour);
		sessionSO.AddField("PlayerID",SocialWrapper.GetPlayerID());
		
		if(withMusic) sessionSO.AddField("WithMusic",1);
		else sessionSO.AddField("WithMusic",0);
		if(withSoundEffects) sessionSO.AddField("WithSoundEffects",1);
		else sessionSO.AddField("WithSoundEffects",0);
		
		
		DBManager.saveData("MyFleetAircraftSession", sessionSO);
	}
	
	public void PauseSession() {
		paused = true;
	}

	public void ResumeSession() {
		paused = false;
	}
	
	public void SaveMyFleetShopEvent(AcquirableItemType itemType, string itemName, int coinsSpent) {


		JSONObject shopEventSO = new JSONObject(JSONObject.Type.OBJECT);
		
		shopEventSO.AddField("DeviceID", PlayerPrefs.GetString("DeviceID",string.Empty));
		shopEventSO.AddField("Version",CurrentVersion);
		shopEventSO.AddField("EventTime",DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss"));
		shopEventSO.AddField("Timezone",DateTimeOffset.Now.Offset.Hours - (DateTimeOffset.Now.LocalDateTime.IsDaylightSavingTime()?1:0));
		shopEventSO.AddField("ItemType", itemType.ToString());
		shopEventSO.AddField("ItemName", itemName);
		shopEventSO.AddField("CoinsSpent", coinsSpent);
		shopEventSO.AddField("PlayerID",SocialWrapper.GetPlayerID());
		
		DBManager.saveData("MyFleetShopEvent", shopEventSO);
	}
	
	
	public void SaveMyFleetFlightEvent(string aircraftModel, string destination, bool isLeaving, float secondsOfAnimation) {
		
		JSONObject flightEventSO = new JSONObject(JSONObject.Type.OBJECT);
		
		flightEventSO.AddField("DeviceID", PlayerPrefs.GetString("DeviceID",string.Empty));
		flightEventSO.AddField("Version",CurrentVersion);
		flightEventSO.AddField("EventTime",DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss"));
		flightEventSO.AddField("Timezone",DateTimeOffset.Now.Offset.Hours - (DateTimeOffset.Now.LocalDateTime.IsDaylightSavingTime()?1:0));
		
		flightEventSO.AddField("AircraftModel", aircraftModel);
		flightEventSO.AddField("Destination", destination);
		if(isLeaving) flightEventSO.AddField("IsLeaving",1);
		else flightEventSO.AddField("IsLeaving",0);
		flightEventSO.AddField("SecondsOfAnimation",(int)secondsOfAnimation);
		flightEventSO.AddField("PlayerID",SocialWrapper.GetPlayerID());
		
		DBManager.saveData("MyFleetFlightEvent", flightEventSO);
	}

	public void SaveReceivedRewardEvent(CoinSource source, int amount) {
		
		JSONObject receivedRewardEventSO = new JSONObject(JSONObject.Type.OBJECT);
		
		receivedRewardEventSO.AddField("DeviceID", PlayerPrefs.GetString("DeviceID",string.Empty));
		receivedRewardEventSO.AddField("Version",CurrentVersion);
		receivedRewardEventSO.AddField("EventTime",DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss"));
		receivedRewardEventSO.AddField("Timezone",DateTimeOffset.Now.Offset.Hours - (DateTimeOffset.Now.LocalDateTime.IsDaylightSavingTime()?1:0));
		receivedRewardEventSO.AddField("Source", source.ToString());
		receivedRewardEventSO.AddField("Amount", amount);		
		receivedRewardEventSO.AddField("PlayerID",SocialWrapper.GetPlayerID());
		
		DBManager.saveData("ReceivedRewardEvent", receivedRewardEventSO);
	}

	
	
	
	public void SaveRateFeedbackEvent(int minutes, short answer) {
		
		JSONObject rateFeedbackEventSO = new JSONObject(JSONObject.Type.OBJECT);
		
		rateFeedbackEventSO.AddField("DeviceID", PlayerPrefs.GetString("DeviceID",string.Empty));
		rateFeedbackEventSO.AddField("Version",CurrentVersion);
		rateFeedbackEventSO.AddField("EventTime",DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss"));
		rateFeedbackEventSO.AddField("Timezone",DateTimeOffset.Now.Offset.Hours - (DateTimeOffset.Now.LocalDateTime.IsDaylightSavingTime()?1:0));
		rateFeedbackEventSO.AddField("Minutes", minutes);
		rateFeedbackEventSO.AddField("Answer",(int)answer);			
		rateFeedbackEventSO.AddField("PlayerID",SocialWrapper.GetPlayerID());
		
		DBManager.saveData("RateFeedbackEvent", rateFeedbackEventSO);
		
	}
	
	
}
