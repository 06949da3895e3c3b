/*
 * Reports whether any non-trigger collider on the InteractiveItems layer overlaps an unrotated
 * box. The box uses this object's position and half its local scale, both captured once at Start.
 */
using UnityEngine;

public class AeroDetectLuggage : MonoBehaviour {

	public Vector3 myPosition;
	private Vector3 myHalfScale; 
	private LayerMask myLayerMask;
	
	void Start () {
		myPosition = GetComponent<Transform>().position;
		myHalfScale = GetComponent<Transform>().localScale/2;
		myLayerMask = new LayerMask();
		myLayerMask = 1 << LayerMask.NameToLayer("InteractiveItems");
	}

	public bool HasLuggageInside(){
		return (Physics.CheckBox(myPosition, myHalfScale, Quaternion.identity, myLayerMask, QueryTriggerInteraction.Ignore));
	}
}
