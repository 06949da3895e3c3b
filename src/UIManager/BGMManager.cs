using UnityEngine;
using UnityEngine.UI;

namespace UIManager
{
    /// <summary>
    /// The music counterpart of SFXManager: the "bgmActive" preference, the music source, and the
    /// icons and labels that show the state. Subclasses hide Awake, so it starts in Start.
    /// </summary>
    public class BGMManager : MonoBehaviour
    {
        bool bgmActive;

        public bool IsActive
        {
            get
            {
                return bgmActive;
            }
            private set
            {
                bgmActive = value;
            }
        }

        public AudioSource music;

        public Sprite bgmOnSprite;
        public Sprite bgmOffSprite;
        public Image[] bgmIcons;
        public Text[] bgmLabels;

        void Start()
        {
            // A missing key reads as 1, so music starts switched on.
            ActivateBGM(PlayerPrefs.GetInt("bgmActive", 1) >= 1);
        }

        public void SwitchBGMActivation()
        {
            ActivateBGM(!IsActive);
        }

        /// <summary>
        /// Pausing stops the music; resuming plays it again only while music is switched on.
        /// </summary>
        public void PauseBGM(bool pause)
        {
            if (pause)
            {
                music.Pause();
            }
            else if (IsActive)
            {
                music.Play();
            }
        }

        void ActivateBGM(bool doIt)
        {
            IsActive = doIt;
            PlayerPrefs.SetInt("bgmActive", doIt ? 1 : 0);
            PlayerPrefs.Save();

            foreach (Image im in bgmIcons)
            {
                im.sprite = doIt ? bgmOnSprite : bgmOffSprite;
            }

            foreach (Text t in bgmLabels)
            {
                t.text = doIt ? "Music on" : "Music off";
            }

            if (doIt)
            {
                music.Play();
            }
            else
            {
                music.Stop();
            }
        }
    }
}
