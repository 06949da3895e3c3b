using UnityEngine;
using UnityEngine.UI;

namespace LaunchVest
{
    /// <summary>
    /// Gives the launcher UI its start colour back when a round starts.
    /// </summary>
    public class ChangeColor : MonoBehaviour
    {
        public Color startColor = Color.white;

        public void Initialize()
        {
            GetComponent<Graphic>().color = startColor;
        }
    }
}
