/*
 * Button that buys or selects one ConditionSwitcher condition. Its labels come from the enum name
 * and from PricesDefinitions, where lowPrice picks the price. Clicking the current condition does
 * nothing, and an unlocked one is switched to at once. A locked one asks for confirmation if the
 * player can afford it. Confirming unlocks the condition, switches to it and charges the price
 * with sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace MyFleet
{
	[ExecuteInEditMode()]
	public class BuyConditionButton : MonoBehaviour, IPointerClickHandler {
		
		public Text priceLabel;
		public Text conditionLabel;
		public ConditionSwitcher.Condition condition;
		
		public GameObject owned;
		public GameObject price;
		public Image frame;
		
		public bool lowPrice;

		void Awake() {
			conditionLabel.text=condition.ToString();
			priceLabel.text=PricesDefinitions.ConditionPrice(lowPrice).ToString();
		}
		
		void OnEnable() {
			if(Application.isPlaying && ConditionSwitcher.instance)
				SetStatus(ConditionSwitcher.instance.conditionUnlocked[(int)condition]);
		}
		
		public void OnPointerClick(PointerEventData data){
			if(ConditionSwitcher.instance.actualCondition==condition)
				return;
			if(ConditionSwitcher.instance.IsConditionUnlocked(condition))
				ConditionSwitcher.instance.SetCondition(condition,false);
			else
			{
				if(PricesDefinitions.ConditionPrice(lowPrice)<=CoinsManager.Coins)
					PurchaseDialog.instance.AskConfirm(condition.ToString(),PricesDefinitions.ConditionPrice(lowPrice),ConfirmBuy);
				else
					DeniedDialog.instance.Show(DeniedDialog.DeniedType.Coins);
			}
			
		}
		
		void ConfirmBuy(bool confirm){
			if(confirm){
				ConditionSwitcher.instance.UnlockCondition(condition);
				ConditionSwitcher.instance.SetCondition(condition,false);
				if(CoinsManager.instance)
					CoinsManager.Sub(PricesDefinitions.ConditionPrice(lowPrice),AirSafetyWorldLogger.AcquirableItemType.Condition,condition.ToString());
			}
		}

		/// <summary>
		/// Shows either the owned mark or the price. The frame uses ConditionsMenu's selected
		/// sprite only for the condition now in use.
		/// </summary>
		private void SetStatus(bool value){
			owned.SetActive(value);
			price.SetActive(!value);
			if(ConditionSwitcher.instance.actualCondition==condition)
				frame.sprite=ConditionsMenu.instance.selectedFrame;
			else
				frame.sprite=ConditionsMenu.instance.normalFrame;
		}
		
	}

}
