/*
 * Makes the shared background-music manager reachable through a static instance set in Awake.
 */
using UnityEngine;

namespace LaunchVest
{
    public class LaunchVestBGMManager : UIManager.BGMManager
    {
        public static LaunchVestBGMManager instance;


        void Awake()
        {         
            instance = this;         
        }		
    }
}
