/*
 * Constrains a handle to a segment along this object's forward axis and turns its position into
 * alpha. Update initializes lazily, projects and clamps the handle, computes alpha, then runs the
 * inherited burnout check and spring. While ResetSmooth runs, inReset switches Update to
 * distance-only alpha and keeps Initialize from overwriting the start position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class Slider1D : GenericSlider
{
    public float maxDistance;
	private Transform transform;
	private Vector3 startPosition;
	public bool onlyDistance;
	private bool initialized;
	private bool inReset;
   
	void Awake() {
		transform = GetComponent<Transform>();
		StopInteraction();
	}

	void Initialize() {
		initialized = true;
		// During a reset the saved start position and alpha are kept, so the animation keeps its
		// target.
		if(!inReset) {
			startPosition = handle.position;
			alpha = 0;
		}
	}

	// Update is called once per frame
	void Update()
	{
		if(!initialized) Initialize();

		Vector3 point = transform.position;
		Vector3 maxPoint = transform.position+transform.forward*maxDistance;
		float maxDist = Vector3.Distance(point, maxPoint);
		
		Debug.DrawLine(point, maxPoint, Color.green);
		
		if(!onlyDistance && !inReset) {
			//Direction
			handle.position = point+Vector3.Project(handle.position-point, transform.forward);
			if(Vector3.Dot(transform.forward, handle.position-point)<0) handle.position = point; 
			else if(Vector3.Distance(point, handle.position) > maxDist) handle.position = maxPoint;
			// Alpha is 1 at the origin and 0 at the far end. With maxDistance 2 and the handle 0.5
			// along, alpha is 1 - 0.25 = 0.75.
			alpha = Mathf.Clamp01(1-(Vector3.Distance(point, handle.position) /maxDist));
		} else {
			//Distance
			alpha = Mathf.Clamp01(Vector3.Distance(maxPoint, handle.position) /maxDist);
		}
		CheckBurnout();
		if(SpringEffect) handle.position = Vector3.Lerp(handle.position, startPosition, Time.deltaTime*springSpeed);
	}

	void Reset() {
		handle.position = startPosition;
		pauseSpringEffect = false;
	}

	void ResetSmooth() {
		StartCoroutine(ResetSmoothAnimation());
	}

	
	IEnumerator ResetSmoothAnimation() {
		inReset = true;
		StopInteraction();

		Vector3 actualPosReset = handle.position;
		
		Vector3 startPositionSaveReset = startPosition;
		float alphaReset = 0;
		while(alphaReset<1) {
			// The reset lasts one second, eased with SmoothStep.
			alphaReset += Time.deltaTime;
			if(alphaReset>1) alphaReset = 1;
			handle.position = Vector3.Lerp(actualPosReset, startPositionSaveReset, Mathf.SmoothStep(0, 1, alphaReset));
			yield return null;
		}
		inReset = false;
	}

	public void StopInteraction() {
		handle.gameObject.layer = LayerMask.NameToLayer("Hided");
		sumAlpha = 0;
		burnout = false;
	}

	public void StartInteraction() {
		handle.gameObject.layer = LayerMask.NameToLayer("Handler");
		// Initialize then re-records the handle's current position as the spring target, unless a
		// reset is running.
		oldAlpha = alpha;
		sumAlpha = 0;
		Initialize();
	}

}
