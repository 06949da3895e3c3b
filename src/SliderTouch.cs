/*
 * Treats a press near this object as completing the slider. StartUserInteraction sets alpha to 1
 * and stops interaction when the mouse lies within the projected extent of maxDistance along up;
 * otherwise alpha stays 0.
 */
using UnityEngine;

public class SliderTouch : GenericSlider {
	private Transform transform;
	new private Camera camera;
	public float maxDistance = 0.5f;
	
	void Awake() {
		transform = GetComponent<Transform>();
		camera = Camera.main;
		StopInteraction();
	}

	void Start() {
		alpha = 0;
	}

	void Reset() {
		alpha = 0;
	}

	void OnDrawGizmos() {
		if(!transform) transform = GetComponent<Transform>();
		Debug.DrawLine(transform.position, transform.position+transform.up*maxDistance);
		Debug.DrawLine(transform.position, transform.position-transform.up*maxDistance);
		Debug.DrawLine(transform.position, transform.position+transform.right*maxDistance);
		Debug.DrawLine(transform.position, transform.position-transform.right*maxDistance);
	}

	public void StartUserInteraction() {
		// Both measures come from WorldToScreenPoint results divided by Screen.height, so they
		// share one scale. With a limit of 0.05 and a measured 0.04, alpha becomes 1 and the
		// object moves to the "Hided" layer.
		float maxDirDistance = Vector3.Distance(camera.WorldToScreenPoint(transform.position), camera.WorldToScreenPoint(transform.position+transform.up*maxDistance))/Screen.height;
		float dirDistance = (Input.mousePosition-camera.WorldToScreenPoint(transform.position)).magnitude/Screen.height;

		if(dirDistance<=maxDirDistance) {
			alpha = 1;
			StopInteraction();
		} else alpha = 0;
	}

	public void StopInteraction() {
		gameObject.layer = LayerMask.NameToLayer("Hided");
	}
	
	public void StartInteraction() {
		gameObject.layer = LayerMask.NameToLayer("Handler");
		alpha = 0;
	}
	
}
