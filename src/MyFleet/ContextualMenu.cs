/*
 * Actions for the aircraft currently selected in InteractionManager: move it to the hangar, show
 * its spec, retire it, open departures or load the cabin tour scene. Each action reads the
 * selection when it runs, and only MoveToHangar checks that one exists. Retiring goes through
 * GenericDialog, whose answer comes back to RetireResponse.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using UIManager;

namespace MyFleet {
	public class ContextualMenu : Menu {
		public static ContextualMenu instance;

		public Text label;

		private void Awake() {
			base.Awake();
			instance = this;
		}

		public void MoveToHangar() {
			if(InteractionManager.instance.activeAircraft!=null) {
				StartCoroutine(MoveToHangarAnim());
			}
		}


		public void ShowSpec() {
			SpecMenu.instance.ShowSpec(InteractionManager.instance.activeAircraft.AircraftDefinition);
		}

		public void Retire() {
			string label = InteractionManager.instance.activeAircraft.AircraftDefinition.fullName;
			// The refund shown is half the price, truncated by the cast; a price of 999 gives 499.
			GenericDialog.instance.Ask("Retire "+label+"?", RetireResponse, (int)(InteractionManager.instance.activeAircraft.AircraftDefinition.price*.5f));
		}

		/// <summary>
		/// Only a yes answer retires; the aircraft's own Retire runs before the fleet removal.
		/// </summary>
		void RetireResponse(bool value) {
			if(value==true) {
				InteractionManager.instance.activeAircraft.aircraftPersonalization.Retire();
				FleetManager.instance.RetireFromFleet(InteractionManager.instance.activeAircraft);
			}
		}

		IEnumerator MoveToHangarAnim() {
			// Fading out first hides the teleport and the menu and camera switches; the fade back
			// in comes last.
			yield return FadeToBlack.instance.Out();
			InteractionManager.instance.activeAircraft.StopInitialAnimation();
			// Sets the aircraft back from the hangar's position, against the hangar's forward
			// axis, by aircraftRoot's local z; a z of 3 puts it 3 units behind the hangar origin.
			InteractionManager.instance.activeAircraft.transform.position = Hangar.instance.transform.position - Hangar.instance.transform.forward * InteractionManager.instance.activeAircraft.aircraftRoot.localPosition.z;
			InteractionManager.instance.activeAircraft.transform.rotation = Quaternion.identity;

			MyFleetMenuManager.instance.ShowMenu(CustomizeMenu.instance, true);
			CameraManager.instance.SetCamera(Hangar.instance.cameraPlace.GetComponent<CameraPlace>(), true);
			Hangar.instance.Init(InteractionManager.instance.activeAircraft);
			InteractionManager.instance.interfaceStatus = InteractionManager.InterfaceStatus.Hangar;
			
			InteractionManager.instance.activeAircraft.aircraftPersonalization.SetStatus(AircraftPersonalization.Status.hangar,false);
			
			// Skipped when the scene has no ConditionSwitcher; CustomizeMenu later reverts this
			// condition.
			if(ConditionSwitcher.instance) {
				ConditionSwitcher.instance.SetCondition(ConditionSwitcher.Condition.HANGAR, true);
			}
			yield return FadeToBlack.instance.In();
		}

		public void DepartureMenu() {
			MyFleetMenuManager.instance.ShowMenu(DepartureManager.instance);
			// The definition is looked up by the aircraft's id here, not taken from
			// activeAircraftDefinition.
			DepartureManager.instance.UpdatePage(AircraftDefinitions.instance.GetAircraftDefinitionById(InteractionManager.instance.activeAircraft.id));
		}

		public void LoadCabinTour() {
			CabinTour.aircraftToLoad = InteractionManager.instance.activeAircraftDefinition.cabinTourName;
			CabinTour.aircraftToLoadName = InteractionManager.instance.activeAircraftDefinition.fullName;
			MyFleetMenuManager.instance.LoadScene("CabinTour");
		}
	}
}
