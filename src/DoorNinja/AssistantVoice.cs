/*
 * Plays a random exclamation clip after a delay, waiting in a coroutine so the caller returns at
 * once.
 */
using UnityEngine;
using System.Collections;

namespace DoorNinja
{
    public class AssistantVoice : MonoBehaviour
    {
        public AudioClip[] exclamations;
        private AudioSource audio;

        void Start()
        {
            audio = GetComponent<AudioSource>();
        }

        public void ShoutExclamation(float delay = 0.2f)
        {
            StartCoroutine(ShoutExclamationCoroutine(delay));
        }
        IEnumerator ShoutExclamationCoroutine(float delay)
        {
            yield return new WaitForSeconds(delay);
            // The manager's state is checked after the wait, so muting during the delay still
            // suppresses the shout.
            if (DoorNinjaSFXManager.instance.IsActive && exclamations.Length > 0)
            {
                // Integer Random.Range excludes its upper bound, so any index from 0 to Length-1
                // can be picked.
                audio.PlayOneShot(exclamations[Random.Range(0, exclamations.Length)]);
            }
        }
    }
}
