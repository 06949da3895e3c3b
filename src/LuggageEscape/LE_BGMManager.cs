/*
 * Makes the scene's background-music manager reachable through a static instance that is set when
 * the object wakes.
 */
using UnityEngine;

namespace LuggageEscape
{
    public class LE_BGMManager : UIManager.BGMManager
    {
        public static LE_BGMManager instance;

        void Awake()
        {
            instance = this;
        }
    }
}
