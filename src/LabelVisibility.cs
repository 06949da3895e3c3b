using UnityEngine;

/// <summary>
/// Shows an airport code (through its CanvasGroup): hidden, dimmed, or full when its airport is selected. All codes
/// are hidden while AirportManager's showAirportCode is off.
/// </summary>
public class LabelVisibility : MonoBehaviour
{
    public float normalAlpha = 0.6f;

    private CanvasGroup canvasGroup;
    private bool hidden;
    private bool selected;

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    void Update()
    {
        canvasGroup.alpha = hidden || !AirportManager.instance.showAirportCode ? 0f : selected ? 1f : normalAlpha;
    }

    public void Hidden(bool value)
    {
        hidden = value;
    }

    public void Selected(bool value)
    {
        selected = value;
    }
}
