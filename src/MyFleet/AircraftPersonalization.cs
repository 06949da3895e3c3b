/*
 * Controls one aircraft's look and sound: fuselage and sticker textures, four light groups, a
 * shadow and an engine clip chosen by Status. In the editor, Awake fills missing references by
 * searching child objects. In play mode, Start calls Initialize, which copies the shared materials
 * so this aircraft can be restyled alone, applies the saved livery and sets the standing status.
 * Liveries are saved as JSON in PlayerPrefs under the object name plus "_Mat". Calling SetLivery
 * with save false builds a preview in tempLivery, which SaveTempLivery keeps and RevertLivery
 * undoes. FixedUpdate applies the status again whenever ConditionSwitcher's reduced-visibility
 * flag changes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MyFleet
{
	[ExecuteInEditMode()]
	public class AircraftPersonalization : MonoBehaviour {
		
		/// <summary>
		/// Each value sets which lights, clip and shadow SetStatus uses.
		/// </summary>
		public enum Status{
			hangar,
			standing,
			taxi,
			flying
		};
		
		/// <summary>
		/// Serialized with JsonUtility. The texture names are loaded from Resources under
		/// "Liveries/" and "Stickers/".
		/// </summary>
		[System.Serializable]
		public class AircraftLivery{
			public string livery;
			public float hueSwitch;
			public string sticker;
		};
		
		/// <summary>
		/// The last status and visibility that were applied, so SetStatus can skip calls that
		/// change nothing.
		/// </summary>
		private Status actualStatus=Status.standing;
		private bool actualReducedVisibility = false;
		
		/*
		 * 
		 * Materials
		 * 
		 */
		public Renderer[] fuselageRenderer;
		public Renderer stickerRenderer;
		private Material fuselageMaterial;
		private Material stickerMaterial;
		
		/// <summary>
		/// The unsaved preview; only SetLivery with save false fills it.
		/// </summary>
		private AircraftLivery tempLivery;
		
		public AircraftLivery settedLivery=new AircraftLivery();

		private List<Renderer> allRendererList = new List<Renderer>();

		/*
		 * 
		 * Aircraft lights
		 * 
		 */
		private bool initialized;
		public AircraftLights navLightsObject;
		public AircraftLights spotLightsObject;
		public AircraftLights beaconsObject;
		public AircraftLights stroboLightsObject;
		public GameObject shadow;

		/*
		 * 
		 * Aircraft sound
		 * 
		 */
		private static AudioClip cruiseClip;
		/// <summary>
		/// The three clips are static, so they are loaded once, by the first Awake, and shared by
		/// every aircraft.
		/// </summary>
		private static AudioClip taxiClip;
		private static AudioClip standingClip;
		private AudioSource aircraftSound;

		/*
		 * 
		 * Looping animation
		 * 
		 */
		public Transform leftRearWheels;
		public Transform rightRearWheels;

		/// <summary>
		/// Takes as fuselage parts each child renderer whose shared material is named
		/// "Generic_Fuselage". The light groups and shadow are looked up only when a "NavLights"
		/// child exists.
		/// </summary>
		private void OfflineInit(){
			allRendererList.Clear ();
			var renderers = GetComponentsInChildren<Renderer> ();
			foreach (var r in renderers) {
				if (r.sharedMaterial.name == "Generic_Fuselage")
					allRendererList.Add (r);
			}
			fuselageRenderer = allRendererList.ToArray ();
			stickerRenderer = ASUtility.RecursiveSearch(transform,"Sticker").GetComponent<Renderer>();
			
			if(ASUtility.RecursiveSearch(transform,"NavLights")!=null){
				navLightsObject=ASUtility.RecursiveSearch(transform,"NavLights").GetComponent<AircraftLights>();
				spotLightsObject=ASUtility.RecursiveSearch(transform,"SpotLights").GetComponent<AircraftLights>();
				beaconsObject=ASUtility.RecursiveSearch(transform,"Beacons").GetComponent<AircraftLights>();
				stroboLightsObject=ASUtility.RecursiveSearch(transform,"StroboLights").GetComponent<AircraftLights>();
				shadow=ASUtility.RecursiveSearch(transform,"Shadow").gameObject;
			}
		}

		void OnDestroy(){
			// Only play mode makes the per-instance material copies.
			if(initialized){
				Destroy(fuselageMaterial);
				Destroy(stickerMaterial);
			}
		}

		/// <summary>
		/// With the key gone, GetLivery falls back to settedLivery.
		/// </summary>
		public void Retire(){
			PlayerPrefs.DeleteKey(name+"_Mat");
		}

		void Awake() {
			if(!cruiseClip) {
				cruiseClip=Resources.Load<AudioClip>("Aircraft/Cruise");
				taxiClip=Resources.Load<AudioClip>("Aircraft/Taxi");
				standingClip=Resources.Load<AudioClip>("Aircraft/Standing");
			}


			if (Application.isPlaying) {
				aircraftSound=GetComponent<AudioSource>();
				if(aircraftSound){
					// Larger aircraft get a higher pitch: dimensions.x of 20 gives 0.8, 40 gives
					// 1.0, and 60 or more gives 1.2. The random start time keeps aircraft on the
					// same clip out of step.
					aircraftSound.pitch=Mathf.Lerp(0.8f,1.2f,Mathf.InverseLerp(20,60,GetComponent<Aircraft>().dimensions.x));
					aircraftSound.time=Random.Range(0,aircraftSound.clip.length);
				}
			}

			// In the editor only, references are searched again when the shadow, the fuselage
			// renderers or the nav lights are missing.
			if(!Application.isPlaying && ((shadow==null) || (fuselageRenderer==null || (fuselageRenderer!=null && fuselageRenderer.Length==0) || navLightsObject==null))){
				OfflineInit();
			}
		}

		// Use this for initialization
		void Start () {
			if(Application.isPlaying){
				Initialize();
				SetStatus(Status.standing,true);
			}
		}

		void FixedUpdate(){
			if(ConditionSwitcher.instance && actualReducedVisibility!=ConditionSwitcher.instance.reducedVisibility)
				SetStatus(actualStatus, false);
		}

		public void SetStatus(Status newStatus,bool force=false){
			bool newReducedVisibility=ConditionSwitcher.instance && ConditionSwitcher.instance.reducedVisibility;
			// Before any light group is missing, the early return leaves the recorded state
			// unchanged, so a later call tries again.
			if (force || newStatus != actualStatus || newReducedVisibility!=actualReducedVisibility) {//changed!!!
				if(navLightsObject==null || spotLightsObject==null || beaconsObject==null || stroboLightsObject==null)//missing params
					return;
				actualStatus=newStatus;
				actualReducedVisibility=newReducedVisibility;

				// The fuselage glow is on (1) only under reduced visibility.
				ConditionSwitcher.SetEmissiveColor(fuselageMaterial,newReducedVisibility?1:0);
				switch(newStatus){
				case Status.standing:
					// While standing, the nav and strobe lights are on only under reduced
					// visibility.
					navLightsObject.SetActive(newReducedVisibility,false);
					spotLightsObject.SetActive(false,false);
					beaconsObject.SetActive(false,false);
					stroboLightsObject.SetActive(newReducedVisibility,false);
					aircraftSound.clip=standingClip;
					aircraftSound.time=Random.Range(0,aircraftSound.clip.length);
					aircraftSound.Play();
					shadow.SetActive(true);
					break;
				case Status.taxi:
					navLightsObject.SetActive(true,false);
					spotLightsObject.SetActive(newReducedVisibility,false);
					beaconsObject.SetActive(true,true);
					stroboLightsObject.SetActive(true,false);
					aircraftSound.clip=taxiClip;
					aircraftSound.time=Random.Range(0,aircraftSound.clip.length);
					aircraftSound.Play();
					shadow.SetActive(true);
					break;
				case Status.hangar:
					navLightsObject.SetActive(false,false);
					spotLightsObject.SetActive(false,false);
					beaconsObject.SetActive(false,false);
					stroboLightsObject.SetActive(false,false);
					aircraftSound.Stop();
					shadow.SetActive(true);
					break;
				case Status.flying:
					navLightsObject.SetActive(true,false);
					spotLightsObject.SetActive(newReducedVisibility,false);
					beaconsObject.SetActive(true,true);
					stroboLightsObject.SetActive(true,true);
					aircraftSound.clip=cruiseClip;
					aircraftSound.time=Random.Range(0,aircraftSound.clip.length);
					aircraftSound.Play();
					// Only in flight is the ground shadow hidden.
					shadow.SetActive(false);
					break;
				}

				
			}
		}

		public void Initialize(){
			if(!initialized){
				initialized=true;
				// Without the renderers no materials are copied, and the SetLivery call below then
				// does nothing.
				if(fuselageRenderer!=null && fuselageRenderer.Length>0 && stickerRenderer!=null){
					fuselageMaterial=new Material(fuselageRenderer[0].sharedMaterial);
					fuselageMaterial.name=transform.name+"_Material";
					stickerMaterial=new Material(stickerRenderer.sharedMaterial);
					stickerMaterial.name=transform.name+"_Sticker";
					for(int i=0;i<fuselageRenderer.Length;i++)
						fuselageRenderer[i].material=fuselageMaterial;
					stickerRenderer.material=stickerMaterial;
				}
				
				SetLivery(GetLivery(),true);
				
			}
		}
		
		public void SetLivery(Texture2D livery,float hueShift,Texture2D sticker,bool save=true){
			// Before Initialize has made the copies, nothing is applied, previewed or saved.
			if(fuselageMaterial && stickerMaterial){
				fuselageMaterial.SetTexture("_DetailAlbedoMap",livery);
				stickerMaterial.SetTexture("_MainTex",sticker);

				if(save){
					if(livery)
						settedLivery.livery=livery.name;
					if(sticker)
						settedLivery.sticker=sticker.name;

					string jsonData=JsonUtility.ToJson(settedLivery);
					PlayerPrefs.SetString(name+"_Mat",jsonData);
					PlayerPrefs.Save();
				}
				else{
					// The preview starts as a copy of the saved livery, so picking only a sticker
					// keeps the saved livery name.
					tempLivery=new AircraftLivery();
					tempLivery.livery=settedLivery.livery;
					tempLivery.hueSwitch=settedLivery.hueSwitch;
					tempLivery.sticker=settedLivery.sticker;
					if(livery)
						tempLivery.livery=livery.name;
					if(sticker)
						tempLivery.sticker=sticker.name;
				}
			}
		}

		/// <summary>
		/// Commits the last preview; settedLivery becomes that same tempLivery object.
		/// </summary>
		public void SaveTempLivery(){
			settedLivery=tempLivery;
			string jsonData=JsonUtility.ToJson(settedLivery);
			PlayerPrefs.SetString(name+"_Mat",jsonData);
			PlayerPrefs.Save();
		}

		public void RevertLivery(){
			SetLivery(settedLivery);
		}

		public void SetLivery(AircraftLivery liveryToSet,bool save=true){
			if (liveryToSet!=null) {
				// An empty sticker name means "Sticker_00".
				if(liveryToSet.sticker==string.Empty)
					liveryToSet.sticker="Sticker_00";
				SetLivery((Texture2D)Resources.Load("Liveries/"+liveryToSet.livery),liveryToSet.hueSwitch,(Texture2D)Resources.Load("Stickers/"+liveryToSet.sticker),save);
			}
			else
				SetLivery(null,0f,(Texture2D)Resources.Load("Stickers/Sticker_00"),save);
		}
		
		public AircraftLivery GetSettedLivery(){
			return settedLivery;
		}

		/// <summary>
		/// Returns the saved JSON if there is one, otherwise settedLivery as set on the component.
		/// </summary>
		public AircraftLivery GetLivery(){
			string defaultData=PlayerPrefs.GetString(name+"_Mat",string.Empty);
			AircraftLivery livery=null;
			if(defaultData!=string.Empty)
				livery=(AircraftLivery)JsonUtility.FromJson(defaultData,typeof(AircraftLivery));
			else{
				livery=settedLivery;
			}
			return livery;
		}
		
	}
	
}
