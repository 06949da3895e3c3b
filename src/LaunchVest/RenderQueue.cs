/*
 * Sets this renderer's own material instance to render queue 1 at start.
 */
using UnityEngine;

namespace LaunchVest
{
    public class RenderQueue : MonoBehaviour
    {

        void Start()
        {
            GetComponent<Renderer>().material.renderQueue = 1;
        }
    }
}
