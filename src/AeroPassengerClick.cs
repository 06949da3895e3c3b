/*
 * On a pointer click, unless the camera's AeroController reports a pan, selects this object in the
 * EventSystem and has the GameCanvas AeroUI handle the click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AeroPassengerClick : MonoBehaviour, IPointerClickHandler {
	
	private AeroController myAeroController;
	private AeroUI myAeroUI;
	
	void Start () {
		myAeroController = Camera.main.GetComponent<AeroController>();
		myAeroUI = GameObject.Find("GameCanvas").GetComponent<AeroUI>();
	}
	
	public void OnPointerClick(PointerEventData eventData){
		if(!myAeroController.isMoving)
		{
			EventSystem.current.SetSelectedGameObject(gameObject);
			myAeroUI.HandleClick();
		}
	}
}
