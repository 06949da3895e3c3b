// Stand-in for the RogoDigital LipSync package's LipSyncData asset: a sentence's audio clip (its phoneme data is
// not used here). A placeholder from Resources has a one-second placeholder clip.
using UnityEngine;

namespace RogoDigital.Lipsync
{
    public class LipSyncData : Object
    {
        public AudioClip clip = new AudioClip();
    }
}
