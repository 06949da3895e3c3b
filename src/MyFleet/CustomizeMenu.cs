/*
 * Hangar menu whose ReturnToAirport undoes ContextualMenu's move to the hangar. Behind a fade, it
 * returns the active aircraft to its gate, marks it standing, restores the contextual menu and the
 * aircraft's camera, and reverts the condition switcher.
 */
using System.Collections;
using UIManager;

using UnityEngine;

namespace MyFleet {
    public class CustomizeMenu : MyFleetMenu {
       
        public static CustomizeMenu instance;

        private void Awake() {
            base.Awake();
            instance = this;
        }

        public void ReturnToAirport() {
			// With no active aircraft the call is ignored, since the coroutine dereferences it
			// throughout.
			if(InteractionManager.instance.activeAircraft!=null) {
				StartCoroutine(ReturnToAirportAnim());
			}
						
        }

		IEnumerator ReturnToAirportAnim() {
			yield return FadeToBlack.instance.Out();
			InteractionManager.instance.activeAircraft.SetPlaneTransform(InteractionManager.instance.activeAircraft.gate.GetComponent<Transform>());
			InteractionManager.instance.activeAircraft.aircraftPersonalization.SetStatus(AircraftPersonalization.Status.standing,false);
			MyFleetMenuManager.instance.ShowMenu(MyFleetMenuManager.instance.contextualMenu, true);
			CameraManager.instance.SetCamera(InteractionManager.instance.activeAircraft.cameraPlace, true);
			InteractionManager.instance.interfaceStatus = InteractionManager.InterfaceStatus.PlaneContextual;
			// Skipped when the scene has no ConditionSwitcher.
			if(ConditionSwitcher.instance) {
				ConditionSwitcher.instance.RevertCondition();
			}
			yield return FadeToBlack.instance.In();
		}
    }
}
