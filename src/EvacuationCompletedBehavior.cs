/*
 * Finishes a person who has left the aircraft: it removes their click handler, reports a
 * passenger's completion to the simulation manager, and then removes the person. A passenger who
 * leaves with luggage, or on water without an inflated life vest, is first marked with a copy of
 * the FullHalo UI element. That copy follows them on screen for one second while a sound plays.
 * Everyone else is destroyed in Start. Update and SafelyDestroy both remove the halo copy and the
 * person, and the completed flag stops this from happening twice.
 */
using UnityEngine;
using UnityEngine.UI; // Required when Using UI elements.
using UnityEngine.EventSystems; // Required when Using Event data.

//Evacuation completed. Only passengers have this behavior.
public class EvacuationCompletedBehavior : ElevaidBehavior {

	private const float timeBeforeRemovingHalo = 1f;

	private RectTransform originalHaloRt;
	private RectTransform myHaloRt;
	private RectTransform canvasRect;
	private Passenger myPassenger;
	private float elapsedTime;
	private AudioSource aero2DFeedback;

	void Start () {

		// Non-AeroWare clicks
		AeroPassengerClick clickedPax = GetComponent<AeroPassengerClick> ();

		if (clickedPax) {

			// Clearing the selection keeps the EventSystem from pointing at an object that is
			// about to be destroyed.
			if (EventSystem.current.currentSelectedGameObject == this.gameObject)
				EventSystem.current.SetSelectedGameObject(null);

			Destroy (clickedPax);

		}

		// Passenger analysis (AeroWare)
		myPassenger = GetComponent<Passenger> ();

		if (myPassenger) {

			SimulationManager.simulationManagerInstance.PassengerCompleted(myPassenger);

			// The two water cases reduce to one rule: on water, a passenger is marked unless the
			// vest is both worn and inflated.
			if (myPassenger.hasLuggage ||
				(SimulationManager.simulationManagerInstance.evacuationIsOnWater && !myPassenger.hasLifeVest) ||
				(SimulationManager.simulationManagerInstance.evacuationIsOnWater && myPassenger.hasLifeVest && !myPassenger.hasInflatedLiveVest))
			{
				originalHaloRt = GameObject.Find ("FullHalo").GetComponent<RectTransform> ();
				myHaloRt = Instantiate (originalHaloRt).GetComponent<RectTransform> ();
				myHaloRt.SetParent (originalHaloRt.parent, false);
				// As the first sibling, the copy is drawn beneath the other children of the halo's
				// parent.
				myHaloRt.SetAsFirstSibling ();

				canvasRect = GameObject.Find ("GameCanvas").GetComponent<RectTransform>(); // Canvas RT
				aero2DFeedback = GameObject.Find ("Aero2DFeedback").GetComponent<AudioSource> ();
				aero2DFeedback.PlayOneShot (Resources.Load <AudioClip> ("Sounds/AeroSims/TimeUp"), 0.3f);
			}
			else
			{
				completed = true;
				Destroy (this.gameObject);
			}

		} else {

			completed = true;
			Destroy (this.gameObject);

		}

	}

	void Update () {

		if (!completed) {

			if (elapsedTime < timeBeforeRemovingHalo) {

				elapsedTime += Time.deltaTime;
				
				Vector2 viewportPosition = Camera.main.WorldToViewportPoint (gameObject.transform.position + new Vector3(0f,0.9f,0f));
				// Viewport coordinates run from 0 to 1, and the result is centred on the canvas.
				// On a canvas 800 wide, a viewport x of 0.75 gives 0.75*800 - 400 = 200. The
				// tracked point is 0.9 units above the person's pivot.
				Vector2 haloPosition = new Vector2 (viewportPosition.x * canvasRect.sizeDelta.x - canvasRect.sizeDelta.x * 0.5f, viewportPosition.y * canvasRect.sizeDelta.y - canvasRect.sizeDelta.y * 0.5f);

				//Position verifications
				haloPosition = new Vector2 (Mathf.Clamp(haloPosition.x, -canvasRect.sizeDelta.x * 0.5f, canvasRect.sizeDelta.x * 0.5f)
						 , Mathf.Clamp(haloPosition.y, -canvasRect.sizeDelta.y * 0.5f, canvasRect.sizeDelta.y * 0.5f));

				// The position has been clamped to half the canvas size on each axis, so a person
				// outside the view leaves the halo at the canvas edge.
				this.myHaloRt.anchoredPosition = haloPosition;

			} else {
				completed = true;
				// The halo copy goes at once, while Destroy removes the person at the end of the
				// frame.
				DestroyImmediate (this.myHaloRt.gameObject);
				Destroy (this.gameObject);
			}

		}

	}

	public override void SafelyDestroy() {

		// Only an unfinished behavior still owns a live halo copy, so teardown happens just in
		// that case.
		if (!completed) {
			DestroyImmediate (this.myHaloRt.gameObject);
			Destroy (this.gameObject);
		}
		base.SafelyDestroy ();

	}

}
