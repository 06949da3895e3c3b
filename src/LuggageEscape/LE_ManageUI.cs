/*
 * Tracks lost lives on the HUD and controls the pause button. Each error goes through
 * ShowErrorCross, which counts the life, asks for game over when the last life is lost, sends a
 * cross toward that life's icon and then triggers the icon's Show animation. Initialize must run
 * at the start of each game to clear the count and stop any crosses still moving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LuggageEscape
{
    public class LE_ManageUI : UIManager.MenuManager
    {
        public static LE_ManageUI instance;

        public Screen startScreen;
        Screen currentScreen;

        // Title
        public Text title;
        AnimateText titleAnim;

        // Lives
        public LE_CanvasFader[] lives;

        // PauseButton
        public GameObject pauseButton;

        public GameObject errorCrossPrefab;

        public Text gameOverMessage;

        float t;

        /// <summary>
        /// Number of lives lost so far; lives[lifeCount - 1] is the icon of the most recent one.
        /// </summary>
        int lifeCount;

        void Awake()
        {
            instance = this;
        }

        public void Initialize()
        {
            StopAllCoroutines();
            lifeCount = 0;
            pauseButton.SetActive(true);
        }

        /// <summary>
        /// Returns true only for the error that uses the last life. With 3 lives the third call
        /// returns true, and any later call returns false without counting.
        /// </summary>
        public bool IncreaseErrorCount()
        {
            if (GameManager.instance.currentState != GameManager.State.Game) return false;
            if (lifeCount >= lives.Length) return false;
            lifeCount++;
            if (lifeCount >= lives.Length)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stopping the coroutines drops crosses that are still moving, so the icons are shown
        /// directly from lifeCount instead.
        /// </summary>
        public void UpdateUIOnResume()
        {
            StopAllCoroutines();
            // Every lost life shows its cross again.
            for (int i = 0; i < lifeCount; i++) lives[i].GetComponent<Animator>().SetTrigger("Show");
        }

        public void ShowErrorCross(Vector3 startPosition, RectTransform crossParent)
        {
            IEnumerator coroutine = ShowErrorCrossCoroutine(startPosition, crossParent);
            StartCoroutine(coroutine);
        }

        IEnumerator ShowErrorCrossCoroutine(Vector3 startPosition, RectTransform crossParent)
        {
            bool isLast = IncreaseErrorCount();
            // The life number is copied now because lifeCount can grow during the wait below.
            int life = lifeCount;
            
            // Game over is requested with a 2-second argument while the last cross is still
            // moving.
            if(isLast) GameManager.instance.GameOver(2f);

            GameObject cross = Instantiate(errorCrossPrefab);
            cross.transform.SetParent(crossParent, false);
            ShowErrorCross sec = cross.GetComponent<ShowErrorCross>();
            sec.target = lives[life - 1].transform as RectTransform;
            sec.ShowError(startPosition);
            // The icon changes only after the cross has had its full travel time.
            yield return new WaitForSeconds(sec.duration);
            lives[life - 1].GetComponent<Animator>().SetTrigger("Show");
        }

        public void DisablePauseButton()
        {
            pauseButton.SetActive(false);
        }
    }
}
