using System;
using UnityEngine.UI;

namespace MyFleet
{
    /// <summary>
    /// Asks to confirm a purchase with coins; the answer (its yes and no buttons call UserResponse) goes to the
    /// asker once.
    /// </summary>
    public class PurchaseDialog : UIManager.Menu
    {
        public static PurchaseDialog instance;

        public Text label;
        public Text priceLabel;

        private Action<bool> toCall;

        private void Awake()
        {
            base.Awake();
            instance = this;
        }

        public void AskConfirm(string item, int price, Action<bool> userResponse)
        {
            MyFleetMenuManager.instance.ShowAdditionalMenu(this);
            label.text = "Buy " + item + "?";
            priceLabel.text = price.ToString();
            toCall = userResponse;
        }

        public void UserResponse(bool confirm)
        {
            if (toCall != null)
            {
                Action<bool> call = toCall;
                toCall = null;
                MyFleetMenuManager.instance.ShowAdditionalMenu(null);
                call(confirm);
            }
        }
    }
}
