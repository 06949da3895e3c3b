/*
 * Maps a slider value to a size multiplier, held in sizeStep for other code to read.
 */
using UnityEngine;

public class AirplaneSizeSlider : MonoBehaviour
{
    public static AirplaneSizeSlider instance;

    private UnityEngine.UI.Slider sizeSlider;

    public float[] multipliers;

    public float sizeStep = 1;
    
    void Awake()
    {
        instance = this;
    }

    public void SizeChanged(float newValue)
    {
        // Rounds to the nearest index, so 1.6 picks multipliers[2]; the slider's range must stay
        // within the array.
        sizeStep = multipliers[Mathf.RoundToInt(newValue)];
    }
}
