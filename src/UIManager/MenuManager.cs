/*
 * Tracks one main menu and at most one overlay menu, closing the previous one whenever another is
 * shown, and sends the Escape key to the open menu's back button. A static instance set in Awake
 * lets other code reach it, and Start then opens startMenu immediately. Scene loads go through
 * FadeLoading when an instance of it exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace UIManager
{
    public class MenuManager : MonoBehaviour
    {
        public static MenuManager instance;

        protected Menu currentMenu;
        private Menu additionalMenu;

        public Menu startMenu;

        void Awake()
        {
            instance = this;
        }

        public void Update()
        {
            // If an overlay is shown, Escape presses its back button, and does nothing when it has
            // none; the main menu's back button is used only when no overlay is open.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (additionalMenu != null)
                {
                    if (additionalMenu.backButton != null)
                    {
                        additionalMenu.backButton.onClick.Invoke();
                    }
                }
                else
                {
                    if ((currentMenu != null) && (currentMenu.backButton != null))
                    {
                        currentMenu.backButton.onClick.Invoke();
                    }
                }
            }
        }

        protected void Start()
        {
            ShowMenu(startMenu, true);
        }

        public void ShowMenu(Menu menu = null)
        {
            if (currentMenu != null)
            {
                currentMenu.IsOpen = false;
            }

            currentMenu = menu;

            if (menu != null)
            {
                currentMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// With immediate true, the old menu's GameObject is also deactivated at once and the new
        /// one is opened with OpenImmediate; otherwise only IsOpen is set, as in the one-argument
        /// overload.
        /// </summary>
        public void ShowMenu(Menu menu, bool immediate)
        {
            if (currentMenu != null)
            {
                if (immediate)
                {
                    currentMenu.IsOpen = false;
                    currentMenu.gameObject.SetActive(false);
                }
                else
                {
                    currentMenu.IsOpen = false;
                }
            }

            currentMenu = menu;

            if (menu != null)
            {
                if (immediate)
                {
                    currentMenu.OpenImmediate();
                }
                else
                {
                    currentMenu.IsOpen = true;
                }
            }

        }

        /// <summary>
        /// Passing null closes the overlay without opening another, which is how HideAdditionalMenu
        /// works; the main menu is left as it is.
        /// </summary>
        public void ShowAdditionalMenu(Menu menu = null)
        {
            if (additionalMenu != null)
            {
                additionalMenu.IsOpen = false;
            }

            additionalMenu = menu;

            if (menu != null)
            {
                additionalMenu.IsOpen = true;
            }
        }

        public void HideAdditionalMenu()
        {
            ShowAdditionalMenu(null);
        }

        public void LoadScene(string sceneName, float timeScale = 1f)
        {
            // The timeScale value reaches only FadeLoading; the direct SceneManager load does not
            // use it.
            if (FadeLoading.Instance)
            {
                FadeLoading.Instance.LoadScene(sceneName, timeScale);
                return;
            }
            SceneManager.LoadScene(sceneName);
        }

        public void LoadScene(string sceneName)
        {
            LoadScene(sceneName, 1f);
        }
    }
}
