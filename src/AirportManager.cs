/*
 * Controls airport highlighting and code labels on the globe for the flight AirTrafficControl has
 * selected. Awake gathers the LocateOnEarth components under this object once. The select and show
 * methods compare each of them with the components on the selected flight's start and end
 * airports, while ShowAllAirports labels every airport.
 */
using UnityEngine;
using MyFleet;

public class AirportManager : MonoBehaviour
{
    public static AirportManager instance;

    LocateOnEarth[] airportList;

    public float maxVisibilityDistance;
    public float highPassengersThreshold;
    public float mediumPassengersThreshold;
    public float lowPassengersThreshold;
    public bool showAirportCode = true;
    
    void Awake()
    {
        instance = this;
        // Collected once, so airports added later, or inactive at Awake, are not in the list.
        airportList = transform.GetComponentsInChildren<LocateOnEarth>();
    }
    
    public void ToggleAirportCodeDisplay()
    {
        // Only flips the flag; nothing here applies it to the labels.
        showAirportCode = !showAirportCode;
    }

    public void SelectAirportsForSelectedFlight()
    {

        // Requires a selected flight; AirTrafficControl.FlightSelected sets it just before calling
        // here.
        FlightManager fm = AirTrafficControl.instance.flightSelected;
        LocateOnEarth airportStart = fm.startAirport.GetComponent<LocateOnEarth>();
        LocateOnEarth airportEnd = fm.endAirport.GetComponent<LocateOnEarth>();

        for (int i = 0; i < airportList.Length; i++)
        {
            if (airportList[i] != airportStart && airportList[i] != airportEnd)
            {
                airportList[i].SelectAirport(false);
            }
            else
            {
                airportList[i].SelectAirport(true);
            }
        }

    }

    public void ShowAirportsForSelectedFlight()
    {
        FlightManager fm = AirTrafficControl.instance.flightSelected;
        LocateOnEarth airportStart = fm.startAirport.GetComponent<LocateOnEarth>();
        LocateOnEarth airportEnd = fm.endAirport.GetComponent<LocateOnEarth>();

        for (int i = 0; i < airportList.Length; i++)
        {
            // Airports matching neither end hide their code, while the two ends show it.
            if (airportList[i] != airportStart && airportList[i] != airportEnd)
            {
                airportList[i].ShowAirportCode(false);
            }
            else
            {
                airportList[i].ShowAirportCode(true);
            }
        }
    }

    public void ShowAllAirports()
    {

        for (int i = 0; i < airportList.Length; i++)
        {
            airportList[i].ShowAirportCode(true);
        }

    }
}
