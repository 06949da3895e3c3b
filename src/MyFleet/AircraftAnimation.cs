using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace MyFleet
{
	/// <summary>
	/// 	Manages the animation that is played when the player performs an arrival/departure.
	/// </summary>
	public class AircraftAnimation : MonoBehaviour
	{
		/// <summary>
		/// Enum with all existent animations.
		/// </summary>
		public enum AnimationType
		{
			Departure,
			Arrival
		}

		/// <summary>
		/// Class that stores all processes about each type of animation.
		/// </summary>
		[Serializable]
		public class CompleteAnimation
		{
			/// <summary>
			/// Type of the animation.
			/// </summary>
			public AnimationType type;
			/// <summary>
			/// The CameraPathPlayer object that will play this animation.
			/// </summary>
			public CameraPathPlayer camPath;
			/// <summary>
			/// 	All transforms that contents possible cameras.
			/// </summary>
			public Transform[] possibleCameras;
			/// <summary>
			/// Array containing the default camera of each animation camera path. If there's no default camera, the index is set to -1.
			/// </summary>
			public int[] defaultCameras;
			/// <summary>
			///  Audio clip played for each camera path segment.
			/// </summary>
			public AudioClip[] audioClips;
			public AircraftPersonalization.Status[] aircraftStatus;
		}

		/// <summary>
		/// Instance of this.
		/// </summary>
		static public AircraftAnimation instance;
		/// <summary>
		/// All possible animations. Should have 1 for each type.
		/// </summary>
		public CompleteAnimation[] animations;
		/// <summary>
		/// Actual animation. Is assigned when "PlayAnimation" is called.
		/// </summary>
		CompleteAnimation actualAnimation;
		/// <summary>
		/// 	Target aircraft of this animation.
		/// </summary>
		Aircraft targetAircraft;
		/// <summary>
		/// 	Audio source that plays the animation audio.
		/// </summary>
		AudioSource audioSource;
		/// <summary>
		/// Menu that is opened when this animation starts.
		/// </summary>
		public UIManager.Menu skipMenu;
		/// <summary>
		/// True when "Skip" function is called.
		/// </summary>
		bool skipped;
		/// <summary>
		/// Time counter since this animation started.
		/// </summary>
		float timer;
		/// <summary>
		/// True when an animation is playing.
		/// </summary>
		bool inAnimation;
		/// <summary>
		/// 	Point that represents the player's selected camera.
		/// </summary>
		Point actualCam;
		/// <summary>
		/// Left screech wheels particle system.
		/// </summary>
		public Transform leftScreech;
		/// <summary>
		/// Right screech wheels particle system.
		/// </summary>
		public Transform rightScreech;
		/// <summary>
		/// Sound that is played during wheels particle.
		/// </summary>
		public AudioSource screechSound;
		/// <summary>
		/// Text where the player's selected camera number is displayed.
		/// </summary>
		public Text numText;
		/// <summary>
		/// Camera number of the current player's camera.
		/// </summary>
		int actualPointIndex;
		/// <summary>
		/// Count of the max camerea number .
		/// </summary>
		int maxCamIndex;
		int settedCamIndex = -1;
		/// <summary>
		/// 	Coroutine of schreech animation.
		/// </summary>
		Coroutine schreechAnim;

		/// <summary>
		/// 	Defines the global references and keep the cameras default places.
		/// </summary>
		void Awake()
		{
			AircraftAnimation.instance = this;
			this.audioSource = GetComponent<AudioSource>();

			for (int i = 0; i < this.animations.Length; i++)
			{
				// The array is rebuilt with one slot per segment. Each slot is loaded from
				// PlayerPrefs under the key "<type>_<segment>", for example "Arrival_2", and
				// defaults to -1 when nothing was saved. SetRandomCam treats -1 as "pick at
				// random".
				this.animations[i].defaultCameras = new int[this.animations[i].possibleCameras.Length];
				for (int j = 0; j < this.animations[i].possibleCameras.Length; j++)
					this.animations[i].defaultCameras[j] = PlayerPrefs.GetInt(this.animations[i].type + "_" + j, -1);
			}
		}

		/// <summary>
		/// 	If we find a playing animation, makes the proper changes based on the actual status.
		/// </summary>
		void Update()
		{
			if (Input.GetKeyDown(KeyCode.J))
				this.SetNextCam();

			if (this.targetAircraft != null && this.actualAnimation != null && this.actualAnimation.camPath.isPlaying)
			{
				// Life hack to reach aircraft's wheels. Actually the world transform is mantained on this object position.
				if (this.targetAircraft.aircraftPersonalization.leftRearWheels && this.targetAircraft.aircraftPersonalization.rightRearWheels)
				{
					leftScreech.position = this.targetAircraft.aircraftPersonalization.leftRearWheels.position;
					rightScreech.position = this.targetAircraft.aircraftPersonalization.rightRearWheels.position;
				}

				this.timer += Time.deltaTime;
				// This block runs once each time the camera path moves to a new segment. The
				// segment index picks the transform of candidate points, the aircraft status and
				// the audio clip, so possibleCameras, aircraftStatus and audioClips are indexed in
				// parallel by segment.
				if (this.settedCamIndex != this.actualAnimation.camPath.actualCamIndex)
				{
					if (this.actualCam != null)
						this.actualCam.target = null;
					this.settedCamIndex = this.actualAnimation.camPath.actualCamIndex;

					this.maxCamIndex = this.actualAnimation.possibleCameras[this.settedCamIndex].childCount;
					// Every point of the new segment is aimed at the aircraft before one is
					// chosen. That way, switching later with SetCam finds each point already
					// targeting the plane.
					for (int i = 0; i < this.maxCamIndex; i++)
						this.actualAnimation.possibleCameras[this.settedCamIndex].GetChild(i).GetComponent<Point>().SetTargets(this.targetAircraft, true);
					// A random point is kept in actualCam so its target can be cleared when the
					// segment changes or the animation ends. SetRandomCam then applies the saved
					// or random choice through SetCam.
					this.actualCam = this.actualAnimation.possibleCameras[this.settedCamIndex].GetChild(UnityEngine.Random.Range(0, maxCamIndex)).GetComponent<Point>();
					this.SetRandomCam();

					this.targetAircraft.aircraftPersonalization.SetStatus(this.actualAnimation.aircraftStatus[this.settedCamIndex], false);

					// Transition sounds selection
					if (this.actualAnimation.audioClips != null && this.actualAnimation.audioClips.Length > this.settedCamIndex)
					{
						this.audioSource.Stop();
						this.audioSource.clip = this.actualAnimation.audioClips[this.settedCamIndex];
						this.audioSource.Play();
					}
				}
			}
		}

		/// <summary>
		/// 	Sets the camera with "index" camera number.
		/// </summary>
		/// <param name="index">Index.</param>
		public void SetCam(int index)
		{
			if (this.targetAircraft != null && this.actualAnimation != null)
			{
				if (index < 0)
					index = maxCamIndex + index;
				// The modulo wraps the upward overflow from SetNextCam back to the first point.
				// For example, with 4 points, index 4 becomes 0. A negative index is first shifted
				// by maxCamIndex, so -1 becomes 3. This only covers values down to -maxCamIndex.
				this.actualPointIndex = index % maxCamIndex;
				this.actualAnimation.possibleCameras[this.settedCamIndex].GetChild(this.actualPointIndex).GetComponent<Point>().SetTargets(this.targetAircraft, false);
				CameraPlace place = this.actualAnimation.possibleCameras[settedCamIndex].GetChild(actualPointIndex).GetComponent<CameraPlace>();
				CameraManager.instance.SetCamera(place, true);

				if (numText)
					numText.text = (actualPointIndex + 1).ToString();

				// Camera default place should be saved
				this.actualAnimation.defaultCameras[settedCamIndex] = this.actualPointIndex;
				PlayerPrefs.SetInt(this.actualAnimation.type + "_" + this.settedCamIndex, this.actualPointIndex);
				PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// 	Assigns the camera to the previous camera number.
		/// </summary>
		public void SetPrevCam()
		{
			this.actualPointIndex--;
			this.SetCam(this.actualPointIndex);
		}

		/// <summary>
		/// 	Assigns the camera to the next camera number.
		/// </summary>
		public void SetNextCam()
		{
			this.actualPointIndex++;
			this.SetCam(this.actualPointIndex);
		}

		/// <summary>
		/// 	Assigns the animation's default camera, or a random one if none is saved.
		/// </summary>
		public void SetRandomCam()
		{
			// This relies on settedCamIndex already being set by Update to the current segment. It
			// is -1 before the first segment is reached.
			int camIndex = this.actualAnimation.defaultCameras[this.settedCamIndex];
			if (camIndex == -1)
				this.SetCam(UnityEngine.Random.Range(0, this.maxCamIndex));
			else
				this.SetCam(camIndex);
		}

		/// <summary>
		/// Skips current animation.
		/// </summary>
		public void Skip()
		{
			// The flag stops a second call from starting another EndAnimation. StopAllCoroutines
			// cancels the scheduled end and the screech coroutine, so only the immediate end runs.
			if (!skipped)
			{
				skipped = true;
				StopAllCoroutines();
				StartCoroutine(this.EndAnimation(0));
			}
		}

		/// <summary>
		/// Coroutine that waits until the transition ends.
		/// </summary>
		IEnumerator EndAnimation(float delay)
		{
			// The fade-out starts three seconds before the path's view duration ends. When
			// skipping with delay 0, the wait is negative and so no wait happens, and the fade
			// begins at once.
			yield return new WaitForSeconds(delay - 3);
			if (this.schreechAnim != null)
			{
				StopCoroutine(this.schreechAnim);
				leftScreech.GetComponent<ParticleSystem>().enableEmission = false;
				rightScreech.GetComponent<ParticleSystem>().enableEmission = false;
				this.screechSound.Stop();
			}

			// Everything from here runs behind a black screen, so the aircraft can be moved back
			// to its gate and its state changed without being seen.
			yield return UIManager.FadeToBlack.instance.Out();

			this.actualAnimation.camPath.Stop();
			this.audioSource.Stop();
			if (this.actualAnimation.type == AircraftAnimation.AnimationType.Departure)
			{
				MyFleetMenuManager.instance.ShowMenu(MyFleetMenuManager.instance.mainMenu);
				InteractionManager.instance.ResetView(true);
				skipped = false;

				if (this.targetAircraft.gate != null)
					this.targetAircraft.SetPlaneTransform(this.targetAircraft.gate.transform);

				this.targetAircraft.aircraftPersonalization.SetStatus(AircraftPersonalization.Status.standing, false);
				// The flight event is logged after SendToFlight and ReturnFromFlight, and reads
				// targetAircraft.Flight at that point. The logged duration is the time played,
				// which is shorter when the animation was skipped.
				this.targetAircraft.SendToFlight(null, true);

				if (AirSafetyWorldLogger.instance)
					AirSafetyWorldLogger.instance.SaveMyFleetFlightEvent(this.targetAircraft.AircraftDefinition.fullName,
																		this.targetAircraft.Flight.destination,
																		true,
																		this.timer);

				SaveManager.instance.ForceSave();
			}
			else if (this.actualAnimation.type == AircraftAnimation.AnimationType.Arrival)
			{
				MyFleetMenuManager.instance.ShowMenu(ArrivalManager.instance);
				InteractionManager.instance.ResetView(true);
				skipped = false;

				if (this.targetAircraft.gate != null)
					this.targetAircraft.SetPlaneTransform(this.targetAircraft.gate.transform);

				this.targetAircraft.ReturnFromFlight();

				if (AirSafetyWorldLogger.instance)
					AirSafetyWorldLogger.instance.SaveMyFleetFlightEvent(this.targetAircraft.AircraftDefinition.fullName,
																		this.targetAircraft.Flight.destination,
																		false,
																		this.timer);
				
				SaveManager.instance.ForceSave();
			}

			// Clearing actualAnimation stops Update from driving cameras. The field of view is
			// reset to 60 before the fade back in.
			this.actualAnimation = null;
			Camera.main.fieldOfView = 60;
			yield return UIManager.FadeToBlack.instance.In();
			InteractionManager.allowInteraction = true;
			this.inAnimation = false;

			if (this.actualCam != null)
				this.actualCam.target = null;
			this.targetAircraft = null;
		}

		/// <summary>
		/// Method called externally to start animation. 
		/// </summary>
		/// <param name="type">Type of animation.</param>
		/// <param name="aircraft">Target aircraft of animation</param>
		public void PlayAnimation(AnimationType type, Aircraft aircraft)
		{
			// Calls made while an animation is running are ignored until EndAnimation clears
			// inAnimation.
			if (this.inAnimation)
				return;

			this.inAnimation = true;
			this.skipped = false;
			// Resetting the index to -1 makes Update treat the path's first segment as a change
			// and set up its cameras.
			this.settedCamIndex = -1;
			this.timer = 0;
			for (int i = 0; i < this.animations.Length; i++)
			{
				if (this.animations[i].type == type)
				{
					targetAircraft = aircraft;
					this.actualAnimation = animations[i];

					this.actualAnimation.camPath.target = this.targetAircraft.transform;
					this.actualAnimation.camPath.Play();
					// The end is scheduled from viewDuration, not from the path finishing, so
					// EndAnimation begins its fade three seconds before that duration elapses.
					StartCoroutine(this.EndAnimation(this.animations[i].camPath.viewDuration));

					// Aircraft interface should be hidden
					InteractionManager.instance.interfaceStatus = InteractionManager.InterfaceStatus.Flight;
					MyFleetMenuManager.instance.ShowMenu(this.skipMenu, true);

					// Arrival special animation! Tyre screech!
					if (type == AircraftAnimation.AnimationType.Arrival && this.targetAircraft.aircraftPersonalization.leftRearWheels && this.targetAircraft.aircraftPersonalization.rightRearWheels)
						this.schreechAnim = StartCoroutine(SkreechAnimation());
				}
			}
		}

		/// <summary>
		/// Coroutine that waits until arrival camera reach wheels in animation.
		/// </summary>
		IEnumerator SkreechAnimation()
		{
			// The 8.5-second delay is tied to when the arrival path shows the wheels touching
			// down. Changing the path timing requires changing this delay to match.
			yield return new WaitForSeconds(8.5f);
			this.screechSound.Play();
			leftScreech.GetComponent<ParticleSystem>().enableEmission = true;
			rightScreech.GetComponent<ParticleSystem>().enableEmission = true;
			yield return new WaitForSeconds(1);
			leftScreech.GetComponent<ParticleSystem>().enableEmission = false;
			rightScreech.GetComponent<ParticleSystem>().enableEmission = false; 
			// The handle is cleared so EndAnimation does not stop a coroutine that has already
			// finished.
			schreechAnim = null;
		}
	}
}
