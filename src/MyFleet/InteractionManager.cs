/*
 * Tracks which aircraft the player is focused on and which interface mode is active. A press on an
 * aircraft marks it selected. A mouse release outside UI and the 3D world view then makes it
 * active, which moves the camera, opens its contextual menu and switches from Air to
 * PlaneContextual mode. ResetView returns to Air. The active aircraft's name is kept in a static
 * field so CheckSavedAircraft can restore focus later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

namespace MyFleet
{
	public class InteractionManager : MonoBehaviour 
	{
		public static bool allowInteraction = false;

		public static InteractionManager instance;

		public enum InterfaceStatus
		{
			Air,
			PlaneContextual,
			Hangar,
			Menu,
			Flight
		}

		private bool isTouchingUI = false;

		public bool isWorldShowing = false;

		public static string savedActiveAircraftName = "";

		[HideInInspector]
		private new Transform transform;

		public InterfaceStatus interfaceStatus;

		public static Aircraft ActiveAircraft
		{
			get { return instance.activeAircraft; }
		}

		public static AircraftDefinitions.AircraftDefinition ActiveAircraftDefinition
		{
			get { return instance.activeAircraftDefinition;}
		}

		public Aircraft activeAircraft;

		public AircraftDefinitions.AircraftDefinition activeAircraftDefinition;

		[HideInInspector]
		public Aircraft selectedAircraft;

		/// <summary>
		/// Reading this clears selectedAircraft whenever the pointer is over UI, so a release over
		/// a button never activates a plane. On mobile, touches 0 and 1 are checked.
		/// </summary>
		public bool IsTouchingUI
		{
			get
			{
				if (!Application.isMobilePlatform)
				{
					isTouchingUI = EventSystem.current.IsPointerOverGameObject();

				}else 
				{
					isTouchingUI = EventSystem.current.IsPointerOverGameObject(0) || EventSystem.current.IsPointerOverGameObject(1);
				}

				if (isTouchingUI)
				{
					selectedAircraft = null;
				}

				return isTouchingUI;
			}

			set
			{
					isTouchingUI = value;
			}
		}

		void Awake()
		{
			instance = this;
			interfaceStatus = InterfaceStatus.Air;
			allowInteraction = true;
			this.transform = this.GetComponent<Transform>();


		}

		public void CheckSavedAircraft()
		{
			StartCoroutine (DelayedCheck ());
		}

		IEnumerator DelayedCheck()
		{
			// Waits one frame before the lookup; an unknown name leaves the view unchanged.
			yield return null;
			if (savedActiveAircraftName != "") 
			{
				Aircraft savedAircraft = FleetManager.instance.GetAircraftByName (savedActiveAircraftName);

				if (savedAircraft != null) {
					this.SetActivePlane (savedAircraft, true);
				}
			}
		}

		void Update()
		{
			if (Input.GetMouseButtonUp(0) && selectedAircraft != null && !IsTouchingUI && !isWorldShowing)
			{
				this.SetActivePlane(selectedAircraft);
			}
		}

		public void SetActivePlane(Aircraft aircraft, bool immediate = false)
		{
			// Ignored outside Air mode, so a second plane cannot be activated while one is
			// focused.
			if (this.interfaceStatus == InterfaceStatus.Air)
			{
				this.selectedAircraft = null;

				float delay = CameraManager.instance.SetCamera(aircraft.cameraPlace, immediate);

				this.interfaceStatus = InterfaceStatus.PlaneContextual;
				this.activeAircraft = aircraft;
				this.activeAircraftDefinition = AircraftDefinitions.instance.GetAircraftDefinitionById(aircraft.id);
				// With immediate set, the viewpoint move and the menu both happen without delay.
				StartCoroutine(SetActivePlaneAnim(immediate == false ? delay : 0f));
				MyFleetMenuManager.instance.ShowContextualMenu(this.activeAircraft.id, immediate == false ? 0.4f : 0f, immediate);
				
				InteractionManager.savedActiveAircraftName = this.activeAircraft.name;

			}
		}

		IEnumerator SetActivePlaneAnim(float delay)
		{
			yield return new WaitForSeconds(delay);
			ViewpointController.instance.SetPosition(this.activeAircraft.transform.position);

		}

		public void SetSelectedPlane(Aircraft aircraft)
		{
			if (this.interfaceStatus == InterfaceStatus.Air && aircraft.Interactable && !this.IsTouchingUI)
			{
				this.selectedAircraft = aircraft;
			}
		}

		public void ResetSelectedPlane()
		{
			this.selectedAircraft = null;
		}

		public void ResetView(bool immediate = false)
		{
			CameraManager.instance.SetDefaultCamera(immediate);
			this.interfaceStatus = InterfaceStatus.Air;
			this.activeAircraft = null;
			this.activeAircraftDefinition = null;
			// Clearing the name stops CheckSavedAircraft from restoring this plane.
			InteractionManager.savedActiveAircraftName = "";
		}
	}
}
