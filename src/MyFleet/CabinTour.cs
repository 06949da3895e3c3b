/*
 * Runs the cabin tour scene. Awake loads the prefab named by the static aircraftToLoad from
 * Resources "ExitsTour/" and places it at the origin. Start runs Init, which plays the camera
 * path, waits, and returns to "MyFleet". FixedUpdate adds the tour time to MyFleetMenuManager's
 * SecondsInTour counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MyFleet
{

	public class CabinTour : UIManager.MenuManager {

		/// <summary>
		/// Static, so other code can choose the aircraft before this scene loads.
		/// </summary>
		public static string aircraftToLoad="Ralsaro A320";
		public static string aircraftToLoadName="Ralsaro A320";

		private ExitTourPlane loadedAircraft;

		void Awake () {
			instance = this;
			var aircraft=Resources.Load("ExitsTour/"+aircraftToLoad) as GameObject;
			loadedAircraft=(Instantiate(aircraft) as GameObject).GetComponent<ExitTourPlane>();
			loadedAircraft.GetComponent<Transform>().position=Vector3.zero;
		}

		void FixedUpdate () {
			if(MyFleetMenuManager.menuTypeTime!=null)
				MyFleetMenuManager.menuTypeTime[(int)MyFleetMenu.MenuType.SecondsInTour]+=Time.fixedDeltaTime;
		}

		void Start () {
			base.Start ();
			StartCoroutine (Init ());
		}

		public IEnumerator Init () {
			CameraController.instance.SetCamera("Default",true);

			CameraPathPlayer.instance.target=CameraController.instance.GetCamPlace("Default").transform;
			yield return new WaitForSeconds (0.5f);
			// Waits the number of seconds that Play returns, plus one.
			yield return new WaitForSeconds (CameraPathPlayer.instance.Play () + 1.0f);
			LoadScene ("MyFleet");
		}
		
		public void ExitTour (){
			// Stopping Init first stops it from loading the scene a second time.
			StopAllCoroutines ();
			LoadScene ("MyFleet");
		}
		
	}

}
