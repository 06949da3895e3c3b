/*
 * Holds a fixed catalog of aircraft types that is built in code, and looks the types up by id.
 * Awake publishes the component through the static instance and fills a 30-slot array with 28
 * definitions in Airbus, Boeing, Embraer, Bombardier order. It then indexes every non-null slot in
 * a dictionary keyed by AircraftID. The two lookup methods read only that dictionary, so they
 * return null for None, for unknown ids and for any call made before Awake. Each definition loads
 * its Aircraft prefab from Resources on first request and keeps it, so later lookups reuse the
 * same component.
 */
using UnityEngine;
using System.Collections.Generic;
namespace MyFleet
{
	/// <summary>
	/// Awake also runs in the editor outside play mode, so the instance field and the catalog are
	/// set up while editing as well.
	/// </summary>
	[ExecuteInEditMode]
	public class AircraftDefinitions : MonoBehaviour {
		
		/// <summary>
		/// Size class for each definition. In the list, the Embraer E-jets are set to Narrow_Body,
		/// while the ERJ and CRJ entries are Regional.
		/// </summary>
		public enum JetType {Wide_Body,Narrow_Body,Regional};
		/// <summary>
		/// Keys of the lookup table. None never gets a definition, so it always resolves to null.
		/// The enum order does not match the array order: A350_800 is declared last but sits
		/// seventh in the list, so an index into AircraftList and a cast to AircraftID do not
		/// correspond.
		/// </summary>
		public enum AircraftID 
		{
			None,A318,A319,A320,A321,A330_200,A330_300,A350_900,A350_1000,
			B737_600,B737_700,B737_800,B737_900,B777_200,B777_300,
			B787_8,B787_9,B787_10,ERJ135,ERJ140,ERJ145,ERJ170,ERJ175,ERJ190,ERJ195,CRJ200,CRJ700,CRJ900,A350_800
		};
		/// <summary>
		/// Plain data record for one type. Serializable lets Unity serialize it wherever a
		/// serialized field holds it, though the catalog array here is private and built in code.
		/// </summary>
		[System.Serializable]
		public class AircraftDefinition
		{
			/// <summary>
			/// Short label, which can differ from prefabName, for example "737-600" against
			/// "B737-600" and "ERJ 135" against "ERJ135".
			/// </summary>
			public string name;
			/// <summary>
			/// id is the only field used as a key; the strings are not indexed, so finding a type
			/// by name needs a scan of AircraftList.
			/// </summary>
			public AircraftID id;
			public string fullName;
			public int price;
			/// <summary>
			/// Null until GetAircraftModel first loads it; that method then keeps the result here.
			/// </summary>
			public Aircraft prefab;
			/// <summary>
			/// Resource name looked up under the Aircraft folder of a Resources directory.
			/// </summary>
			public string prefabName;
			/// <summary>
			/// A third spelling, such as "Bombardier CRJ200", kept separate from name and fullName.
			/// </summary>
			public string cabinTourName;
			public int seats;
			public float maxCruiseSpeed;
			public int serviceCeiling;
			public int range;
			/// <summary>
			/// Three dimensions declared together; each entry sets all of them.
			/// </summary>
			public float length,wingSpan,tailHeight;
			public float maxTakeoffWeight;
			public JetType jetType;



			/// <summary>
			/// Returns the cached prefab component and loads it only when the cache is empty.
			/// Because the result is stored back into prefab, every caller gets the same component
			/// and the Resources.Load cost is paid once per definition.
			/// </summary>
			public Aircraft GetAircraftModel()
			{
                // Unity's bool conversion is false for both null and a destroyed object, so either
                // case triggers a reload.
                if(!prefab)
                {
					// For prefabName "B737-600" this loads "Aircraft/B737-600". If no asset exists
					// there, Load returns null and GetComponent throws. If the asset has no
					// Aircraft component, prefab stays null and the next call tries again.
					prefab = ((GameObject)Resources.Load("Aircraft/" + prefabName)).GetComponent<Aircraft>();
				
				}
				return prefab;
			}
		}
		
		/// <summary>
		/// Catalog in display order. It has 30 slots, but Awake fills only 28, indices 0 to 27, so
		/// the last two slots stay null.
		/// </summary>
		private AircraftDefinition[] aircraftList;
		/// <summary>
		/// Hands out the backing array itself, so changes a caller makes to it or to its
		/// definitions show up in the catalog. Callers that iterate it must skip the null slots.
		/// </summary>
		public AircraftDefinition[] AircraftList
		{
			get
			{
				return aircraftList;	
			}
		}
		public Sprite[] aircraftSprites;
		/// <summary>
		/// Id-to-definition index, filled at the end of Awake. Its values are the same objects as
		/// in aircraftList, not copies.
		/// </summary>
		private Dictionary<AircraftID,AircraftDefinition > aircraftTable = new Dictionary<AircraftID, AircraftDefinition >();
		/// <summary>
		/// Set in Awake. If several of these components exist, the one whose Awake ran last is
		/// kept. It is null until one of them has awoken.
		/// </summary>
		public static AircraftDefinitions instance;
		/// <summary>
		/// Order matters here: the instance is published first, each definition is then created and
		/// filled, and the table is built last. Lookups therefore work only after this method
		/// finishes.
		/// </summary>
		void Awake()
		{
			instance = this;
			aircraftList = new AircraftDefinition[30];
			// Running slot index: every block below writes to slot i and ends with i++. A new
			// entry needs its own block and a free slot, since a 31st write would throw
			// IndexOutOfRangeException.
			int i=0;
			// Each entry starts as a fresh object with prefab unset, so its model is loaded lazily
			// later.
			aircraftList[i]= new AircraftDefinition();
			aircraftList[i].name = "A318";
			aircraftList[i].fullName = "AIRBUS A318";
			aircraftList[i].cabinTourName = "Airbus A318";
			aircraftList[i].id = AircraftID.A318;
			aircraftList[i].price = 7000;
			aircraftList[i].prefabName = "A318";
			aircraftList[i].seats = 117;
			aircraftList[i].maxCruiseSpeed = 594;
			aircraftList[i].serviceCeiling = 39000;
			aircraftList[i].range= 3213;
			aircraftList[i].length =103.18f;aircraftList[i].wingSpan=111.88f;
			aircraftList[i].tailHeight=41.2f;
			
			aircraftList[i].jetType = JetType.Narrow_Body;
			aircraftList[i].maxTakeoffWeight = 149912.8f;
			i++;

			// Every block repeats the same set of fields; any field a block leaves out keeps its
			// default, 0 or null.
			aircraftList[i]=new AircraftDefinition();
			aircraftList[i].name = "A319";
			aircraftList[i].fullName="AIRBUS A319";
			aircraftList[i].cabinTourName = "Airbus A319";
			
			aircraftList[i].id = AircraftID.A319;
			aircraftList[i].price = 9200;
			aircraftList[i].prefabName = "A319";
			aircraftList[i].seats = 156;
			aircraftList[i].maxCruiseSpeed = 592f;
			aircraftList[i].serviceCeiling = 39000;
			aircraftList[i].range= 3672;
			aircraftList[i].length =111.02f;aircraftList[i].wingSpan=111.88f;
			aircraftList[i].tailHeight=38.7f;
			
			aircraftList[i].jetType = JetType.Narrow_Body;
			aircraftList[i].maxTakeoffWeight = 166447.3f;
			i++;
			
			aircraftList[i]= new AircraftDefinition();
			aircraftList[i].name = "A320";
			aircraftList[i].fullName = "AIRBUS A320";
			aircraftList[i].cabinTourName = "Airbus A320";
			
			aircraftList[i].id = AircraftID.A320;
			aircraftList[i].price = 10000;
			aircraftList[i].prefabName = "A320";
			aircraftList[i].seats = 180;
			aircraftList[i].maxCruiseSpeed = 592f;
			aircraftList[i].serviceCeiling = 39000;
			aircraftList[i].range= 3078;
			aircraftList[i].length =123.26f;aircraftList[i].wingSpan=111.88f;
			aircraftList[i].tailHeight=38.7f;
			
			aircraftList[i].jetType = JetType.Narrow_Body;
			aircraftList[i].maxTakeoffWeight = 169754.2f;
			i++;

			aircraftList[i]=new AircraftDefinition();
			aircraftList[i].name = "A321";
			aircraftList[i].fullName="AIRBUS A321";
			aircraftList[i].cabinTourName = "Airbus A321";
			
			aircraftList[i].id = AircraftID.A321;
			aircraftList[i].price = 11700;
			aircraftList[i].prefabName = "A321";
			aircraftList[i].seats = 220;
			aircraftList[i].maxCruiseSpeed = 624;
			aircraftList[i].serviceCeiling = 39000;
			aircraftList[i].range= 3024;
			aircraftList[i].length =146.3f;aircraftList[i].wingSpan=111.88f;
			aircraftList[i].tailHeight=38.7f;
			
			aircraftList[i].jetType = JetType.Narrow_Body;
			aircraftList[i].maxTakeoffWeight = 206130.1f;
			i++;

			aircraftList[i]=new AircraftDefinition();
			// Wide-body entries begin here. Names, prefab names and tour names carry the variant
			// suffix after a hyphen, as in "A330-200".
			aircraftList[i].name = "A330-200";
			aircraftList[i].fullName="AIRBUS A330-200";
			aircraftList[i].cabinTourName = "Airbus A330-200";
			
			aircraftList[i].id = AircraftID.A330_200;
			aircraftList[i].price = 21600;
			aircraftList[i].prefabName = "A330-200";
			aircraftList[i].seats =293;
			aircraftList[i].maxCruiseSpeed = 541.24f;
			aircraftList[i].serviceCeiling = 39370;
			aircraftList[i].range= 6750;
			aircraftList[i].length =192.91f;
			aircraftList[i].wingSpan=197.83f;aircraftList[i].tailHeight=57.01f;
			
			aircraftList[i].jetType = JetType.Wide_Body;
			aircraftList[i].maxTakeoffWeight = 507058;
			i++;
			
			aircraftList[i]=new AircraftDefinition();
			aircraftList[i].name = "A330-300";
			aircraftList[i].fullName="AIRBUS A330-300";
			aircraftList[i].cabinTourName = "Airbus A330-300";
			
			aircraftList[i].id = AircraftID.A330_300;
			aircraftList[i].price = 23940;
			aircraftList[i].prefabName = "A330-300";
			aircraftList[i].seats = 335;
			aircraftList[i].maxCruiseSpeed = 541.24f;
			aircraftList[i].serviceCeiling = 37000;
			aircraftList[i].range= 5670;
			aircraftList[i].length =208.66f;
			aircraftList[i].wingSpan=197.83f;
			aircraftList[i].tailHeight=55.21f;
			
			aircraftList[i].jetType = JetType.Wide_Body;
			aircraftList[i].maxTakeoffWeight = 507058;
			i++;

			// Stored right after the A330-300 even though its enum value is the last one; lookups
			// go through the table, so the position does not affect them.
			aircraftList[i]=new AircraftDefinition();
			aircraftList[i].name = "A350-800";
			aircraftList[i].fullName="AIRBUS A350-800";
			aircraftList[i].cabinTourName = "Airbus A350-800";
			
			aircraftList[i].id = AircraftID.A350_800;
			aircraftList[i].price = 25430;
			aircraftList[i].prefabName = "A350-800";
			aircraftList[i].seats=312;
			aircraftList[i].maxCruiseSpeed = 587.22f;
			aircraftList[i].serviceCeiling = 43000;
			aircraftList[i].range= 8316;
			aircraftList[i].length =198.82f;
			aircraftList[i].wingSpan=209.97f;aircraftList[i].tailHeight=55.25f;
			
			aircraftList[i].jetType = JetType.Wide_Body;
			aircraftList[i].maxTakeoffWeight = 540132;
			i++;

			aircraftList[i]=new AircraftDefinition();
			aircraftList[i].name = "A350-900";
			aircraftList[i].fullName="AIRBUS A350-900";
			aircraftList[i].cabinTourName = "Airbus A350-900";
			
			aircraftList[i].id = AircraftID.A350_900;
			aircraftList[i].price = 28770;
			aircraftList[i].prefabName = "A350-900";
			aircraftList[i].seats= 366;
			aircraftList[i].maxCruiseSpeed = 561.12f;
			aircraftList[i].serviceCeiling = 43000;
			aircraftList[i].range= 8100;
			aircraftList[i].length =219.49f;
			aircraftList[i].wingSpan=209.97f;aircraftList[i].tailHeight=55.25f;
			
			aircraftList[i].jetType = JetType.Wide_Body;
			aircraftList[i].maxTakeoffWeight = 584225;
			i++;

			aircraftList[i]=new AircraftDefinition();
			aircraftList[i].name = "A350-1000";
			aircraftList[i].fullName="AIRBUS A350-1000";
			aircraftList[i].cabinTourName = "Airbus A350-1000";
			
			aircraftList[i].id = AircraftID.A350_1000;
			aircraftList[i].price = 33210;
			aircraftList[i].prefabName = "A350-1000";
			aircraftList[i].seats=412;
			aircraftList[i].maxCruiseSpeed = 587.22f;
			aircraftList[i].serviceCeiling = 43000;
			aircraftList[i].range= 7992;
			aircraftList[i].length =242.45f;
			aircraftList[i].wingSpan=209.97f;aircraftList[i].tailHeight=55.25f;
			
			aircraftList[i].jetType = JetType.Wide_Body;
			aircraftList[i].maxTakeoffWeight = 650364;
			i++;

			// Boeing entries keep the plain model number as name and add a "B" prefix in
			// prefabName, so the resource to load is Aircraft/B737-600.
			aircraftList[i]=new AircraftDefinition();
			aircraftList[i].name = "737-600";
			aircraftList[i].fullName="BOEING 737-600";
			aircraftList[i].cabinTourName = "Boeing 737-600";
			
			aircraftList[i].id = AircraftID.B737_600;
			aircraftList[i].price = 5000;
			aircraftList[i].prefabName = "B737-600";
			aircraftList[i].seats = 132;
			aircraftList[i].maxCruiseSpeed = 514;
			aircraftList[i].serviceCeiling = 41000;
			aircraftList[i].range= 3050;
			aircraftList[i].length =102.36f;
			aircraftList[i].wingSpan=117.12f;aircraftList[i].tailHeight=41.3f;
			
			aircraftList[i].jetType = JetType.Narrow_Body;
			aircraftList[i].maxTakeoffWeight = 145500;
			i++;

			aircraftList[i]=new AircraftDefinition();
			aircraftList[i].name = "737-700";
			aircraftList[i].fullName="BOEING 737-700";
			aircraftList[i].cabinTourName = "Boeing 737-700";
			
			aircraftList[i].id = AircraftID.B737_700;
			// From here on prefabName is set before price; the order of fields within a block has
			// no effect.
			aircraftList[i].prefabName = "B737-700";
			aircraftList[i].price = 7800;
			aircraftList[i].seats = 149;
			aircraftList[i].maxCruiseSpeed = 544;
			aircraftList[i].serviceCeiling = 41000;
			aircraftList[i].range= 3050;
			aircraftList[i].length =110.23f;
			aircraftList[i].wingSpan=117.12f;aircraftList[i].tailHeight=41.3f;
			
			aircraftList[i].jetType = JetType.Narrow_Body;
			aircraftList[i].maxTakeoffWeight = 171000f;
			i++;

			aircraftList[i]=new AircraftDefinition();
			aircraftList[i].name = "737-800";
			aircraftList[i].fullName="BOEING 737-800";
			aircraftList[i].cabinTourName = "Boeing 737-800";
			
			aircraftList[i].id = AircraftID.B737_800;
			aircraftList[i].prefabName = "B737-800";
			aircraftList[i].price = 8910;
			aircraftList[i].maxCruiseSpeed = 544;
			aircraftList[i].seats = 189;
			aircraftList[i].serviceCeiling = 41000;
			aircraftList[i].range= 3050;
			aircraftList[i].length =129.59f;
			aircraftList[i].wingSpan=117.12f;aircraftList[i].tailHeight=41.3f;
			
			aircraftList[i].jetType = JetType.Narrow_Body;
			aircraftList[i].maxTakeoffWeight = 174200f;
			i++;
			
			aircraftList[i]=new AircraftDefinition();
			aircraftList[i].name = "737-900";
			aircraftList[i].fullName="BOEING 737-900";
			aircraftList[i].cabinTourName = "Boeing 737-900";
			
			aircraftList[i].id = AircraftID.B737_900;
			aircraftList[i].prefabName = "B737-900";
			aircraftList[i].price = 9460;
			aircraftList[i].maxCruiseSpeed = 544;
			aircraftList[i].seats = 189;
			aircraftList[i].serviceCeiling = 41000;
			aircraftList[i].range= 3050;
			aircraftList[i].length =138.12f;
			aircraftList[i].wingSpan=117.12f;aircraftList[i].tailHeight=41.3f;
			
			aircraftList[i].jetType = JetType.Narrow_Body;
			aircraftList[i].maxTakeoffWeight = 187700f;
			i++;

			aircraftList[i]=new AircraftDefinition();
			// The ER suffix appears only in name and fullName; the id, prefab and tour name use
			// the base model "777-200".
			aircraftList[i].name = "777-200ER";
			aircraftList[i].fullName="BOEING 777-200ER";
			aircraftList[i].cabinTourName = "Boeing 777-200";
			
			// Ids are set by hand in each block, so the enum value and the block's strings must be
			// kept in step when editing.
			aircraftList[i].id = AircraftID.B777_200;
			aircraftList[i].prefabName = "B777-200";
			aircraftList[i].price = 25880;
			aircraftList[i].seats = 440;
			aircraftList[i].maxCruiseSpeed = 587;
			aircraftList[i].serviceCeiling = 43100;
			aircraftList[i].range= 7700;
			aircraftList[i].length =208.99f;
			aircraftList[i].wingSpan=199.8f;
			aircraftList[i].tailHeight=60.9f;
			
			aircraftList[i].jetType = JetType.Wide_Body;
			aircraftList[i].maxTakeoffWeight = 656000f;
			i++;

			aircraftList[i]=new AircraftDefinition();
			aircraftList[i].name = "777-300ER";
			aircraftList[i].fullName="BOEING 777-300ER";
			aircraftList[i].cabinTourName = "Boeing 777-300";
			
			aircraftList[i].id = AircraftID.B777_300;
			aircraftList[i].prefabName = "B777-300";
			aircraftList[i].price = 31500;
			aircraftList[i].seats = 550;
			aircraftList[i].maxCruiseSpeed = 587;
			aircraftList[i].serviceCeiling = 43100;
			aircraftList[i].range= 7930;
			aircraftList[i].length =242.45f;
			aircraftList[i].wingSpan=212.6f;
			aircraftList[i].tailHeight=60.8f;
			
			aircraftList[i].jetType = JetType.Wide_Body;
			aircraftList[i].maxTakeoffWeight = 775000f;
			i++;

			aircraftList[i]=new AircraftDefinition();
			aircraftList[i].name = "787-8";
			aircraftList[i].fullName="BOEING 787-8";
			aircraftList[i].cabinTourName = "Boeing 787-8";
			
			aircraftList[i].id = AircraftID.B787_8;
			aircraftList[i].prefabName = "B787-8";
			aircraftList[i].price = 20680;
			aircraftList[i].seats = 242;
			aircraftList[i].maxCruiseSpeed = 587;
			aircraftList[i].serviceCeiling = 43000;
			aircraftList[i].range= 7355;
			aircraftList[i].length =186f;
			aircraftList[i].wingSpan=197.33f;
			aircraftList[i].tailHeight=55.83f;
			
			aircraftList[i].jetType = JetType.Wide_Body;
			aircraftList[i].maxTakeoffWeight = 502000f;
			i++;

			aircraftList[i]=new AircraftDefinition();
			aircraftList[i].name = "787-9";
			aircraftList[i].fullName="BOEING 787-9";
			aircraftList[i].cabinTourName = "Boeing 787-9";
			
			aircraftList[i].id = AircraftID.B787_9;
			aircraftList[i].prefabName = "B787-9";
			aircraftList[i].price = 24360;
			aircraftList[i].seats = 290;
			aircraftList[i].maxCruiseSpeed = 587;
			aircraftList[i].serviceCeiling = 43000;
			aircraftList[i].range= 7635;
			aircraftList[i].length =206.69f;
			aircraftList[i].wingSpan=197.33f;
			aircraftList[i].tailHeight=55.83f;
			
			aircraftList[i].jetType = JetType.Wide_Body;
			aircraftList[i].maxTakeoffWeight = 560000f;
			i++;

			aircraftList[i]=new AircraftDefinition();
			aircraftList[i].name = "787-10";
			aircraftList[i].fullName="BOEING 787-10";
			aircraftList[i].cabinTourName = "Boeing 787-10";
			
			aircraftList[i].id = AircraftID.B787_10;
			aircraftList[i].prefabName = "B787-10";
			aircraftList[i].price = 27500;
			aircraftList[i].seats = 330;
			aircraftList[i].maxCruiseSpeed = 587;
			aircraftList[i].serviceCeiling = 43000;
			aircraftList[i].range= 6430;
			aircraftList[i].length =224f;
			aircraftList[i].wingSpan=197.33f;
			aircraftList[i].tailHeight=55.83f;
			
			aircraftList[i].jetType = JetType.Wide_Body;
			aircraftList[i].maxTakeoffWeight = 560000f;
			i++;

			// Regional jets start here. name and fullName use a space or hyphen, while prefabName
			// drops the separator, as in "ERJ135".
			aircraftList[i]=new AircraftDefinition();
			aircraftList[i].name = "ERJ 135";
			aircraftList[i].fullName="EMBRAER ERJ-135";
			aircraftList[i].cabinTourName = "Embraer ERJ 135";
			
			aircraftList[i].id = AircraftID.ERJ135;
			aircraftList[i].prefabName = "ERJ135";
			aircraftList[i].price = 1460;
			aircraftList[i].seats = 37;
			aircraftList[i].maxCruiseSpeed = 518;
			aircraftList[i].serviceCeiling = 37000;
			aircraftList[i].range= 1750;
			aircraftList[i].length =86.38f;
			aircraftList[i].wingSpan=65.75f;
			aircraftList[i].tailHeight=22.2f;
			
			aircraftList[i].jetType = JetType.Regional;
			aircraftList[i].maxTakeoffWeight = 44092f;
			i++;

			aircraftList[i]=new AircraftDefinition();
			aircraftList[i].name = "ERJ 140";
			aircraftList[i].fullName="EMBRAER ERJ-140";
			aircraftList[i].cabinTourName = "Embraer ERJ 140";
			
			aircraftList[i].id = AircraftID.ERJ140;
			aircraftList[i].prefabName = "ERJ140";
			aircraftList[i].price = 1800;
			aircraftList[i].seats = 44;
			aircraftList[i].maxCruiseSpeed = 518;
			aircraftList[i].serviceCeiling =37000;
			aircraftList[i].range= 1650;
			aircraftList[i].length =93.34f;
			aircraftList[i].wingSpan=65.75f;
			aircraftList[i].tailHeight=22.2f;
			
			aircraftList[i].jetType = JetType.Regional;
			aircraftList[i].maxTakeoffWeight = 46517f;
			i++;

			aircraftList[i]=new AircraftDefinition();
			aircraftList[i].name = "ERJ 145";
			aircraftList[i].fullName="EMBRAER ERJ-145";
			aircraftList[i].cabinTourName = "Embraer ERJ 145";
			
			aircraftList[i].id = AircraftID.ERJ145;
			aircraftList[i].prefabName = "ERJ145";
			aircraftList[i].price = 1960;
			aircraftList[i].seats = 50;
			aircraftList[i].maxCruiseSpeed = 521.35f;
			aircraftList[i].serviceCeiling = 37000;
			aircraftList[i].range= 1550;
			aircraftList[i].length =98f;
			aircraftList[i].wingSpan=65.75f;
			aircraftList[i].tailHeight=22.2f;
			
			aircraftList[i].jetType = JetType.Regional;
			aircraftList[i].maxTakeoffWeight = 48501f;
			i++;

			aircraftList[i]=new AircraftDefinition();
			// Labelled "E170" but keyed and loaded through ERJ170, so code that searches by name
			// must use the label, not the id text.
			aircraftList[i].name = "E170";
			aircraftList[i].fullName="EMBRAER E170";
			aircraftList[i].cabinTourName = "Embraer E170";
			
			aircraftList[i].id = AircraftID.ERJ170;
			aircraftList[i].prefabName = "ERJ170";
			aircraftList[i].price = 2650;
			aircraftList[i].seats= 78;
			aircraftList[i].maxCruiseSpeed = 553.05f;
			aircraftList[i].serviceCeiling = 41000;
			aircraftList[i].range = 2100;
			aircraftList[i].length =98.1f;
			aircraftList[i].wingSpan=85.3f;
			aircraftList[i].tailHeight=32.33f;
			
			aircraftList[i].jetType = JetType.Narrow_Body;
			aircraftList[i].maxTakeoffWeight = 82011f;
			i++;

			aircraftList[i]=new AircraftDefinition();
			aircraftList[i].name = "E175";
			aircraftList[i].fullName="EMBRAER E175";
			aircraftList[i].cabinTourName = "Embraer E175";
			
			aircraftList[i].id = AircraftID.ERJ175;
			aircraftList[i].prefabName = "ERJ175";
			aircraftList[i].price = 2800;
			aircraftList[i].seats = 88;
			aircraftList[i].maxCruiseSpeed = 553.05f;
			aircraftList[i].serviceCeiling = 41000;
			aircraftList[i].range= 2000;
			aircraftList[i].length =103.94f;
			aircraftList[i].wingSpan=85.3f;
			aircraftList[i].tailHeight=32.33f;
			
			aircraftList[i].jetType = JetType.Narrow_Body;
			aircraftList[i].maxTakeoffWeight = 85517f;
			i++;

			aircraftList[i]=new AircraftDefinition();
			aircraftList[i].name = "E190";
			aircraftList[i].fullName="EMBRAER E190";
			aircraftList[i].cabinTourName = "Embraer E190";
			
			aircraftList[i].id = AircraftID.ERJ190;
			aircraftList[i].prefabName = "ERJ190";
			aircraftList[i].price = 3200;
			aircraftList[i].seats = 114;
			aircraftList[i].maxCruiseSpeed = 553.05f;
			aircraftList[i].serviceCeiling = 41000;
			aircraftList[i].range= 2300;
			aircraftList[i].length =118.9f;
			aircraftList[i].wingSpan=94.22f;
			aircraftList[i].tailHeight=34.66f;
			
			aircraftList[i].jetType = JetType.Narrow_Body;
			aircraftList[i].maxTakeoffWeight =110892f;
			i++;
			
			aircraftList[i]=new AircraftDefinition();
			aircraftList[i].name = "E195";
			aircraftList[i].fullName="EMBRAER E195";
			aircraftList[i].cabinTourName = "Embraer E195";
			
			aircraftList[i].id = AircraftID.ERJ195;
			aircraftList[i].prefabName = "ERJ195";
			aircraftList[i].price = 4000;
			aircraftList[i].seats = 122;
			aircraftList[i].maxCruiseSpeed = 553.05f;
			aircraftList[i].serviceCeiling = 41000;
			aircraftList[i].range= 2200;
			aircraftList[i].length =126.8f;
			aircraftList[i].wingSpan=94.22f;
			aircraftList[i].tailHeight=34.58f;
			
			aircraftList[i].jetType = JetType.Narrow_Body;
			aircraftList[i].maxTakeoffWeight =111972f;
			i++;

			aircraftList[i]=new AircraftDefinition();
			// Bombardier entries. The tour name drops the space used in name: "CRJ200" against
			// "CRJ 200".
			aircraftList[i].name = "CRJ 200";
			aircraftList[i].fullName="BOMBARDIER CRJ 200";
			aircraftList[i].cabinTourName = "Bombardier CRJ200";
			
			aircraftList[i].id = AircraftID.CRJ200;
			aircraftList[i].prefabName = "CRJ200";
			aircraftList[i].price = 2100;
			aircraftList[i].seats = 50;
			aircraftList[i].maxCruiseSpeed = 534;
			aircraftList[i].serviceCeiling = 41000;
			aircraftList[i].range= 1700;
			aircraftList[i].length =87.83f;
			aircraftList[i].wingSpan=69.59f;
			aircraftList[i].tailHeight=20.5f;
			
			aircraftList[i].jetType = JetType.Regional;
			aircraftList[i].maxTakeoffWeight = 51001.22f;
			i++;

			aircraftList[i]=new AircraftDefinition();
			aircraftList[i].name = "CRJ 700";
			aircraftList[i].fullName="BOMBARDIER CRJ 700";
			aircraftList[i].cabinTourName = "Bombardier CRJ700";
			
			aircraftList[i].id = AircraftID.CRJ700;
			aircraftList[i].prefabName = "CRJ700";
			aircraftList[i].price = 2439;
			aircraftList[i].seats = 78;
			aircraftList[i].maxCruiseSpeed = 544;
			aircraftList[i].serviceCeiling = 41000;
			aircraftList[i].range= 2002;
			aircraftList[i].length =106.66f;
			aircraftList[i].wingSpan=76.25f;
			aircraftList[i].tailHeight=24.1f;
			
			aircraftList[i].jetType = JetType.Regional;
			aircraftList[i].maxTakeoffWeight =76997.86f;
			i++;

			aircraftList[i]=new AircraftDefinition();
			aircraftList[i].name = "CRJ 900";
			aircraftList[i].fullName="BOMBARDIER CRJ 900";
			aircraftList[i].cabinTourName = "Bombardier CRJ900";
			
			aircraftList[i].id = AircraftID.CRJ900;
			aircraftList[i].prefabName = "CRJ900";
			aircraftList[i].price = 3400;
			aircraftList[i].seats = 90;
			aircraftList[i].maxCruiseSpeed = 547;
			aircraftList[i].serviceCeiling = 41000;
			aircraftList[i].range= 1828;
			aircraftList[i].length =119.42f;
			aircraftList[i].wingSpan=81.53f;
			aircraftList[i].tailHeight=24.7f;
			
			aircraftList[i].jetType = JetType.Regional;
			aircraftList[i].maxTakeoffWeight =84500.11f;
			// After this, i is 28, the number of filled slots.
			i++;

			float totalPrice = 0;
			// Indexes every non-null slot by id. Dictionary.Add throws ArgumentException on a
			// repeated id, which would stop Awake before the remaining entries are added, so each
			// AircraftID may appear in only one block.
			for(int c=0;c<aircraftList.Length;c++)
			{
				if(aircraftList[c]!=null)
				{
					aircraftTable.Add(aircraftList[c].id,aircraftList[c]);
					totalPrice+=aircraftList[c].price;
				}

			}
			
		}
		/// <summary>
		/// Returns the prefab component for an id, loading it from Resources on first request
		/// through GetAircraftModel. Returns null for None, for ids without an entry, or before
		/// Awake has filled the table.
		/// </summary>
		public Aircraft GetAircraftById(AircraftID id)
		{
			// Checking ContainsKey first avoids the KeyNotFoundException that the indexer throws
			// for a missing id.
			if(aircraftTable.ContainsKey(id))
			{
				return aircraftTable[id].GetAircraftModel();
				
			}
			return null;
		}
		/// <summary>
		/// Returns the shared definition object itself, so edits to its fields affect every later
		/// lookup and AircraftList. Returns null when the id has no entry.
		/// </summary>
		public AircraftDefinition GetAircraftDefinitionById(AircraftID id)
		{
			// Same guarded lookup as above, but it loads no asset, so it never touches Resources.
			if(aircraftTable.ContainsKey(id))
			{
				return aircraftTable[id];
				
			}
			return null;
		}
	}
}
