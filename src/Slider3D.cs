/*
 * Keeps a handle's local position on a cone around local forward and sets alpha from the handle's
 * world distance to this object over maxDistance. Releasing the mouse at full alpha ends
 * interaction, and the spring pulls the handle back to the local origin.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Slider3D : GenericSlider
{
    public float maxDistance;
	private Transform transform;
	private Vector3 startPosition;

	void Awake() {
		transform = GetComponent<Transform>();
		if(handle) startPosition = handle.localPosition;
		alpha = 0;
		activateSpring = true;

		StopInteraction();
	}

	void Initialize() {
		startPosition = handle.localPosition;
		alpha = 0;
	}
	
	// Update is called once per frame
	void Update()
	{
		if(!handle) return;
		Vector3 point = transform.position;
		Vector3 maxPoint = transform.position+transform.forward*maxDistance;
		
		Debug.DrawLine(point, maxPoint, Color.green);
		
		Vector3 pro = Vector3.ProjectOnPlane(handle.localPosition, Vector3.forward);
		// Setting local z to the sideways distance turns (3, 4, z) into (3, 4, 5), a 45-degree
		// cone.
		handle.localPosition = pro+Vector3.forward*pro.magnitude*1;

		//Distance
		alpha = Mathf.Clamp01(Vector3.Distance(transform.position, handle.position) /maxDistance);

		if(Input.GetMouseButtonUp(0) && alpha>=1) StopInteraction();
		
		if(SpringEffect) handle.localPosition = Vector3.Lerp(handle.localPosition, Vector3.zero, Time.deltaTime*springSpeed);
	}

	void Reset() {
		// Only Reset uses startPosition, because the spring targets the origin.
		handle.localPosition = startPosition;
		pauseSpringEffect = false;
	}

	public void StopInteraction() {
		handle.gameObject.layer = LayerMask.NameToLayer("Hided");
		burnout = false;
	}

	public void StartInteraction() {
		handle.gameObject.layer = LayerMask.NameToLayer("Handler");
		Initialize();
	}
	
}
