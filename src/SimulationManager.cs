/*
 * Runs an evacuation training level. Awake picks the version, the level and that level's table of
 * expected error percentages. Start deserializes the XML scenario and spawns passengers, crew,
 * doors and slides, each with a queue of timestamped events. Each frame, Update advances a
 * scenario clock, moves the track cursors, places the terrain from the interpolated altitude and
 * the remaining speed integral, and releases every queued event whose timestamp has passed.
 * Passengers report back through PassengerCompleted, and Update reads those counters to end the
 * level once: either with score, stars, saved progress and a logged session, or with a fail panel.
 * Passenger models and exit errors are both picked by a greedy chi-squared match against expected
 * percentages.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using System.IO;
using Schemas;

public class SimulationManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so other scripts reach the manager through this field; whichever manager wakes
	/// last replaces any earlier one.
	/// </summary>
	public static SimulationManager simulationManagerInstance;
	
	/// <summary>
	/// Read only once in Start to pick the clock's starting timestamp, so changing it afterwards
	/// does not move the clock.
	/// </summary>
	public ElevaidEnums.FlightPhasesToSimulate flightPhasesToSimulate;
	/// <summary>
	/// Start loads the text asset of this name from Resources under XML/Scenarios, and it must
	/// deserialize into EmergencyScenarioType or Start fails before anything is spawned.
	/// </summary>
	public string scenarioName;
	/// <summary>
	/// Multiplies Time.deltaTime for the scenario clock. At 0 no scenario event is released and
	/// secondsElapsed stops counting. StartSimulation sets it back to 1.
	/// </summary>
	public float simulationClockSpeed = 1f;
	/// <summary>
	/// Selects what OnGUI draws: nothing, the full scenario timestamp, or minutes and seconds since
	/// initialTime.
	/// </summary>
	public TimeStyle myTimeStyle = TimeStyle.None;
	public Plane plane;
	
	public GUISkin guiSkin;
	
	// plane models
	
	public GameObject[] passengerModels;
	/// <summary>
	/// Read as percentages and indexed like passengerModels; its length sets how many models
	/// ChoosePassengerModel considers and the size of the observed counts.
	/// </summary>
	public float[] passengerModelExpectedFrequencies;
	// Make sure Unity's "color space" setting is "linear" in order for model materials to
	// display correctly in the game.
	
	public GameObject[] crewModels;
	
	public float noAnimDistance;
	
	/// <summary>
	/// Zero-based level index into the ten-row frequency and time-star tables, so it must stay in 0
	/// to 9. Awake replaces it when a level-choice object exists; the default 4 is the fifth level.
	/// </summary>
	public int chosenLevel = 4;
	
	/// <summary>
	/// Filled by Start; every track lookup in Update and GetCurrentFlightPhase reads it directly,
	/// so neither may run before Start.
	/// </summary>
	public EmergencyScenarioType emergencyScenario;
	
	/// <summary>
	/// Sized from the scenario's PassengerNumber; entries are matched by index to PassengersTracks.
	/// </summary>
	public Passenger[] passengers;
	public CrewMember[] crew;
	public Door[] doors;
	public Slide[] slides;
	/// <summary>
	/// Created in Start, so EnqueueRuntimeEvent throws if it is called earlier.
	/// </summary>
	public Queue<ElevaidRuntimeEvent> runtimeEventQueue;
	
	/// <summary>
	/// True when the last place event is Ocean or River; only then does PassengerCompleted count
	/// missing or uninflated life vests.
	/// </summary>
	public bool evacuationIsOnWater;
	
	/// <summary>
	/// Scenario clock. It starts at initialTime and advances by scaled frame time, so
	/// Time.timeScale 0 also freezes it.
	/// </summary>
	protected DateTime currentTime;
	/// <summary>
	/// Track cursors hold the index of the latest event reached in each track. Update moves each
	/// one at most one step per frame, so two events due in the same frame are taken on consecutive
	/// frames.
	/// </summary>
	protected int currentFlightPhaseEvent;
	protected int currentAltitudeEvent;
	protected int currentSpeedEvent;
	protected int currentPlaceEvent;
	protected int currentInterestingEventsEvent;
	protected int currentPermanentTargetEvent;
	protected int currentCameraShakeEvent;
	protected Quaternion shakeRotation;
	
	// Transforms
	protected Transform terrainAttachedObjects;
	/// <summary>
	/// Found by name in Start; its position becomes landedPosition.
	/// </summary>
	protected Transform planeAndPlaceholders;
	
	/// <summary>
	/// Reference point for terrain placement; Update uses its x and z, and its z cancels out so the
	/// terrain's z becomes the distance still to travel.
	/// </summary>
	protected Vector3 landedPosition;
	
	// Once instantiated, GameObject.name changes, no longer being exactly equal
	// to the model name; therefore, we cannot instantiate directly from a 
	// dictionary of GameObjects (portraying models) with keys being model names.

	protected GameObject[] maleCrewModels;
	/// <summary>
	/// Built in Start from the female flag on each crew model; crew of a given gender cycle through
	/// these lists.
	/// </summary>
	protected GameObject[] femaleCrewModels;
	
	/// <summary>
	/// Timestamp of the last flight-phase event; before it the terrain slides by the remaining
	/// distance, after it the terrain stays at the landed spot.
	/// </summary>
	protected DateTime impactTime;
	/// <summary>
	/// Clock start, and the zero point of the Timer label.
	/// </summary>
	protected DateTime initialTime;
	
	// Arrays that contain the observed frequencies.
	protected int[] passengerModelObservedFrequencies;
	
	////////////////////////////////////////////////////////////////
	// Instantiating code
	
	protected virtual void Awake()
	{
		
		// Assigned before anything else so that the static field is in place as early as possible.
		simulationManagerInstance = this;
		// Resets per-level state; maxTime is the level budget in seconds, counted against
		// secondsElapsed in Update.
		gameCompleted = false;
		waterFail = false;
		gamePaused = false;
		waterFailTime = 0f;
		maxTime = 120;
		secondsElapsed = 0f;
		
		// When an object with this exact clone name exists, it supplies version, level and
		// tutorial flag; otherwise the inspector values stay.
		levelChoiceGO = GameObject.Find("AeroLevelChoice(Clone)");
		if (levelChoiceGO)
		{
			AeroLevelChoice levelChoice = levelChoiceGO.GetComponent<AeroLevelChoice>();
			gameVersion = levelChoice.gameVersion;
			chosenLevel = levelChoice.chosenLevel;
			preceededByTutorial = levelChoice.preceededByTutorial;
		}
		
		// Any version other than Luggage uses the life-vest table; both tables have ten rows, so
		// chosenLevel outside 0 to 9 throws here.
		if (gameVersion == AeroLevelChoice.AeroGameVersion.Luggage)
		{
			errorExpectedFrequencies = errorExpectedFrequenciesForAllLuggageLevels[chosenLevel];
		}
		else
		{
			errorExpectedFrequencies = errorExpectedFrequenciesForAllLifeVestLevels[chosenLevel];
		}
		// Observed error counts indexed like ErrorSuffix and the expected table, all starting at
		// zero.
		errorObservedFrequencies = new int[errorExpectedFrequencies.Length];
		
		// GameObject.Find only sees active objects, so FadePanel must be active when the scene
		// loads; it is then hidden until a water-fail fade needs it.
		fadePanel = GameObject.Find("FadePanel");
		fadePanelImage = fadePanel.GetComponent<Image>();
		fadePanel.SetActive(false);
	}
	
	// Preparing configured passengers and crew members:
	
	protected virtual void Start()
	{
		
		// Creating a queue for all the runtime events desired by ELEVAID Trainer
		runtimeEventQueue = new Queue<ElevaidRuntimeEvent>();
		
		// Deserialization step.
		TextAsset temporaryTextAsset = (TextAsset)Resources.Load("XML/Scenarios/" + scenarioName);
		// The scenario text is parsed once per scene; every track array used later comes from this
		// object.
		XmlSerializer temporaryXmlSerializer = new XmlSerializer(typeof(EmergencyScenarioType));
		using (StringReader temporaryStringReader = new StringReader(temporaryTextAsset.text)) {
			emergencyScenario = (EmergencyScenarioType)temporaryXmlSerializer.Deserialize(temporaryStringReader);
		}
		
		if (flightPhasesToSimulate == ElevaidEnums.FlightPhasesToSimulate.AllPhases) {
			// AllPhases starts the clock at the first flight phase event; AfterImpact starts it at
			// the last one, which is also impactTime.
			initialTime = emergencyScenario.DynamicData.SettingTracks.FlightPhaseTrack.FlightPhaseEvent[0].TimeStamp;
		}
		else {
			initialTime = emergencyScenario.DynamicData.SettingTracks.FlightPhaseTrack.FlightPhaseEvent[emergencyScenario.DynamicData.SettingTracks.FlightPhaseTrack.FlightPhaseEvent.Length - 1].TimeStamp;
		}
		
		currentTime = initialTime;
		// Impact is always the last flight-phase event, whichever starting mode is chosen.
		impactTime = emergencyScenario.DynamicData.SettingTracks.FlightPhaseTrack.FlightPhaseEvent[emergencyScenario.DynamicData.SettingTracks.FlightPhaseTrack.FlightPhaseEvent.Length - 1].TimeStamp;
		currentFlightPhaseEvent = 0;
		currentAltitudeEvent = 0;
		currentSpeedEvent = 0;
		currentPlaceEvent = 0;
		// -1 means no event of that track has been reached yet, so Update's first comparison looks
		// at index 0.
		currentInterestingEventsEvent = -1;
		currentPermanentTargetEvent = -1;
		currentCameraShakeEvent = -1;
		shakeRotation = Quaternion.identity;
		
		// The terrain holder must exist by this exact name, or the transform access throws.
		GameObject temporaryGameObject = GameObject.Find("TerrainAttachedObjects");
		terrainAttachedObjects = temporaryGameObject.transform;
		
		terrainAttachedObjects.position = landedPosition;
		
		// Only the final place event decides whether the evacuation is on water.
		evacuationIsOnWater = (emergencyScenario.DynamicData.SettingTracks.PlaceTrack.PlaceEvent[emergencyScenario.DynamicData.SettingTracks.PlaceTrack.PlaceEvent.Length - 1].Place == PlaceType.Ocean ||
							   emergencyScenario.DynamicData.SettingTracks.PlaceTrack.PlaceEvent[emergencyScenario.DynamicData.SettingTracks.PlaceTrack.PlaceEvent.Length - 1].Place == PlaceType.River);
		
		planeAndPlaceholders = GameObject.Find("PlaneAndPlaceholders").transform;
		
		landedPosition = planeAndPlaceholders.position;
		
		plane = new Plane();
		// Builds the seat layout named by the scenario; FindSeat below looks seats up in it by row
		// and column.
		plane.InitSeats(emergencyScenario.StaticData.MandatoryData.SeatMapName);
		
		passengers = new Passenger[emergencyScenario.StaticData.MandatoryData.PassengerNumber];
		
		// Fresh counts per scene, so model balancing restarts with each level.
		passengerModelObservedFrequencies = new int[passengerModelExpectedFrequencies.Length];
		
		passengersToEvacuate =  new List<Passenger>();
		
		for(int i = 0; i < passengers.Length; i++) {
			string passengerName;
			// A passenger's display name is its first tag, or "Passenger" when the tag array is
			// null or empty.
			if(emergencyScenario.DynamicData.PassengersTracks[i].Tag == null || 
				emergencyScenario.DynamicData.PassengersTracks[i].Tag.Length == 0) {
				passengerName = "Passenger";
			}
			else {
				passengerName = emergencyScenario.DynamicData.PassengersTracks[i].Tag[0];
			}

			// ChoosePassengerModel filters models by the track's quality, gender and age. The
			// random start position, within -100 to 99 on each axis, is replaced by local zero
			// once the passenger is parented and seated.
			passengers[i] = ((GameObject)Instantiate(passengerModels[ChoosePassengerModel(emergencyScenario.DynamicData.PassengersTracks[i].Quality, emergencyScenario.DynamicData.PassengersTracks[i].Gender, emergencyScenario.DynamicData.PassengersTracks[i].AgeRange)], new Vector3(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-100, 100)), Quaternion.identity)).AddComponent<Passenger>();
			passengers[i].name = passengerName;
			// Needs the first passenger model to have a grandparent transform; every passenger is
			// placed under it.
			passengers[i].transform.parent = passengerModels[0].transform.parent.parent;

			passengers[i].plane = plane;

			SeatType seat = emergencyScenario.DynamicData.PassengersTracks[i].InitialSeat;
			// The track's initial row and column must name a seat present in the loaded seat map.
			passengers[i].AssignInitialSeat(plane.FindSeat(seat.Row, seat.Column));
			passengers[i].transform.localPosition = Vector3.zero;

			// Update only ever peeks at the front of the queue, so the track's events must be in
			// time order; a late-listed earlier event waits behind the one before it.
			passengers[i].behaviorEventQueue = (new Queue<PersonBehaviorEventType>(emergencyScenario.DynamicData.PassengersTracks[i].PersonBehaviorEvent));
			// Every spawned passenger starts in the evacuation list; the level succeeds only when
			// PassengerCompleted has removed all of them.
			passengersToEvacuate.Add(passengers[i]);
			
		}
		
		// Needs a CrewPersonalizationManager on every crew model.
		List<GameObject> maleCrewModelList = new List<GameObject>();
		List<GameObject> femaleCrewModelList = new List<GameObject>();
		
		for(int i = 0; i < crewModels.Length; i++) {
			if(crewModels[i].GetComponent<CrewPersonalizationManager>().female) {
				femaleCrewModelList.Add(crewModels[i]);
			}
			else {
				maleCrewModelList.Add(crewModels[i]);
			}
		}
		
		femaleCrewModels = femaleCrewModelList.ToArray();
		maleCrewModels = maleCrewModelList.ToArray();
		
		// Sized from CabinCrewNumber; entries are matched by index to CrewTracks.
		crew = new CrewMember[emergencyScenario.StaticData.MandatoryData.CabinCrewNumber];
		
		for(int i = 0; i < crew.Length; i++) {

			string crewName;
			if(emergencyScenario.DynamicData.CrewTracks[i].Tag == null || 
				emergencyScenario.DynamicData.CrewTracks[i].Tag.Length == 0) {
				// The default name applies when the crew track has no tags.
				crewName = "Flight Assistant";
			}
			else {
				crewName = emergencyScenario.DynamicData.CrewTracks[i].Tag[0];
			}
			
			// The model is chosen by crew index modulo list length, not by a count of crew of that
			// gender. With two female models, female crew at indices 0, 3 and 4 get models 0, 1
			// and 0. The matching list must be non-empty, or the modulo throws.
			if(emergencyScenario.DynamicData.CrewTracks[i].Gender == GenderType.Female) {
				crew[i] = ((GameObject)Instantiate(femaleCrewModels[i % femaleCrewModels.Length], new Vector3(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-100, 100)), Quaternion.identity)).AddComponent<CrewMember>();
			}
			else if(emergencyScenario.DynamicData.CrewTracks[i].Gender == GenderType.Male) {
				crew[i] = ((GameObject)Instantiate(maleCrewModels[i % maleCrewModels.Length], new Vector3(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-100, 100)), Quaternion.identity)).AddComponent<CrewMember>();
			}
			else {
				// Crew whose gender is neither Female nor Male cycle through all crew models.
				crew[i] = ((GameObject)Instantiate(crewModels[i % crewModels.Length], new Vector3(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-100, 100)), Quaternion.identity)).AddComponent<CrewMember>();
			}
			crew[i].name = crewName;
			crew[i].transform.parent = crewModels[0].transform.parent.parent;

			PositionType position = emergencyScenario.DynamicData.CrewTracks[i].InitialPosition;
			PlaceholderPosition initialCrewPosition = new PlaceholderPosition(position as PlaceholderPositionType); // NOTE: assuming that all crew members are initially placed on placeholders
			crew[i].AssignInitialPosition(initialCrewPosition);

			// Same time-order rule as the passenger queues.
			crew[i].behaviorEventQueue = (new Queue<PersonBehaviorEventType>(emergencyScenario.DynamicData.CrewTracks[i].PersonBehaviorEvent));			
		}

		// One door per door-status track. ExitName must match an active scene object that has a
		// Door component.
		doors = new Door[emergencyScenario.DynamicData.AircraftTracks.DoorStatusTrack.Length];

		for(int i = 0; i < doors.Length; i++) {
			doors[i] = GameObject.Find(emergencyScenario.DynamicData.AircraftTracks.DoorStatusTrack[i].ExitName).GetComponent<Door>();
			doors[i].statusEventQueue = new Queue<DoorStatusEventType>(emergencyScenario.DynamicData.AircraftTracks.DoorStatusTrack[i].DoorStatusEvent);
		}

		slides = new Slide[emergencyScenario.DynamicData.AircraftTracks.SlideStatusTrack.Length];

		for (int i = 0; i < slides.Length; i++)
		{
			// Same lookup rule as doors, but with a Slide component.
			slides[i] = GameObject.Find(emergencyScenario.DynamicData.AircraftTracks.SlideStatusTrack[i].ExitName).GetComponent<Slide>();
			slides[i].statusEventQueue = new Queue<SlideStatusEventType>(emergencyScenario.DynamicData.AircraftTracks.SlideStatusTrack[i].SlideStatusEvent);
		}
	}
	
	/// <summary>
	/// Greedy balancing: among the models passing the filters, picks the one whose addition brings
	/// the observed shares closest to the expected percentages by a chi-squared sum, then counts
	/// it. With expected {50,50}, observed {1,0} and sample size 2, picking model 0 scores
	/// 0.5+0.5=1.0 and picking model 1 scores 0, so model 1 wins.
	/// </summary>
	protected virtual int ChoosePassengerModel(QualityType qualityType, GenderType genderType, AgeRangeType ageRangeType) {
		float minimumChi2 = Single.MaxValue;
		// Stays -1 only if every model is filtered out, and the count update then indexes out of
		// range, so each track's filters must match at least one model.
		int passengerModelIndex = -1;
		float currentChi2;
		
		////////////////////////////////////////////////////////////////
		// Calculating sample size
		int currentSampleSize = 1;
		// The size starts at 1 to count the pick being tested, so the tested observed counts sum
		// exactly to it.
		for(int i = 0; i < passengerModelObservedFrequencies.Length; i++) {
			currentSampleSize += passengerModelObservedFrequencies[i];
		}
		
		// Iterating through the frequencies and choosing the configuration with the
		// lowest chi-squared or providing matching with the required attributes
		for (int i = 0; i < passengerModelExpectedFrequencies.Length; i++) {
			// Any skips a filter; otherwise a model whose flag disagrees with the request is
			// excluded. Every passenger model needs a PassengerPersonalizationManager.
			if((qualityType != QualityType.Any) && 
			   ((qualityType == QualityType.Low && passengerModels[i].GetComponent<PassengerPersonalizationManager>().highQuality) || 
			    (qualityType == QualityType.High && !passengerModels[i].GetComponent<PassengerPersonalizationManager>().highQuality))) {
				continue;
			}
			
			if((genderType != GenderType.Any) && 
			   ((genderType == GenderType.Male && passengerModels[i].GetComponent<PassengerPersonalizationManager>().female) || 
			    (genderType == GenderType.Female && !passengerModels[i].GetComponent<PassengerPersonalizationManager>().female))) {
				continue;
			}
			
			if((ageRangeType != AgeRangeType.Any) && 
			   ((ageRangeType == AgeRangeType.Adult && passengerModels[i].GetComponent<PassengerPersonalizationManager>().child) || 
			    (ageRangeType == AgeRangeType.Child && !passengerModels[i].GetComponent<PassengerPersonalizationManager>().child))) {
				continue;
			}
			
			currentChi2 = 0;
			
			// Calculates the actual chi2 if the model is chosen.
			for (int j = 0; j < passengerModelExpectedFrequencies.Length; j++) {
				float currentObservedFrequency = passengerModelObservedFrequencies[j];
				// Adding current model to simulate its choice
				if(i == j) {
					// Simulates choosing model i by counting it once before scoring.
					currentObservedFrequency++;
				}
				// Expected values are percentages, so dividing by 100 puts both sides on a 0-to-1
				// share scale.
				currentChi2 += Mathf.Pow((currentObservedFrequency / currentSampleSize - passengerModelExpectedFrequencies[j] / 100) , 2)
					/ (passengerModelExpectedFrequencies[j] / 100);
			}
			
			// Choose current model if its chi2 is lower than other models'
			if (currentChi2 < minimumChi2) {
				// A strict less-than keeps the earliest index when scores tie.
				minimumChi2 = currentChi2;
				passengerModelIndex = i;
			}
		}
		// Increasing count for chosen model.
		passengerModelObservedFrequencies[passengerModelIndex]++;
		return passengerModelIndex;
	}
	
	////////////////////////////////////////////////////////////////
	// Updating code
	
	protected virtual void Update()
	{
		// With speed 1, one scaled second of play moves the scenario clock one second.
		currentTime = currentTime.AddSeconds(Time.deltaTime * simulationClockSpeed);
		
		DateTime nextTimeStamp;
		DateTime currentTimeStamp;
		DateTime thisTimeStamp;
		
		// Looking for a newer flight phase than the current one.
		if(currentFlightPhaseEvent < emergencyScenario.DynamicData.SettingTracks.FlightPhaseTrack.FlightPhaseEvent.Length - 1) {
			nextTimeStamp = emergencyScenario.DynamicData.SettingTracks.FlightPhaseTrack.FlightPhaseEvent[currentFlightPhaseEvent + 1].TimeStamp;
			// An event counts as reached when its timestamp is at or before the clock.
			if(nextTimeStamp.CompareTo(currentTime) <= 0) {
				currentFlightPhaseEvent++;
			}
		}
		
		// Updating camera shake
		if(currentCameraShakeEvent < emergencyScenario.DynamicData.CameraTracks.CameraShakeTrack.CameraShakeEvent.Length - 1) {
			// Only the cursor moves here; shakeRotation is not changed in this method.
			nextTimeStamp = emergencyScenario.DynamicData.CameraTracks.CameraShakeTrack.CameraShakeEvent[currentCameraShakeEvent + 1].TimeStamp;
			if(nextTimeStamp.CompareTo(currentTime) <= 0) {
				currentCameraShakeEvent++;
			}
		}
						
		// Looking for a newer altitude event than the current one.
		if(currentAltitudeEvent < emergencyScenario.DynamicData.SettingTracks.AltitudeTrack.AltitudeEvent.Length - 1) {
			nextTimeStamp = emergencyScenario.DynamicData.SettingTracks.AltitudeTrack.AltitudeEvent[currentAltitudeEvent + 1].TimeStamp;
			if(nextTimeStamp.CompareTo(currentTime) <= 0) {
				currentAltitudeEvent++;
			}
		}

		// Looking for a newer speed event than the current one.
		if(currentSpeedEvent < emergencyScenario.DynamicData.SettingTracks.SpeedTrack.SpeedEvent.Length - 1) {
			nextTimeStamp = emergencyScenario.DynamicData.SettingTracks.SpeedTrack.SpeedEvent[currentSpeedEvent + 1].TimeStamp;
			if(nextTimeStamp.CompareTo(currentTime) <= 0) {
				currentSpeedEvent++;
			}
		}
		
		float currentSpeedInterpolationProgress;
		float currentSpeed;
		// Between two speed events, speed is linear in time; after the last event it holds the
		// final value. With events at 0 s (300) and 10 s (200) and the clock at 4 s, progress is
		// 0.4 and speed is 260. Mathf.Lerp clamps progress to 0..1, so while the cursor is
		// catching up the speed sits at an endpoint.
		if(currentSpeedEvent < emergencyScenario.DynamicData.SettingTracks.SpeedTrack.SpeedEvent.Length - 1) {
			
			currentTimeStamp = emergencyScenario.DynamicData.SettingTracks.SpeedTrack.SpeedEvent[currentSpeedEvent].TimeStamp;
			thisTimeStamp = emergencyScenario.DynamicData.SettingTracks.SpeedTrack.SpeedEvent[currentSpeedEvent + 1].TimeStamp;
			
			currentSpeedInterpolationProgress = (float)(currentTime.Subtract(currentTimeStamp).TotalSeconds / thisTimeStamp.Subtract(currentTimeStamp).TotalSeconds);
			
			currentSpeed = Mathf.Lerp((float)emergencyScenario.DynamicData.SettingTracks.SpeedTrack.SpeedEvent[currentSpeedEvent].Speed, (float)emergencyScenario.DynamicData.SettingTracks.SpeedTrack.SpeedEvent[currentSpeedEvent + 1].Speed, currentSpeedInterpolationProgress);
		}
		else {
			currentSpeed = (float)emergencyScenario.DynamicData.SettingTracks.SpeedTrack.SpeedEvent[emergencyScenario.DynamicData.SettingTracks.SpeedTrack.SpeedEvent.Length - 1].Speed;
		}
		
		// Distance still to travel from now to the last speed event, in meters. With 360 km/h at 0
		// s, 0 at 10 s and the clock at 5 s, the interpolated 50 m/s over 5 s gives (50+0)*5/2 =
		// 125 m.
		float distanceTravelled = 0;
		float speedBefore, speedAfter, timeSpan;
		
		// Since current date / time precedes last interval, interval integration must begin from the end of track
		// and end on the interpolation for the latest (most recent) interval.
		for(int i = emergencyScenario.DynamicData.SettingTracks.SpeedTrack.SpeedEvent.Length - 1; i > currentSpeedEvent; i--) {
			// If the current speed event is the latest, just interpolate it to see
			// what speed the airplane is going at.
			if((i - 1) == currentSpeedEvent) {
				// The interval holding the clock is integrated only from now to its end, starting
				// at the interpolated speed; multiplying km/h by 1000/3600 gives m/s, so 360
				// becomes 100.
				speedBefore = currentSpeed * 1000 /* m */ / 3600 /* s */;
				timeSpan = (float)emergencyScenario.DynamicData.SettingTracks.SpeedTrack.SpeedEvent[i].TimeStamp.Subtract(currentTime).TotalSeconds;
			}
			// Otherwise, take plain speed event time values.
			else {
				// Later intervals are integrated whole, from their own start speed and time span.
				speedBefore = (float)emergencyScenario.DynamicData.SettingTracks.SpeedTrack.SpeedEvent[i - 1].Speed * 1000 /* m */ / 3600 /* s */;
				timeSpan = (float)emergencyScenario.DynamicData.SettingTracks.SpeedTrack.SpeedEvent[i].TimeStamp.Subtract(emergencyScenario.DynamicData.SettingTracks.SpeedTrack.SpeedEvent[i - 1].TimeStamp).TotalSeconds;
			}
			
			speedAfter = (float)emergencyScenario.DynamicData.SettingTracks.SpeedTrack.SpeedEvent[i].Speed * 1000 /* m */ / 3600 /* s */;
			
			// For each considered time interval, the integral of speed with respect to time
			// is calculated as the area of a trapezium of variable basis (speedBefore to speedAfter)
			// and constant height (time elapsed since track begin triggering).
			distanceTravelled += ((speedBefore + speedAfter) * timeSpan / 2);
		}
		
		Vector3 terrainAttachedObjectsPosition = Vector3.zero;
		// Up to impact, the terrain sits behind the landed spot by the remaining distance; after
		// impact it sits at the landed spot.
		if(currentTime.CompareTo(impactTime) <= 0) {
			// Position interpolation:  there is only water animation (left for right).
			terrainAttachedObjectsPosition = new Vector3(landedPosition.x, 0, landedPosition.z - distanceTravelled);
		}
		else {
			terrainAttachedObjectsPosition = landedPosition;
		}
		
		float currentAltitudeInterpolationProgress;
		float currentAltitude;
		// Altitude uses the same clamped linear interpolation as speed.
		if(currentAltitudeEvent < emergencyScenario.DynamicData.SettingTracks.AltitudeTrack.AltitudeEvent.Length - 1) {
			currentTimeStamp = emergencyScenario.DynamicData.SettingTracks.AltitudeTrack.AltitudeEvent[currentAltitudeEvent].TimeStamp;
			thisTimeStamp = emergencyScenario.DynamicData.SettingTracks.AltitudeTrack.AltitudeEvent[currentAltitudeEvent + 1].TimeStamp;
			
			currentAltitudeInterpolationProgress = (float)(currentTime.Subtract(currentTimeStamp).TotalSeconds / thisTimeStamp.Subtract(currentTimeStamp).TotalSeconds);
			
			currentAltitude = Mathf.Lerp((float)emergencyScenario.DynamicData.SettingTracks.AltitudeTrack.AltitudeEvent[currentAltitudeEvent].Altitude, (float)emergencyScenario.DynamicData.SettingTracks.AltitudeTrack.AltitudeEvent[currentAltitudeEvent + 1].Altitude, currentAltitudeInterpolationProgress);
		}
		else {
			currentAltitude = (float)emergencyScenario.DynamicData.SettingTracks.AltitudeTrack.AltitudeEvent[emergencyScenario.DynamicData.SettingTracks.AltitudeTrack.AltitudeEvent.Length - 1].Altitude;
		}
		
		// The terrain is placed at minus the altitude, so an altitude of 100 puts the ground 100
		// units below the plane. Its z works out to the remaining distance before impact and to 0
		// after.
		if(terrainAttachedObjects) {
			if(waterFail) {
				// Dividing by 3 makes the rise to height 5.5 and the fade to an opaque panel take
				// three seconds, after which Lerp holds both at their end values.
				waterFailTime = waterFailTime + Time.deltaTime / 3f;
				terrainAttachedObjects.position = new Vector3(terrainAttachedObjectsPosition.x, Mathf.Lerp(-currentAltitude, 5.5f, waterFailTime), landedPosition.z - terrainAttachedObjectsPosition.z);
				fadePanelImage.color = Color.Lerp(new Color(41f/255f,53f/255f,41f/255f,0f), new Color(41f/255f,53f/255f,41f/255f,1f), waterFailTime);
			}
			else {
				terrainAttachedObjects.position = new Vector3(terrainAttachedObjectsPosition.x, -currentAltitude, landedPosition.z - terrainAttachedObjectsPosition.z);
			}
		}
		
		// Passengers with userSet are skipped, and at most one behaviour per passenger is released
		// per frame.
		for(int i = 0; i < passengers.Length; i++) {
			if((passengers[i] != null) && 
			   !passengers[i].userSet && 
			   passengers[i].behaviorEventQueue.Count > 0) {
				nextTimeStamp = passengers[i].behaviorEventQueue.Peek().TimeStamp;
				// Only if it is really time to evacuate the event...
				if(nextTimeStamp.CompareTo(currentTime) <= 0) {
					PersonBehaviorEventType personBehaviorEvent = passengers[i].behaviorEventQueue.Dequeue();
					
					// HACK!  If a passenger is scripted to just "exit plane", a random valid suffix is appended based
					// on information about where the passenger is seated (e.g. near emergency exits or not).
					if(personBehaviorEvent.Behavior.Name == "ExitPlane") {
						// HACK!
						// Do not choose another flow only if a passenger moved because of another behavior and there was an unchecked
						// passenger behaviorEvent ExitPlane in passengerBehavior queue. Example: ExitPlane_EmergencyExitR1 but at Starting Point ExitPlane_AircraftMovingInEmergency.
						if(passengers[i].mainBehavior != null && passengers[i].mainBehavior.behaviorName.Contains("ExitPlane")) {
							// Keeps the ExitPlane variant already in progress, so a second
							// ExitPlane event does not draw a new error.
							personBehaviorEvent.Behavior.Name = passengers[i].mainBehavior.behaviorName;
						}
						else {
							// ChooseError updates the error counts. A result of None leaves the
							// plain name; otherwise the enum name is appended, for example
							// "ExitPlane_WithLuggage".
							ErrorSuffix error = ChooseError(passengers[i]);
							if (error != ErrorSuffix.None) {
								personBehaviorEvent.Behavior.Name = "ExitPlane_" + error;
							}
						}
					}
					passengers[i].SetTrackBehavior(personBehaviorEvent.Behavior);
				}
			}
		}
		
		// Crew have no userSet check; any due behaviour is released.
		for(int i = 0; i < crew.Length; i++) {
			if((crew[i] != null)
			   && crew[i].behaviorEventQueue.Count > 0) {
				
				nextTimeStamp = crew[i].behaviorEventQueue.Peek().TimeStamp;
				if(nextTimeStamp.CompareTo(currentTime) <= 0) {
					PersonBehaviorEventType personBehaviorEvent = crew[i].behaviorEventQueue.Dequeue();
					
					crew[i].SetTrackBehavior(personBehaviorEvent.Behavior);
				}
			}
		}
		
		// Only apply a door status event if its TimeStamp has passed.
		for (int i = 0; i < doors.Length; i++) {
			if ((doors[i] != null) && doors[i].statusEventQueue.Count > 0) {
				nextTimeStamp = doors[i].statusEventQueue.Peek().TimeStamp;
				if (nextTimeStamp.CompareTo(currentTime) <= 0) {
					// Only Openable is copied from a door event, and each door takes at most one
					// event per frame.
					DoorStatusEventType doorStatusEvent = doors[i].statusEventQueue.Peek();
					
					doors[i].openable = doorStatusEvent.Openable;
					
					doors[i].statusEventQueue.Dequeue();
				}
			}
		}

		for (int i = 0; i < slides.Length; i++)
		{
			if ((slides[i] != null) && slides[i].statusEventQueue.Count > 0)
			{
				nextTimeStamp = slides[i].statusEventQueue.Peek().TimeStamp;
				if (nextTimeStamp.CompareTo(currentTime) <= 0)
				{
					SlideStatusEventType slideStatusEvent = slides[i].statusEventQueue.Peek();

					// Only Deployable is copied from a slide event.
					slides[i].deployable = slideStatusEvent.Deployable;

					slides[i].statusEventQueue.Dequeue();
				}
			}
		}

		if (!gameCompleted) {
			// secondsElapsed counts scaled frame time, not scenario time, and only while the clock
			// runs.
			if (simulationClockSpeed > 0) {
				secondsElapsed += Time.deltaTime;
			}
			
			// A level ends once: on success, or else on the first fail check that holds; reaching an
			// error limit with the last exit is a fail.
			if (passengersToEvacuate.Count == 0 && exitLuggages < 5 && (missingLifeVests + notInflatedLifeVests) < 5) {
				// Seconds left and every assigned-but-avoided error each earn 250. With maxTime
				// 120 and 70.4 s elapsed, 50 s left gives 12500; four luggage errors assigned and
				// one exit with luggage add 750, for 13250.
				int finalScore = (maxTime - (int)secondsElapsed) * 250 + (errorObservedFrequencies[LuggageError] - exitLuggages) * 250 + (errorObservedFrequencies[NoLifeVestError] - missingLifeVests) * 250 + (errorObservedFrequencies[NoInflateError] - notInflatedLifeVests) * 250;
				// Completing the level always earns one star; each flag below adds one.
				bool time = false;
				bool score = false;
				int starNumber = 1;
				if (gameVersion == AeroLevelChoice.AeroGameVersion.Luggage) {
					// Luggage uses the land threshold table and other versions the sea table, both
					// indexed by level.
					if ((maxTime - (int)secondsElapsed) >= savedSecondsForLandTimeStar[chosenLevel]) {
						starNumber++;
						time = true;
					}
				}
				else {
					if ((maxTime - (int)secondsElapsed) >= savedSecondsForSeaTimeStar[chosenLevel]) {
						starNumber++;
						time = true;
					}
				}
				// The error-free star requires no exit with luggage and no vest fault at all.
				if ((exitLuggages + missingLifeVests + notInflatedLifeVests) == 0) {
					starNumber++;
					score = true;
				}
				// Saves only a score at or above the stored best, then reports the sum of the best
				// scores over all ten levels, with 0 for unplayed ones.
				if (PlayerPrefs.GetInt("AeroSims" + gameVersion.ToString() + "Level" + chosenLevel + "Score", 0) <= finalScore) {
					PlayerPrefs.SetInt("AeroSims" + gameVersion.ToString() + "Level" + chosenLevel + "Score", finalScore);
					PlayerPrefs.Save();
					int totModifiedLevelScore = 0;
					for (int i = 0; i <= 9; i++) {
						totModifiedLevelScore = totModifiedLevelScore + PlayerPrefs.GetInt("AeroSims" + gameVersion.ToString() + "Level" + i + "Score", 0);
					}
					if (gameVersion == AeroLevelChoice.AeroGameVersion.Luggage) {
						SocialWrapper.ReportLeaderboardScore("LUGGAGE_LEADERBOARD_ID", totModifiedLevelScore);
					}
					else {
						SocialWrapper.ReportLeaderboardScore("LIFEVEST_LEADERBOARD_ID", totModifiedLevelScore);
					}
				}
				// Star1 marks completion, Star2 the error-free flag and Star3 the time flag.
				PlayerPrefs.SetInt("AeroSims" + gameVersion.ToString() + "Level" + chosenLevel + "Star1", 1);
				if (score) {
					PlayerPrefs.SetInt("AeroSims" + gameVersion.ToString() + "Level" + chosenLevel + "Star2", 1);
				}
				if (time) {
					PlayerPrefs.SetInt("AeroSims" + gameVersion.ToString() + "Level" + chosenLevel + "Star3", 1);
				}
				PlayerPrefs.Save();
				// Takes the lowest star total over all ten levels, with 0 for an unplayed level.
				// Totals of 3, 3 and 1 with the rest at 3 give 1, so only the one-star achievement
				// unlocks.
				int minStars = 3;
				for (int i = 0; i <= 9; i++) {
					int currentStars = PlayerPrefs.GetInt("AeroSims" + gameVersion.ToString() + "Level" + i + "Star1") + PlayerPrefs.GetInt("AeroSims" + gameVersion.ToString() + "Level" + i + "Star2") + PlayerPrefs.GetInt("AeroSims" + gameVersion.ToString() + "Level" + i + "Star3");
					if (currentStars < minStars) {
						minStars = currentStars;
					}
				}
				if (gameVersion == AeroLevelChoice.AeroGameVersion.Luggage) {
					if (minStars >= 1) {
						SocialWrapper.UnlockAchievement("LUGGAGE_ONE_STAR_ACHIEVEMENT_ID");
						if (minStars >= 2) {
							SocialWrapper.UnlockAchievement("LUGGAGE_TWO_STARS_ACHIEVEMENT_ID");
							if (minStars >= 3) {
								SocialWrapper.UnlockAchievement("LUGGAGE_THREE_STARS_ACHIEVEMENT_ID");
							}
						}
					}
				}
				else {
					if (minStars >= 1) {
						SocialWrapper.UnlockAchievement("LIFEVEST_ONE_STAR_ACHIEVEMENT_ID");
						if (minStars >= 2) {
							SocialWrapper.UnlockAchievement("LIFEVEST_TWO_STARS_ACHIEVEMENT_ID");
							if (minStars >= 3) {
								SocialWrapper.UnlockAchievement("LIFEVEST_THREE_STARS_ACHIEVEMENT_ID");
							}
						}
					}
				}
				// Shown before gameCompleted is set; the score and the time flag go in as the last
				// two arguments.
				GameObject.Find("GameCanvas").GetComponent<AeroUI>().ShowResults(passengers.Length, exitLuggages, missingLifeVests, notInflatedLifeVests, (maxTime - (int)secondsElapsed), finalScore, time, score);
				// Set after the results are shown so this branch runs once.
				gameCompleted = true;
				
				// Logs the percentage of passengers out without errors: 20 passengers with 2
				// errors gives 90.
				if (gameVersion == AeroLevelChoice.AeroGameVersion.LifeVest) {
					AirSafetyWorldLogger.instance.StopAeroSimLifeVestSession((float)(passengers.Length - (exitLuggages + missingLifeVests + notInflatedLifeVests)) / (float)passengers.Length * 100, missingLifeVests, notInflatedLifeVests, errorObservedFrequencies[InflateAfterAisleError] - stoppedInflatingInside, (maxTime - (int)secondsElapsed), finalScore, true, score, time, (short)starNumber, false, false, AeroSoundManager.instance.bgmActive, AeroSoundManager.instance.sfxActive);
				} else {
					AirSafetyWorldLogger.instance.StopAeroSimLuggageSession((float)(passengers.Length - (exitLuggages + missingLifeVests + notInflatedLifeVests)) / (float)passengers.Length * 100, exitLuggages, (maxTime - (int)secondsElapsed), finalScore, true, score, time, (short)starNumber, false, false, AeroSoundManager.instance.bgmActive, AeroSoundManager.instance.sfxActive);
				}
			}
			
			else if (secondsElapsed >= maxTime) {
				// Setting Time.timeScale to 0 zeroes deltaTime, which stops the scenario clock and
				// every animation driven by it.
				GameObject.Find("GameCanvas").GetComponent<AeroUI>().ShowFailPanel("Time's up!");
				Time.timeScale = 0;
				gameCompleted = true;
				
				if (gameVersion == AeroLevelChoice.AeroGameVersion.LifeVest) {
					// On failure, passengers still aboard also count against the logged
					// percentage.
					AirSafetyWorldLogger.instance.StopAeroSimLifeVestSession((float)(passengers.Length - (exitLuggages + missingLifeVests + notInflatedLifeVests + passengersToEvacuate.Count)) / (float)passengers.Length * 100, missingLifeVests, notInflatedLifeVests, errorObservedFrequencies[InflateAfterAisleError] - stoppedInflatingInside, 0, 0, false, false, false, 0, false, false, AeroSoundManager.instance.bgmActive, AeroSoundManager.instance.sfxActive);
				} else {
					AirSafetyWorldLogger.instance.StopAeroSimLuggageSession((float)(passengers.Length - (exitLuggages + missingLifeVests + notInflatedLifeVests + passengersToEvacuate.Count)) / (float)passengers.Length * 100, exitLuggages, 0, 0, false, false, false, 0, false, false, AeroSoundManager.instance.bgmActive, AeroSoundManager.instance.sfxActive);
				}
			}

			else if (exitLuggages >= 5) {
				// This fail path logs a luggage session whatever the version.
				GameObject.Find("GameCanvas").GetComponent<AeroUI>().ShowFailPanel("5 passengers exited with luggage!");
				Time.timeScale = 0;
				gameCompleted = true;
				
				AirSafetyWorldLogger.instance.StopAeroSimLuggageSession((float)(passengers.Length - (exitLuggages + missingLifeVests + notInflatedLifeVests + passengersToEvacuate.Count)) / (float)passengers.Length * 100, exitLuggages, (maxTime - (int)secondsElapsed), 0, false, false, false, 0, false, false, AeroSoundManager.instance.bgmActive, AeroSoundManager.instance.sfxActive);

			}

			else if ((missingLifeVests + notInflatedLifeVests) >= 5) {
				// This fail path logs a life-vest session whatever the version.
				GameObject.Find("GameCanvas").GetComponent<AeroUI>().ShowFailPanel("5 passengers exited without life vest\nor without inflating it!");
				Time.timeScale = 0;
				gameCompleted = true;
				
				AirSafetyWorldLogger.instance.StopAeroSimLifeVestSession((float)(passengers.Length - (exitLuggages + missingLifeVests + notInflatedLifeVests + passengersToEvacuate.Count)) / (float)passengers.Length * 100, missingLifeVests, notInflatedLifeVests, errorObservedFrequencies[InflateAfterAisleError] - stoppedInflatingInside, (maxTime - (int)secondsElapsed), 0, false, false, false, 0, false, false, AeroSoundManager.instance.bgmActive, AeroSoundManager.instance.sfxActive);
			}
		}
	}
	
	/// <summary>
	/// Before the cursor's first step this is the first flight-phase event.
	/// </summary>
	public FlightPhaseType GetCurrentFlightPhase() {
		return emergencyScenario.DynamicData.SettingTracks.FlightPhaseTrack.FlightPhaseEvent[currentFlightPhaseEvent].FlightPhase;
	}
	
	////////////////////////////////////////////////////////////////
	// Drawing code
	
	protected virtual void OnGUI()
	{
		GUI.color = new Color(0.9f, 0.9f, 0.9f, 1);
		GUIContent temporaryContent = new GUIContent();
		// With None the content stays empty and nothing is drawn.
		if(myTimeStyle == TimeStyle.Scenario) {
			temporaryContent = new GUIContent(currentTime.ToString());
		}
		else if(myTimeStyle == TimeStyle.Timer) {
			TimeSpan difference = currentTime.Subtract(initialTime);
			// TimeSpan.Minutes stays within 0 to 59, so 65 minutes shows as "05".
			int minutes = difference.Minutes;
			temporaryContent = new GUIContent(minutes.ToString("00") + ":" + difference.Seconds.ToString("00"));
		}
		
		if(temporaryContent.text != string.Empty) {
			// The label is sized to its text plus 10 pixels of padding.
			Vector2 currentSize = guiSkin.label.CalcSize(temporaryContent);
			GUI.Label(new Rect(0, 0, currentSize.x + 10, 50), temporaryContent, guiSkin.label);
		}
	}
	
	public void EnqueueRuntimeEvent(GameObject subject, string action, string objectName, bool started) {
		// Stamped with the scenario clock, not with real time.
		runtimeEventQueue.Enqueue(new ElevaidRuntimeEvent(currentTime, subject, action, objectName, started));
	}
	
	public virtual void StartSimulation() {
		// The logger instance is set up from the "ASWLogger" resource only when none exists; the
		// session start call right after needs AirSafetyWorldLogger.instance to be set by then.
		BooleanCondition.ResetDictionaries();
		if (AirSafetyWorldLogger.instance == null) {
			UnityEngine.Object.Instantiate(Resources.Load("ASWLogger"));
		}
		AirSafetyWorldLogger.instance.StartAeroSimSession((short)chosenLevel, preceededByTutorial);
		// From here the clock runs at real-time speed.
		simulationClockSpeed = 1f;
	}
	
	/// <summary>
	/// Must be called once per passenger: a second call counts its errors again, while the list
	/// removal finds nothing.
	/// </summary>
	public void PassengerCompleted(Passenger passengerCompleted) {
		
		if (evacuationIsOnWater) {
			// On water, a passenger without a vest counts only as missing, never also as not
			// inflated.
			if (!passengerCompleted.hasLifeVest) {
				missingLifeVests++;
			}
			else if (!passengerCompleted.hasInflatedLiveVest) {
				notInflatedLifeVests++;
			}
		}
		
		// Luggage is counted independently, so one passenger can add to two counters.
		if (passengerCompleted.hasLuggage) {
			exitLuggages++;
		}

		passengersToEvacuate.Remove(passengerCompleted);
	}
	
	/// <summary>
	/// Same greedy chi-squared balance as model choice. Errors with 0 expected get the maximum
	/// score, which never passes the strict less-than. On life-vest level 1 with no picks yet,
	/// NoLifeVest scores about 49.0 and None about 0.11, so None comes first.
	/// </summary>
	private ErrorSuffix ChooseError(Passenger currentPassenger) {
		float minimumChi2 = Single.MaxValue;
		int errorIndex = -1;
		float currentChi2;
		
		// Calculating sample size
		int currentSampleSize = 1;
		for(int i = 0; i < errorObservedFrequencies.Length; i++) {
			currentSampleSize += errorObservedFrequencies[i];
		}
		
		// Choosing the error that keeps the chi-squared against the expected frequencies lowest
		for (int i = 0; i < errorExpectedFrequencies.Length; i++) {
			// Passengers seated next to an overwing exit never take the luggage error
			if (i == LuggageError &&
			    (currentPassenger.IsOnSeatNearOverwingExit("LeftOverwing1") ||
			     currentPassenger.IsOnSeatNearOverwingExit("LeftOverwing2") ||
			     currentPassenger.IsOnSeatNearOverwingExit("RightOverwing1") ||
			     currentPassenger.IsOnSeatNearOverwingExit("RightOverwing2"))) {
				// Here the next candidate error is tried instead, so in luggage levels these
				// passengers always get None.
				continue;
			}
			
			currentChi2 = 0;
			
			for (int j = 0; j < errorExpectedFrequencies.Length; j++) {
				if (errorExpectedFrequencies[j] == 0) {
					// Errors that are not expected at all are never chosen
					if (i == j) {
						currentChi2 = Single.MaxValue;
						break;
					}
				}
				else {
					float currentObservedFrequency = errorObservedFrequencies[j];
					if (i == j) {
						currentObservedFrequency++;
					}
					currentChi2 += Mathf.Pow((currentObservedFrequency / currentSampleSize - errorExpectedFrequencies[j] / 100), 2)
						/ (errorExpectedFrequencies[j] / 100);
				}
			}
			
			if (currentChi2 < minimumChi2) {
				minimumChi2 = currentChi2;
				errorIndex = i;
			}
		}
		errorObservedFrequencies[errorIndex]++;
		// Enum.GetValues lists ErrorSuffix in value order 0 to 7, so the index maps to the suffix
		// with the same number.
		return (ErrorSuffix)Enum.GetValues(typeof(ErrorSuffix)).GetValue(errorIndex);
	}
	
	public bool useItalian;
	public List<Passenger> passengersToEvacuate;
	/// <summary>
	/// Outcome counters filled by PassengerCompleted; Update ends the level in failure when either
	/// reaches 5.
	/// </summary>
	public int exitLuggages = 0;
	public int missingLifeVests = 0;
	public int notInflatedLifeVests = 0;
	/// <summary>
	/// Subtracted from the assigned InflateAfterAisle count when a life-vest session is logged.
	/// </summary>
	public int stoppedInflatingInside = 0;
	public float secondsElapsed;
	public int maxTime;
	/// <summary>
	/// Once set, Update stops counting time and skips every end-of-level check.
	/// </summary>
	public bool gameCompleted;
	public bool gamePaused;
	
	/// <summary>
	/// Column indices into the error tables; they must equal the matching ErrorSuffix values.
	/// </summary>
	const int LuggageError = 3;
	const int NoLifeVestError = 1;
	public const int InflateAfterAisleError = 4;
	const int NoInflateError = 5;
	
	private float[] errorExpectedFrequencies;
	/// <summary>
	/// Indexed like ErrorSuffix; ChooseError increments it and the score formula reads it.
	/// </summary>
	public int[] errorObservedFrequencies;
	
	private bool waterFail;
	/// <summary>
	/// Fade progress from 0 to 1, advanced in Update while waterFail holds.
	/// </summary>
	private float waterFailTime;
	private GameObject fadePanel;
	private Image fadePanelImage;
	
	public GameObject levelChoiceGO;
	public AeroLevelChoice.AeroGameVersion gameVersion;
	private bool preceededByTutorial;
	
	//LUGGAGE
	private static readonly float[] errorExpectedFrequenciesLuggage1 = { 0, 0, 0, 10, 0, 0, 0, 90 };
	private static readonly float[] errorExpectedFrequenciesLuggage2 = { 0, 0, 0, 20, 0, 0, 0, 80 };
	private static readonly float[] errorExpectedFrequenciesLuggage3 = { 0, 0, 0, 30, 0, 0, 0, 70 };
	private static readonly float[] errorExpectedFrequenciesLuggage4 = { 0, 0, 0, 40, 0, 0, 0, 60 };
	private static readonly float[] errorExpectedFrequenciesLuggage5 = { 0, 0, 0, 50, 0, 0, 0, 50 };
	private static readonly float[] errorExpectedFrequenciesLuggage6 = { 0, 0, 0, 60, 0, 0, 0, 40 };
	private static readonly float[] errorExpectedFrequenciesLuggage7 = { 0, 0, 0, 70, 0, 0, 0, 30 };
	private static readonly float[] errorExpectedFrequenciesLuggage8 = { 0, 0, 0, 80, 0, 0, 0, 20 };
	private static readonly float[] errorExpectedFrequenciesLuggage9 = { 0, 0, 0, 90, 0, 0, 0, 10 };
	private static readonly float[] errorExpectedFrequenciesLuggage10 = { 0, 0, 0, 100, 0, 0, 0, 1 };
	/// <summary>
	/// Ten rows for levels 0 to 9, with columns in ErrorSuffix order as percentages; luggage levels
	/// use only WithLuggage and None.
	/// </summary>
	private static readonly float[][] errorExpectedFrequenciesForAllLuggageLevels = new float[][]{errorExpectedFrequenciesLuggage1,
		errorExpectedFrequenciesLuggage2,
		errorExpectedFrequenciesLuggage3,
		errorExpectedFrequenciesLuggage4,
		errorExpectedFrequenciesLuggage5,
		errorExpectedFrequenciesLuggage6,
		errorExpectedFrequenciesLuggage7,
		errorExpectedFrequenciesLuggage8,
		errorExpectedFrequenciesLuggage9,
		errorExpectedFrequenciesLuggage10};
	
	//LIFEVEST
	private static readonly float[] errorExpectedFrequenciesLifeVest1 = { 0, 2, 0, 0, 4, 4, 0, 90 };
	private static readonly float[] errorExpectedFrequenciesLifeVest2 = { 0, 4, 0, 0, 8, 8, 0, 80 };
	private static readonly float[] errorExpectedFrequenciesLifeVest3 = { 0, 6, 0, 0, 12, 12, 0, 70 };
	private static readonly float[] errorExpectedFrequenciesLifeVest4 = { 0, 8, 0, 0, 16, 16, 0, 60 };
	private static readonly float[] errorExpectedFrequenciesLifeVest5 = { 0, 10, 0, 0, 20, 20, 0, 50 };
	private static readonly float[] errorExpectedFrequenciesLifeVest6 = { 0, 12, 0, 0, 24, 24, 0, 40 };
	private static readonly float[] errorExpectedFrequenciesLifeVest7 = { 0, 14, 0, 0, 28, 28, 0, 30 };
	private static readonly float[] errorExpectedFrequenciesLifeVest8 = { 0, 16, 0, 0, 32, 32, 0, 20 };
	private static readonly float[] errorExpectedFrequenciesLifeVest9 = { 0, 18, 0, 0, 36, 36, 0, 10 };
	private static readonly float[] errorExpectedFrequenciesLifeVest10 = { 0, 20, 0, 0, 40, 40, 0, 1 };
	/// <summary>
	/// Life-vest levels use NoLifeVest, InflateAfterAisle, NoInflate and None.
	/// </summary>
	private static readonly float[][] errorExpectedFrequenciesForAllLifeVestLevels = new float[][]{errorExpectedFrequenciesLifeVest1,
		errorExpectedFrequenciesLifeVest2,
		errorExpectedFrequenciesLifeVest3,
		errorExpectedFrequenciesLifeVest4,
		errorExpectedFrequenciesLifeVest5,
		errorExpectedFrequenciesLifeVest6,
		errorExpectedFrequenciesLifeVest7,
		errorExpectedFrequenciesLifeVest8,
		errorExpectedFrequenciesLifeVest9,
		errorExpectedFrequenciesLifeVest10};
	
	// Seconds left at the end of a level needed to earn the time star.
	private static readonly int[] savedSecondsForLandTimeStar = { 60, 60, 55, 55, 50, 50, 45, 45, 40, 40 };
	/// <summary>
	/// Thresholds for every non-luggage version, indexed by level.
	/// </summary>
	private static readonly int[] savedSecondsForSeaTimeStar = { 45, 45, 40, 40, 35, 35, 30, 30, 25, 25 };
	
	/// <summary>
	/// Order and values must match the error table columns and the index constants, since
	/// ChooseError turns an index back into a suffix whose name becomes part of the behaviour name.
	/// </summary>
	private enum ErrorSuffix {
		Fastened = 0,
		NoLifeVest = 1,
		StopOnAisle = 2,
		WithLuggage = 3,
		InflateAfterAisle = 4,
		NoInflate = 5,
		ScaredOnSeat = 6,
		None = 7
	}
	
	/// <summary>
	/// Selected through myTimeStyle and read only by OnGUI.
	/// </summary>
	public enum TimeStyle {
		None = 0,
		Scenario = 1,
		Timer = 2
	}
}
