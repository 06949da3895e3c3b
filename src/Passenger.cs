/*
 * Passenger person that, on its first Update with a current seat, snaps onto that seat, then runs
 * the shared Person update each frame. A question bubble with a hit collider is shown during door
 * waits, exit hesitation or thinking, and a thought sprite is shown while thinking. The
 * passenger's own capsule collider is resized as it sits, stands on the seat block or leaves it.
 * The layer is switched so that standing passengers without a chosen exit become selectable.
 */
using Schemas;
using UnityEngine;

public class Passenger : Person {
	public int life;

	public Seat initialSeat;
	public bool hasLuggage, hadLuggage;
	private bool initSeat;

	private CapsuleCollider aeroSpriteCollider;
	private SpriteRenderer aeroQuestionRenderer;
	public SpriteRenderer aeroThoughtRenderer;

	public bool userSet;

	private CapsuleCollider myCollider;
	private float originalRadius, originalHeight;
	private Vector3 originalCenter;
	/// <summary>
	/// Remember which collider shape was applied last, so each resize happens only on the frame the
	/// posture changes.
	/// </summary>
	private bool wasSeated, wasOnSeatBlock;

	protected override void Awake() {
		base.Awake();

		initSeat = true;
		hasLuggage = false;
		hadLuggage = false;
		
		personAnimator.SetBool("OnSeatBlock", true);
		life = 100;
		isFemale = GetComponent<PassengerPersonalizationManager>().female;

		// AeroSprites may be nested anywhere below this object, and its QuestionSprite and
		// ThoughtSprite children must exist or Awake throws.
		Transform aeroSprites = ASUtility.RecursiveSearch(this.transform, "AeroSprites");
		aeroSpriteCollider = aeroSprites.GetComponent<CapsuleCollider>();
		aeroQuestionRenderer = aeroSprites.Find("QuestionSprite").GetComponent<SpriteRenderer>();
		aeroThoughtRenderer = aeroSprites.Find("ThoughtSprite").GetComponent<SpriteRenderer>();
		userSet = false;

		myCollider = GetComponent<CapsuleCollider>();
		// Captured before any resize so the aisle shape can be restored after the passenger leaves
		// the seat block.
		originalRadius = myCollider.radius;
		originalHeight = myCollider.height;
		originalCenter = myCollider.center;
		wasSeated = false;
		wasOnSeatBlock = false;
	}

	protected override void Update() {
		// Start inside the seat
		if(initSeat && currentSeat != null) {
			if(currentSeat.gameObject != null) {
				transform.position = currentSeat.gameObject.transform.position;
				transform.rotation = currentSeat.gameObject.transform.rotation;
			}

			initSeat = false;
		}

		// UPDATE ANIMATOR PARAMETERS AND STATE MACHINE
		base.Update();
		
		// SET BOCADILLO COLLIDER
		if (currentLeafBehavior.Name == "Wait" && currentLeafBehavior.BooleanCondition is AtomicBooleanConditionType && ((AtomicBooleanConditionType)currentLeafBehavior.BooleanCondition).Name == AtomicBooleanConditionNameType.DoorIsOpen 
			|| mainBehavior.behaviorName == "ExitPlane_StopOnAisle" && currentLeafBehavior.Name == "IdleHesitating" 
			|| mainBehavior.behaviorName == "ExitPlane_StopAtExit" && currentLeafBehavior.Name == "IdleHesitating" 
			|| currentLeafBehavior.Name == "ThinkAbout") {
			aeroSpriteCollider.enabled = true;
			aeroQuestionRenderer.enabled = true;

			// The bubble collider size and offset depend on posture: seated, on the seat block, or
			// standing elsewhere.
			if (isSeated) {
				aeroSpriteCollider.radius = 3.5f;
				aeroSpriteCollider.height = 15.0f;
				aeroSpriteCollider.center = new Vector3(0.92f, -2.19f, 0.0f);
			} else if (IsOnSeatBlock()) {
				aeroSpriteCollider.radius = 3.0f;
				aeroSpriteCollider.height = 13.7f;
				aeroSpriteCollider.center = new Vector3(0.2f, -2.5f, 0.0f);
			} else {
				aeroSpriteCollider.radius = 2.9f;
				aeroSpriteCollider.height = 16.5f;
				aeroSpriteCollider.center = new Vector3(0.1f, -3.8f, 0.0f);
			}
		} else {
			aeroSpriteCollider.enabled = false;
			aeroQuestionRenderer.enabled = false;
		}
		
		if (currentLeafBehavior.Name == "ThinkAbout") {
			aeroThoughtRenderer.enabled = true;
		} else {
			aeroThoughtRenderer.enabled = false;
		}

		if(isSeated) {
			if(!wasSeated) {
				myCollider.radius = 0.2f;
				myCollider.height = 1.25f;
				myCollider.center = new Vector3(0.0f, 0.65f, -0.38f);
				wasSeated = true;
			}
		} else if(wasSeated) {
			myCollider.radius = 0.25f;
			myCollider.height = 1.45f;
			myCollider.center = new Vector3(0.0f, 0.75f, -0.15f);

			wasOnSeatBlock = true;
			wasSeated = false;
		} else if(IsOnSeatBlock()) {
			if(!wasOnSeatBlock) {
				myCollider.radius = 0.25f;
				myCollider.height = 1.45f;
				myCollider.center = new Vector3(0.0f, 0.75f, -0.15f);
				wasOnSeatBlock = true;
			}
		} else if(wasOnSeatBlock) {
			myCollider.radius = originalRadius;
			myCollider.height = originalHeight;
			myCollider.center = originalCenter;
			wasOnSeatBlock = false;
		} 

		// Passengers standing in the airplane will be made clickable per step
		if(gameObject.layer == LayerMask.NameToLayer("Person") && !IsOnSeatBlock() && chosenExit == string.Empty) {
			gameObject.layer = LayerMask.NameToLayer("SelectablePerson");
		}
		if(gameObject.layer == LayerMask.NameToLayer("SelectablePerson") && chosenExit != string.Empty) {
			gameObject.layer = LayerMask.NameToLayer("Person");
		}
	}

	public void AssignInitialSeat(Seat initialSeat) {
		this.initialSeat = initialSeat;
		AssignSeat(initialSeat);
	}

	/// <summary>
	/// Uses initialSeat rather than the current seat, so luggage is always judged against the
	/// starting seat.
	/// </summary>
	public bool IsSeatUnderMyLuggage(Seat nearSeat) {
		return plane.IsSeatUnderLuggage(nearSeat, initialSeat);
	}
}
