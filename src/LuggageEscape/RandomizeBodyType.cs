/*
 * Gives the SkinnedMeshRenderer's first blend shape a random weight from 0 to 100 at start, unless
 * doRandomize is off.
 */
using UnityEngine;

namespace LuggageEscape
{
    public class RandomizeBodyType : MonoBehaviour
    {

        private SkinnedMeshRenderer r;
        public bool doRandomize = true;

        // Use this for initialization
        void Start()
        {
            if(doRandomize)
            {
                r = GetComponent<SkinnedMeshRenderer>();
                r.SetBlendShapeWeight(0, Random.Range(0f, 100f));
            }
        }
    }
}
