using UnityEngine;

namespace LuggageEscape
{
    /// <summary>
    /// The title text's animation; its Animator plays it.
    /// </summary>
    public class AnimateText : MonoBehaviour
    {
    }
}
