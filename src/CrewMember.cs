/*
 * Crew person that takes its female flag from its personalization component and keeps OnSeatBlock
 * false. Once AssignInitialPosition has supplied a placeholder, the next Update snaps to its
 * coordinates and rotation, then runs the shared Person update.
 */
using UnityEngine;

public class CrewMember : Person {

	private bool shouldInitPosition;
	private PlaceholderPosition initialPlaceholderPosition;

	protected override void Awake() {
		base.Awake();

		shouldInitPosition = true;
		personAnimator.SetBool("OnSeatBlock", false);
		isFemale = GetComponent<CrewPersonalizationManager>().female;
	}
	
	// Update is called once per frame
	protected override void Update() {

		if(shouldInitPosition && initialPlaceholderPosition != null) {
			transform.position = initialPlaceholderPosition.GetCoordinates();
			transform.rotation = initialPlaceholderPosition.GetRotation();

			shouldInitPosition = false;
		}

		base.Update();
	}

	public void AssignInitialPosition(PlaceholderPosition initialPlaceholderPosition) {
		this.initialPlaceholderPosition = initialPlaceholderPosition;
	}
}
