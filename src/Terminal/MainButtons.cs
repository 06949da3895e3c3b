/*
 * Locks or unlocks a main-menu button depending on whether the stored count of completed lessons
 * has reached minValues. An unlocked click opens menuToLoad if set, or else loads sceneToLoad; a
 * locked click shows the access-denied message with the number required.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace Terminal
{
    public class MainButtons : MonoBehaviour, IPointerClickHandler
    {
        public int minValues;
        public GameObject lockImage;
        public Sprite activatedImage, deactivatedImage;

        public Image image;
        bool status = false;

        public UIManager.Menu menuToLoad;

        public string sceneToLoad;


        private void OnEnable()
        {
            // A minValues of 0 or less always unlocks the button.
            bool lessonsCompleted = PlayerPrefs.GetInt("SafetyCoachCompletedLessons", 0) >= minValues;
            status = lessonsCompleted;
            image.sprite = !status ? deactivatedImage : activatedImage;
            lockImage.SetActive(!status);
        }

        public void OnPointerClick(PointerEventData data)
        {
            if (status)
            {
                if (menuToLoad)
                    MainMenuManager.instance.ShowMenu(menuToLoad);
                else
                {
                    MainMenuManager.instance.LoadScene(sceneToLoad);
                }
            }
            else
                DeniedAccessMenu.instance.ShowDenied(minValues);
        }
    }
}
