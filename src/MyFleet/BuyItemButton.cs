/*
 * Purchase button for the item chosen in ItemMenu. A click compares the price with the coins and
 * asks PurchaseDialog to confirm. On confirmation the item is acquired, the active aircraft's
 * previewed livery is saved, and the price is charged under Livery, or under Sticker for any other
 * item type.
 */
using MyFleet;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace MyFleet
{
	public class BuyItemButton : MonoBehaviour, IPointerClickHandler {
		[HideInInspector]
		public ItemMenu itemMenu;
		
		public Text priceLabel;
		
		/// <summary>
		/// Hides Component.transform with a field filled once in Awake.
		/// </summary>
		new public Transform transform;
		
		void Awake(){
			transform=GetComponent<Transform>();
		}
		
		public void OnPointerClick(PointerEventData data){
			if(itemMenu.GetPrice()<=CoinsManager.Coins)
				PurchaseDialog.instance.AskConfirm(itemMenu.itemType.ToString(),itemMenu.GetPrice(),ConfirmBuy);
			else
				DeniedDialog.instance.Show(DeniedDialog.DeniedType.Coins);
		}
		
		void ConfirmBuy(bool confirm){
			if(confirm){
				
				itemMenu.AcquireItem();
				
				// This saves the preview made earlier by SetLivery with save false.
				InteractionManager.instance.activeAircraft.GetComponent<AircraftPersonalization>().SaveTempLivery();
				if(CoinsManager.instance)
					CoinsManager.Sub(itemMenu.GetPrice(),itemMenu.itemType==ItemMenu.ItemType.Livery ? AirSafetyWorldLogger.AcquirableItemType.Livery : AirSafetyWorldLogger.AcquirableItemType.Sticker,itemMenu.selectedButton.itemName);
			}
		}
		
	}
	
}
