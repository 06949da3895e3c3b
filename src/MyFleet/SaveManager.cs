using UnityEngine;

namespace MyFleet
{
    /// <summary>
    /// Writes the saved game to disk at once.
    /// </summary>
    public class SaveManager : MonoBehaviour
    {
        public static SaveManager instance;

        void Awake()
        {
            instance = this;
        }

        public void ForceSave()
        {
            PlayerPrefs.Save();
        }
    }
}
