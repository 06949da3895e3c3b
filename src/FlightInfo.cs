/*
 * Shows AirTrafficControl's selected flight as three text lines (aircraft, route, progress), and
 * hides the panel while no flight is selected.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The globe's panel about the selected flight: aircraft, route and progress.
/// </summary>
public class FlightInfo : MonoBehaviour
{
    public static FlightInfo instance;

    public Text label;

    void Awake()
    {
        instance = this;
    }

    public void ShowInfo()
    {
        FlightManager flight = AirTrafficControl.instance.flightSelected;
        // The flight converts to a bool that is false when it is null or destroyed, so the panel
        // shows only for a live flight.
        gameObject.SetActive(flight);
        if (flight)
        {
            // The progress is a fraction turned into a whole percent, so a flightPercentage of
            // 0.426 shows as 43%.
            label.text = flight.aircraft.AircraftDefinition.name + "\n" + flight.startAirport.name + " - " + flight.endAirport.name + "\n" + Mathf.RoundToInt(flight.flightPercentage * 100) + "%";
        }
    }

    public void HideInfo()
    {
        gameObject.SetActive(false);
    }
}
