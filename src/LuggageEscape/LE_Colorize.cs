/*
 * Fades this object's emission color toward a target that SetColor sets, and advances the fade
 * only while the game is in the Game state. Start creates a per-object material instance, turns on
 * emission and begins at defaultColor with a fixed fade length of 5 seconds.
 */
using UnityEngine;

namespace LuggageEscape
{
    public class LE_Colorize : MonoBehaviour
    {
        Material mat;
        public Color defaultColor;
        Color startColor;
        Color currentColor;
        Color targetColor;
        float t;
        float d;

        void Start()
        {
            mat = GetComponent<Renderer>().material;
            mat.EnableKeyword("_EMISSION");
            startColor = defaultColor;
            currentColor = defaultColor;
            targetColor = defaultColor;
            t = 0;
            d = 5f;
        }

        void Update()
        {
            if(GameManager.instance.currentState != GameManager.State.Game) return;
            // Once t reaches d, Lerp clamps and returns targetColor exactly, and that ends the
            // fade.
            if (currentColor != targetColor)
            {
                // For example, fading from black to white with t = 2.5 and d = 5 gives mid grey.
                currentColor = Color.Lerp(startColor, targetColor, t / d);
                mat.SetColor("_EmissionColor", currentColor);
                t += Time.deltaTime;
            }
        }

        public void SetColor(Color color, float time)
        {
            // Any positive time starts a fade from the current color; the value only selects this
            // branch, and the fade length stays d.
            if (time > 0)
            {
                startColor = currentColor;
                targetColor = color;
                t = 0;
            }
            else
            {
                startColor = color;
                currentColor = color;
                targetColor = color;
                mat.SetColor("_EmissionColor", color);
                t = 0;
            }
        }
    }
}
