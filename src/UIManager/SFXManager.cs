/*
 * Stores whether sound effects are on in PlayerPrefs and applies that setting to the button click
 * sound and to every listed icon and label. Awake sets the static instance, and Start reads the
 * saved setting and applies it. SwitchSFXActivation flips the state through the same path.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIManager
{
    public class SFXManager : MonoBehaviour
    {
        public static SFXManager instance;

        bool sfxActive;

        public bool IsActive
        {
            get
            {
                return sfxActive;
            }
            private set
            {
                sfxActive = value;
            }
        }

        public AudioSource buttonClick;

        public Sprite sfxOnSprite;
        public Sprite sfxOffSprite;
        public Image[] sfxIcons;
        public Text[] sfxLabels;


        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            // With no saved key the default is 1, so effects start on; any stored value of 1 or
            // more counts as on.
            int preference = PlayerPrefs.GetInt("sfxActive", 1);
            if (preference >= 1)
            {
                ActivateSFX(true);
            }
            else
            {
                ActivateSFX(false);
            }
        }

        public void PlayButtonClick()
        {
            if (IsActive && buttonClick != null)
            {
                buttonClick.Play();
            }
        }

        public void SwitchSFXActivation()
        {
            ActivateSFX(!IsActive);
        }

        /// <summary>
        /// Each change is written to PlayerPrefs and saved at once, then every icon gets the
        /// matching sprite and every label gets the matching text.
        /// </summary>
        void ActivateSFX(bool doIt)
        {
            if (doIt)
            {
                IsActive = true;
                PlayerPrefs.SetInt("sfxActive", 1);
                PlayerPrefs.Save();

                foreach (Image im in sfxIcons)
                {
                    im.sprite = sfxOnSprite;
                }

                foreach (Text t in sfxLabels)
                {
                    t.text = "Sound effects on";
                }
            }
            else
            {
                IsActive = false;
                PlayerPrefs.SetInt("sfxActive", 0);
                PlayerPrefs.Save();

                foreach (Image im in sfxIcons)
                {
                    im.sprite = sfxOffSprite;
                }

                foreach (Text t in sfxLabels)
                {
                    t.text = "Sound effects off";
                }
            }
        }
    }
}
