/*
 * Lets a control point of a CameraPath face along the spline. Awake caches the parent's
 * CameraPath, and when allignWithSpline is chosen each Update, in the editor too, sets this node's
 * rotation from the path's tangent at it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraPathNode : MonoBehaviour {
	
	[System.Serializable]
	public enum RotationMode {none,allignWithSpline};
	
	[HideInInspector]
	public Transform transform;
	public RotationMode rotationMode = RotationMode.none;
	private CameraPath cameraPath;
	
	
	void Awake() {
		transform = this.GetComponent<Transform>();
		// Requires a parent; if the parent has no CameraPath, the node never rotates.
		cameraPath = transform.parent.GetComponent<CameraPath>();
		
	}
	
	// Update is called once per frame
	public void Update () {
		
		if(cameraPath!=null) {
			
			switch(rotationMode) {
				
			case RotationMode.allignWithSpline :
			
				transform.rotation = cameraPath.GetControlPointSplineRotation(transform);
	
				break;
				
			default :
				break;
				
			}
		}
		
	}
	

}
