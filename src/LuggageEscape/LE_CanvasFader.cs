using UnityEngine;

namespace LuggageEscape
{
    /// <summary>
    /// A life icon on the canvas; its Animator's "Show" trigger fades in the cross of a lost life.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class LE_CanvasFader : MonoBehaviour
    {
    }
}
