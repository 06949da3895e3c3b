/*
 * Dialog telling the user an action was refused for lack of coins or space, by showing the
 * matching label and hiding the other.
 */
using UIManager;

using UnityEngine;
using UnityEngine.UI;

namespace MyFleet {
	
	public class DeniedDialog : UIManager.Menu {

		public static DeniedDialog instance;

		public Text label;
		public GameObject coinsLabel;
		public GameObject spaceLabel;

		public enum DeniedType {
			Coins,
			Space
		}

		private void Awake() {
			base.Awake();
			instance = this;
		}

		public void Show(DeniedType deniedType) {

			switch(deniedType) {
			case DeniedType.Coins:
				coinsLabel.SetActive(true);
				spaceLabel.SetActive(false);
				break;

			case DeniedType.Space:
				coinsLabel.SetActive(false);
				spaceLabel.SetActive(true);
				break;
			}
			// Opened through the same additional-menu call that GenericDialog uses.
			MyFleetMenuManager.instance.ShowAdditionalMenu(this);
		}
	}
}
