/*
 * On a pointer click, unless the camera is mid-pan, selects the owning passenger object and lets
 * AeroUI handle the click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AeroLuggageClick : MonoBehaviour, IPointerClickHandler {
	
	private AeroController myAeroController;
	private AeroUI myAeroUI;
	private GameObject myPassengerGo;
	
	void Start () {
		myAeroController = Camera.main.GetComponent<AeroController>();
		myAeroUI = GameObject.Find("GameCanvas").GetComponent<AeroUI>();
		// The passenger is the ninth ancestor, so this object's depth in the passenger hierarchy
		// must not change.
		myPassengerGo = transform.parent.parent.parent.parent.parent.parent.parent.parent.parent.gameObject;
	}
	
	public void OnPointerClick(PointerEventData eventData){
		if(!myAeroController.isMoving)
		{
			EventSystem.current.SetSelectedGameObject(myPassengerGo);
			myAeroUI.HandleClick();
		}
	}
}
