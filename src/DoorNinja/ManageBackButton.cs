/*
 * Maps the Escape key to one GameManager action chosen by the current game state, playing a button
 * click first. Each frame, Update checks the flag, reads GameManager.instance.currentState and
 * calls at most one transition; states not listed do nothing. Other code reaches the component
 * through the static instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DoorNinja
{
    public class ManageBackButton : MonoBehaviour
    {
        //singleton
        public static ManageBackButton instance;

        /// <summary>
        /// When false, Update returns before reading input, so Escape is ignored.
        /// </summary>
        public bool enabled = true;

        private void Awake()
        {
            // Each Awake overwrites the reference, so with several copies the last one awakened is
            // the one reached.
            instance = this;
        }

        void Update()
        {
            if (!enabled)
                return;

            // GetKeyDown is true only on the frame the key goes down, so holding Escape triggers
            // once.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                switch (GameManager.instance.currentState)
                {
                    case GameManager.State.Title:
                        DoorNinjaSFXManager.instance.PlayButtonClick();
                        GameManager.instance.QuitGame(0.5f);
                        break;
                    case GameManager.State.Info:
                    case GameManager.State.Settings:
                        DoorNinjaSFXManager.instance.PlayButtonClick();
                        GameManager.instance.ReturnToMainMenu();
                        break;
                    // Tutorial logs the quit before showing the menu, unlike Info and Settings,
                    // which call ReturnToMainMenu.
                    case GameManager.State.Tutorial:
                        DoorNinjaSFXManager.instance.PlayButtonClick();
                        GameManager.instance.LogTutorialQuit();
                        GameManager.instance.ShowMainMenu();
                        break;
                    case GameManager.State.Game:
                        DoorNinjaSFXManager.instance.PlayButtonClick();
                        GameManager.instance.PauseGame();
                        break;
                    // Game and Pause lead to each other, so repeated presses alternate between
                    // pausing and resuming.
                    case GameManager.State.Pause:
                        DoorNinjaSFXManager.instance.PlayButtonClick();
                        GameManager.instance.ResumeGame();
                        break;
                    case GameManager.State.GameOver:
                        DoorNinjaSFXManager.instance.PlayButtonClick();
                        GameManager.instance.RestartGame(0.5f);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
