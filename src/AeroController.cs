/*
 * Pans the camera along its right axis with one-finger horizontal drags, clamping z to a fixed
 * range. After the finger lifts, it keeps moving with a speed that decays over two seconds.
 * isMoving marks a drag beyond a threshold, which click handlers read to ignore taps made while
 * panning. A multi-touch cancels both the drag and the coasting. All input is ignored while
 * SimulationManager reports the game paused or completed.
 */
using UnityEngine;

public class AeroController : MonoBehaviour {
	
	public const float minimumPanTime = 0.05f;
	private const float timeBeforeConsumingInertia = 2f;

	public bool isMoving;
	private Vector3 initialMousePos;
	private const float mouseSpeedMultiplier = 4f;
	private float xSpeed;
	
	private Vector3 prevMousePos;
	private Transform audioListenerTransform;
	
	private Vector3 groundCamOffset;

	private Vector3 camTarget, camSmoothDampV;
	private float inertiaTime;

	private Transform floorPlane;

	private bool shouldResetTouch;

	/// <summary>
	/// Returns the point where the viewport ray meets the plane through FloorPlane's position, with
	/// FloorPlane's up vector as its normal.
	/// </summary>
	private Vector3 GetWorldPosAtViewportPoint(float vx, float vy) {
        Ray r = Camera.main.ViewportPointToRay(new Vector3(vx, vy, 0));
        UnityEngine.Plane p = new UnityEngine.Plane(floorPlane.up, floorPlane.transform.position);
        float distanceToPoint;
        p.Raycast(r, out distanceToPoint);
        return r.GetPoint(distanceToPoint);
	}
	
	void Start() {
		floorPlane = GameObject.Find("FloorPlane").transform;

		Vector3 groundPos = GetWorldPosAtViewportPoint(0.5f, 0.5f);
		groundCamOffset = Camera.main.transform.position - groundPos;
		camTarget = Camera.main.transform.position;
		
		audioListenerTransform = transform.Find("AudioListener");

		shouldResetTouch = true;
	}
	
	void Update() {
		if(!SimulationManager.simulationManagerInstance.gamePaused && !SimulationManager.simulationManagerInstance.gameCompleted && Input.touchCount > 1){
			isMoving = false;
			shouldResetTouch = true;
			// Setting inertiaTime to its limit stops any coasting.
			inertiaTime = timeBeforeConsumingInertia;
		}

		if(!SimulationManager.simulationManagerInstance.gamePaused && !SimulationManager.simulationManagerInstance.gameCompleted && Input.touchCount == 1){			
			// After a multi-touch, the next single touch is treated as a fresh start, so the jump
			// in finger position is not applied as movement.
			if(shouldResetTouch || Input.GetTouch(0).phase == TouchPhase.Began){
				// Dividing by Screen.width makes x run from 0 to 1 across the screen, so
				// minimumPanTime of 0.05 means a drag of 5% of the screen width.
				initialMousePos = Input.GetTouch(0).position/(float)Screen.width;
				prevMousePos = initialMousePos;
				inertiaTime = timeBeforeConsumingInertia;

				isMoving = false;

				shouldResetTouch = false;
			} else if(Input.GetTouch(0).phase == TouchPhase.Moved){
				Vector3 currentMousePos = Input.GetTouch(0).position/(float)Screen.width;
				float xdiff = prevMousePos.x - currentMousePos.x;
				
				Vector3 newPos = transform.position + transform.right * xdiff * mouseSpeedMultiplier;
				newPos.y = transform.position.y;
				newPos.z = Mathf.Clamp(newPos.z, -10.5f, 11.5f);
				transform.position = newPos;

				prevMousePos = currentMousePos;

				if(Mathf.Abs(initialMousePos.x - currentMousePos.x) > minimumPanTime)
					isMoving = true;

				// Speed is measured in screen widths per second and becomes the starting coast
				// speed; resetting inertiaTime to 0 restarts the coast timer.
				xSpeed = xdiff/Time.deltaTime;
				inertiaTime = 0;
			}
		} else if(!SimulationManager.simulationManagerInstance.gamePaused && !SimulationManager.simulationManagerInstance.gameCompleted && Input.touchCount == 0){
			if(inertiaTime < timeBeforeConsumingInertia){
				inertiaTime += Time.deltaTime;

				// Lerps from xSpeed down to 0 over 2 seconds, e.g. after 1 second the step uses
				// half of xSpeed.
				float amountToMove = Mathf.Lerp(xSpeed, 0, inertiaTime/timeBeforeConsumingInertia) * Time.deltaTime;

				Vector3 newPos = transform.position + transform.right * amountToMove * mouseSpeedMultiplier;
				newPos.y = transform.position.y;
				newPos.z = Mathf.Clamp(newPos.z, -10.5f, 11.5f);
				transform.position = newPos;
			}
		}
	}
}
