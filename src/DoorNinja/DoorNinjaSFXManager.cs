using UnityEngine;

namespace DoorNinja
{
    /// <summary>
    /// Sound effects of the door game; each plays only while sound effects are on.
    /// </summary>
    public class DoorNinjaSFXManager : UIManager.SFXManager
    {
        public static DoorNinjaSFXManager instance;

        public AudioSource success;
        public AudioSource crash;

        void Awake()
        {
            instance = this;
        }

        public void PlaySuccess()
        {
            if (IsActive)
                success.Play();
        }

        public void PlayCrash()
        {
            if (IsActive)
                crash.Play();
        }
    }
}
