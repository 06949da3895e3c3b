using UnityEngine;

namespace LaunchVest
{
    /// <summary>
    /// Maps the back key (Escape) to the action of the current state's back button.
    /// </summary>
    public class ManageBackButton : MonoBehaviour
    {
        public static ManageBackButton instance;

        /// <summary>
        /// Hides the inherited Behaviour.enabled; false only skips the key, as during the game-over
        /// sequence.
        /// </summary>
        public bool enabled = true;

        void Awake()
        {
            instance = this;
        }

        void Update()
        {
            if (!enabled || !Input.GetKeyDown(KeyCode.Escape))
                return;

            AudioManager.instance.PlayButtonClick();
            switch (GameManager.instance.currentState)
            {
                case GameManager.State.Title:
                    GameManager.instance.QuitGame(0.5f);
                    break;
                case GameManager.State.Settings:
                case GameManager.State.Info:
                    GameManager.instance.ReturnToMainMenu();
                    break;
                case GameManager.State.Game:
                    GameManager.instance.PauseGame();
                    break;
                case GameManager.State.Pause:
                    GameManager.instance.ResumeGame();
                    break;
                case GameManager.State.GameOver:
                    GameManager.instance.ShowMainMenu(0.5f);
                    break;
            }
        }
    }
}
