/*
 * Shows a message stating how many Safety Coach briefings the player must complete, then asks the
 * main menu manager to display this menu.
 */
using UnityEngine.UI;
using UnityEngine;

namespace Terminal
{
    public class DeniedAccessMenu : UIManager.Menu
    {
        public static DeniedAccessMenu instance;
        public Text label;
        public DeniedAccessMenu()
        {
        }
        void Awake()
        {
            base.Awake();
            // The static instance is only set once Awake runs, and a later instance replaces it.
            instance = this;
        }
        public void ShowDenied(int i)
        {
            label.text = "You must complete " + i.ToString() + " different Safety Coach briefings to access this area";
            MainMenuManager.instance.ShowAdditionalMenu(this);
        }
    }
}
