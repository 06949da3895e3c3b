/*
 * Yes/no dialog. Ask shows a question and an optional refund line and stores one callback;
 * UserResponse hides the dialog and passes the answer to that callback.
 */
using UIManager;

using System;

using UnityEngine;
using UnityEngine.UI;

namespace MyFleet {
	public class GenericDialog : UIManager.Menu {

		public static GenericDialog instance;

		public Text label;
		public Text coinLabel;

		private event Action<bool> toCall;
		
		private bool responseGiven;
		
		private void Awake() {
			base.Awake();
			instance = this;
		}

		public void Ask(string text, Action<bool> userResponse, int moneyBack=0) {
			MyFleetMenuManager.instance.ShowAdditionalMenu(this);
			SetLabel(text);
			// A new question replaces any unanswered one, so each answer reaches one handler.
			toCall = userResponse;
			responseGiven = false;
			// A refund of zero hides the coin line.
			if(moneyBack!=0) {
				coinLabel.gameObject.SetActive(true);
				coinLabel.text = "You will get "+moneyBack;
			} else {
				coinLabel.gameObject.SetActive(false);
			}
		}

		void SetLabel(string text) {
			label.text = text;
		}
		public void UserResponse(bool confirm) {
			// Repeated clicks are ignored; only the first answer after Ask hides the dialog and
			// calls back.
			if(!responseGiven) {
				responseGiven = true;
				MyFleetMenuManager.instance.ShowAdditionalMenu(null);
				toCall(confirm);
				toCall = null;
			}
		}
	}
}
