/*
 * Drives the in-game HUD on top of the shared menu manager: the stock counter and its increment
 * label, the life-vest meter, error crosses, the launcher panel, the pause button and the
 * game-over text. GameManager passes it values, and it keeps only the meter's target, which Update
 * eases toward.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LaunchVest
{
    public class LaunchVestUIManager : UIManager.MenuManager
    {
        public static LaunchVestUIManager instance;
        public CanvasGroup launcherUI;
        public Text objectCount;
        public Text objectCountIncr;
        public Slider lifeVestOMeter;
        public Image lvomImage;
		public GameObject pauseButton;

        /// <summary>
        /// Target for the life-vest meter; the slider animates toward it instead of jumping.
        /// </summary>
        private float newValue;

		
		public GameObject errorCrossPrefab;
        public Transform[] errorCrossPos;

        public Text gameOverMessage;

		void Awake()
        {
            instance = this;
        }
        void Start()
        {
			// At scene start the start menu is shown, the launcher is hidden and the state returns
			// to Title.
			ShowMenu(startMenu, true);
            launcherUI.alpha = 0f;
            GameManager.instance.currentState = GameManager.State.Title;
        }

        public void Initialize()
        {
            // The meter's top is the game-over limit, so a full meter means the round is lost.
            lifeVestOMeter.maxValue = GameManager.instance.maxPassengersWithNoLV;
            newValue = lifeVestOMeter.minValue;
            lifeVestOMeter.value = lifeVestOMeter.minValue;
            lvomImage.fillAmount = 0f;
			pauseButton.SetActive(true);
		}
		
        void Update()
        {
            // Each frame closes deltaTime × 8 of the remaining gap, about 13% at 60 frames per
            // second.
            lifeVestOMeter.value = Mathf.Lerp(lifeVestOMeter.value, newValue, Time.deltaTime * 8);
        }

        public void SetGameOverMessage(string msg)
        {
            gameOverMessage.text = msg;
        }

        public void UpdateWakeUpObjectCount(int c)
        {
            objectCount.text = string.Empty + c;
        }

        public void ShowObjCountIncrement(string increment)
        {
            objectCountIncr.text = increment;
            objectCountIncr.GetComponent<Animator>().SetTrigger("Increment");
        }

        public void UpdateLifeVestOMeter(int n)
        {
            newValue = n;
        }

        public void ShowLauncherUI(bool doShow)
        {
            if (doShow)
                launcherUI.alpha = 1;
            else
                launcherUI.alpha = 0;
        }
		
        public void ShowErrorCross(int i)
        {
            GameObject crossObj = (GameObject)Instantiate(errorCrossPrefab);
			// Parented to the in-game screen without keeping its world position, so the cross is
			// laid out within that canvas.
			crossObj.transform.SetParent(GameManager.instance.inGame.transform, false);
            ShowErrorCross errorCross = crossObj.GetComponent<ShowErrorCross>();
            errorCross.target = lifeVestOMeter.transform as RectTransform;
            // errorCrossPos is indexed by seat, so it needs an entry for every seat.
            errorCross.ShowError(errorCrossPos[i].position);
        }
		
		public void DisablePauseButton()
        {
            pauseButton.SetActive(false);
        }
    }
}
