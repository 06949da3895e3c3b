/*
 * Plays the game's sound effects on request through a static instance that is set in Awake. Each
 * method first checks the inherited IsActive flag and that its AudioSource is assigned, so when
 * sound is off or the source is missing the call does nothing.
 */
using UnityEngine;

namespace LuggageEscape
{
    public class LE_ManageAudio : UIManager.SFXManager
    {
        public static LE_ManageAudio instance;

        public AudioSource errorFall;
        public AudioSource errorExit;
        public AudioSource success;
        public AudioSource bonus;
        public AudioSource waveApproaching;
        public AudioSource gameOver;

        public void Awake()
        {
            instance = this;
        }
        /// <summary>
        /// PlayOneShot lets repeated errors overlap instead of cutting each other off.
        /// </summary>
        public void PlayAudioErrorFall()
        {
            if(IsActive && errorFall != null)
            {
                errorFall.PlayOneShot(errorFall.clip);
            }
        }

        public void PlayAudioErrorExit()
        {
            if(IsActive && errorExit != null)
            {
                errorExit.PlayOneShot(errorExit.clip);
            }
        }
        public void PlayAudioSuccess()
        {
            if(IsActive && success != null)
            {
                success.PlayOneShot(success.clip);
            }
        }
        public void PlayAudioBonus()
        {
            if(IsActive && bonus != null)
            {
                bonus.PlayOneShot(bonus.clip);
            }
        }

        /// <summary>
        /// Play restarts the source's own clip instead of layering it, so the wave and game-over
        /// cues never stack.
        /// </summary>
        public void WaveApproaching()
        {
            if(IsActive && waveApproaching != null)
            {
                waveApproaching.Play();
            }
        }

        public void PlayGameOver()
        {
            if(IsActive && gameOver != null)
            {
                gameOver.Play();
            }
        }
    }
}
