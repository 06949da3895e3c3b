/*
 * One shop button for one aircraft. Start fills in the price, name and image from
 * AircraftDefinitions and sets the owned icon from FleetManager. A click checks the coins first,
 * then a free gate, before PurchaseDialog asks for confirmation. On confirmation the aircraft goes
 * to a random gate and the price is taken off without sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace MyFleet
{
	[ExecuteInEditMode()]
	public class BuyAircraftButton : MonoBehaviour, IPointerClickHandler {
		private Button button;
		public AircraftDefinitions.AircraftID aircraftId;
		Transform priceText;
		Transform priceCoin;
		Transform ownedIcon;
		Image frame;
		AircraftDefinitions.AircraftDefinition aircraftDefinition;

		int price;
		string aircraftToBuy=string.Empty;


		void Awake(){
			frame=transform.Find("Frame").GetComponent<Image>();
			button=GetComponent<Button>();
			priceText=transform.Find("Mask/PriceText");
			priceCoin=transform.Find("Mask/PriceCoin");
			ownedIcon=transform.Find("Mask/OwnedIcon");
			// The object is renamed to the enum name of its aircraft.
			name = aircraftId.ToString();
			
		}

		public void Start () {
			SetStatus(Application.isPlaying && FleetManager.instance.AircraftOwned(aircraftId));
			if(AircraftDefinitions.instance){
				aircraftDefinition=AircraftDefinitions.instance.GetAircraftDefinitionById(aircraftId);
				priceText.GetComponent<Text>().text=aircraftDefinition.price.ToString();
				transform.Find("Mask/Name").GetComponent<Text>().text=aircraftDefinition.name;
				// Sprites are indexed by id minus one, so id 1 uses element 0. An empty slot falls
				// back to element 0.
				var aircraftSprite=AircraftDefinitions.instance.aircraftSprites[(int)aircraftId-1];
				if(aircraftSprite==null)
					aircraftSprite=AircraftDefinitions.instance.aircraftSprites[0];//default
				transform.Find("Mask/AircraftImage").GetComponent<Image>().sprite=aircraftSprite;

			}
		}

		public void OnPointerClick(PointerEventData data){
			if(button.interactable){
				// Price and name are kept at click time, so ConfirmBuy charges the amount shown in
				// the dialog.
				price=aircraftDefinition.price;
				aircraftToBuy=aircraftDefinition.fullName;
				Gate randomPlace=FleetManager.instance.GetRandomFreePlace();
				if(price>CoinsManager.Coins)
					DeniedDialog.instance.Show(DeniedDialog.DeniedType.Coins);
				else{
					if(! randomPlace)
						DeniedDialog.instance.Show(DeniedDialog.DeniedType.Space);
					else
						PurchaseDialog.instance.AskConfirm(aircraftDefinition.name,price,ConfirmBuy);
				}
			}
			
		}

		void ConfirmBuy(bool confirm){
			if(confirm){
				FleetManager.instance.AddAircraftAtRandomGate(aircraftId,false);
				if(CoinsManager.instance)
					CoinsManager.Sub(price,AirSafetyWorldLogger.AcquirableItemType.Aircraft,aircraftToBuy,false);
			}
		}

		/// <summary>
		/// In play mode this can only show the icon; it is hidden only in the editor.
		/// </summary>
		private void SetStatus(bool owned){
			if(owned)
				ownedIcon.gameObject.SetActive(true);
			else if(!Application.isPlaying)
				ownedIcon.gameObject.SetActive(false);

		}
		void OnEnable(){
			if(FleetManager.instance)
				SetStatus(FleetManager.instance.AircraftOwned(aircraftId));
		}
		
	}
}
