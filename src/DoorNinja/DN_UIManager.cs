using UnityEngine;

namespace DoorNinja
{
    /// <summary>
    /// Menu manager for the door game, with its pause button. The back key is ManageBackButton's
    /// in this scene, so the menus' back buttons are not pressed by it.
    /// </summary>
    public class DN_UIManager : UIManager.MenuManager
    {
        public static DN_UIManager instance;
        public GameObject pauseButton;

        void Awake()
        {
            instance = this;
        }

        new void Update()
        {
        }

        public void Initialize()
        {
            pauseButton.SetActive(true);
        }

        public void DisablePauseButton()
        {
            pauseButton.SetActive(false);
        }
    }
}
