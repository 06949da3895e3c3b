/*
 * Holds this game's sound effects as a singleton. Each Play method uses a fixed AudioSource, and
 * plays only when the inherited IsActive is true and the source is assigned.
 */
using UnityEngine;

namespace LaunchVest {
    public class AudioManager : UIManager.SFXManager {
        public static AudioManager instance;

        public AudioSource objectLaunched;
        public AudioSource bonus;
        public AudioSource fullRow;
        public AudioSource malus;
        public AudioSource gameOver;
        

        void Awake() {
            instance = this;
        }

        public void PlaySuccess() {
            if (IsActive && bonus != null) {
                bonus.Play();
            }
        }

        public void PlayFullRow() {
            if (IsActive && fullRow != null) {
                fullRow.Play();
            }
        }

        public void PlayError() {
            if (IsActive && malus != null) {
                malus.Play();
            }
        }

        public void PlayGameOver() {
            if (IsActive && gameOver != null) {
                gameOver.Play();
            }
        }

        /// <summary>
        /// PlayOneShot layers the clip on objectLaunched, so overlapping launches do not cut each
        /// other off.
        /// </summary>
        public void Play(AudioClip clip) {
            if (IsActive && objectLaunched != null) {
                objectLaunched.PlayOneShot(clip);
            }
        }
    }
}
