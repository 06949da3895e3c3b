/*
 * Switches the scene between the airport view and a 3D globe of flights, and controls which of
 * those flights are drawn. Show3DWorld builds one flight object per entry of ArrivalManager's
 * flight list, or maxFlights random ones in demo mode, and parents each to the Earth object. It
 * keeps flightObjs, flightManagers and flightList aligned by index, and Update relies on that
 * alignment to give each manager its flight's duration and arrival every frame. The show-state
 * methods cycle through selected, outbound, inbound and all flights, updating airport labels, the
 * info panel and the button text. Hide3DWorld destroys the flights and restores the cameras,
 * lights, audio and saved condition.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using MyFleet;

public class AirTrafficControl : MonoBehaviour
{
    /// <summary>
    /// Single scene instance set in Awake; AirportManager reads flightSelected through it.
    /// </summary>
    public static AirTrafficControl instance;

    private Transform earth;

    public bool isWorldShowing = false;
    public bool enableFlightAnimations = false;
    public GameObject[] lightsToBeDisabled;

    List<ArrivalManager.Flight> flightList;
    /// <summary>
    /// After Show3DWorld, these arrays match flightList by index, and Update uses the same i for
    /// each of them.
    /// </summary>
    GameObject[] flightObjs;
    FlightManager[] flightManagers;
    public FlightManager flightSelected;
    public UnityEngine.UI.Text toggleShowFlightButton;

    public int maxFlights;
    public float spaceBetweenAltitudes;

    /// <summary>
    /// Free flags per altitude slot, all set true in Start; altitudeMuls starts at -1 for each
    /// slot.
    /// </summary>
    bool[] altitudes;
    int[] altitudeMuls;

    public GameObject flightPrefab;

    public string defaultLabelText;

    private enum FlightShowState
    {
        Selected,
        Outbound,
        Inbound,
        All
    }

    public UIManager.Menu worldMenu;

    public GameObject airportCameraPivot;
    public GameObject airportCamera;

    public GameObject earthCamera;
    /// <summary>
    /// Camera currently rendering, which Show3DWorld and Hide3DWorld swap between the earth
    /// camera's child and the airport camera.
    /// </summary>
    public Camera currentCamera;

    /// <summary>
    /// Condition active before the globe was shown, saved so Hide3DWorld can restore it.
    /// </summary>
    private int currentAirportCondition;

    public GameObject audioFX;

    public Material earthSkybox;

    /// <summary>
    /// When set, Show3DWorld creates maxFlights random flights from demoAircrafts, and Update does
    /// not animate them.
    /// </summary>
    public bool demo;
    public Aircraft[] demoAircrafts;

    private FlightShowState showState = FlightShowState.Selected;

    void Awake()
    {
        instance = this;
        // Until the globe is shown, the current camera is the scene's camera tagged MainCamera.
        currentCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
    }

    // Use this for initialization
    void Start()
    {
        // Sizes both slot arrays to maxFlights and marks every slot free with no multiplier.
        altitudes = new bool[maxFlights];
        altitudeMuls = new int[maxFlights];

        for (int i = 0; i < maxFlights; i++)
        {
            altitudes[i] = true;
            altitudeMuls[i] = -1;
        }
    }

    // Update is called once per frame
    void Update()
    {

        // Animation runs only while the globe is up, animations are enabled and flights have been
        // built; demo flights keep their initial progress.
        if (isWorldShowing && enableFlightAnimations)
        {

            if (flightObjs != null)
            {

                if (!demo)
                {

                    for (int i = 0; i < flightManagers.Length; i++)
                    {
                        // Index i pairs each manager with the flight it was created from, so
                        // progress is recomputed from that flight's duration and arrival.
                        flightManagers[i].SetFlightPercentage(flightList[i].duration, flightList[i].arrival);
                    }

                }

            }
        }

    }

    /// <summary>
    /// Shows the globe with one flight object per scheduled flight and selects the one matching
    /// selectedFlight.
    /// </summary>
    public void Show3DWorld(ArrivalManager.Flight selectedFlight)
    {

        flightList = ArrivalManager.instance.flightList;

        for (int i = 0; i < lightsToBeDisabled.Length; i++)
        {
            lightsToBeDisabled[i].SetActive(false);
        }

        // Covers a call made before Start has allocated the slots.
        if (altitudes == null)
        {

            altitudes = new bool[maxFlights];

            for (int i = 0; i < (maxFlights); i++)
            {
                altitudes[i] = true;
            }

        }

        // Flight objects are parented to the object named Earth so they move with the globe.
        earth = GameObject.Find("Earth").transform;

        GameObject flightObj;
        FlightManager fm;

        if (demo)
        {
            flightObjs = new GameObject[maxFlights];
            flightManagers = new FlightManager[maxFlights];

            List<ArrivalManager.Flight> flightDurationSorted = new List<ArrivalManager.Flight>(flightList);

            // The duration-sorted copy gives each flight an altitude rank, with the shortest
            // flight at rank 0. List.Sort is not stable, so flights with equal durations may take
            // either rank.
            flightDurationSorted.Sort(delegate (ArrivalManager.Flight f1, ArrivalManager.Flight f2) { return f1.duration.CompareTo(f2.duration); });

            GameObject[] airports = GameObject.FindGameObjectsWithTag("Airport");

            for (int i = 0; i < maxFlights; i++)
            {

                flightObj = (GameObject)Instantiate(flightPrefab, this.transform.position, this.transform.rotation);
                flightObj.transform.parent = earth;
                fm = flightObj.GetComponent<FlightManager>();

                flightObjs[i] = flightObj;
                flightManagers[i] = fm;

                // Demo progress is a uniform random value in 0..1, and subtracting it from 1 keeps
                // it in that range.
                float percentage = UnityEngine.Random.value;
                float duration = .1f;

                percentage = 1.0f - percentage;
                int altitudeMul = flightDurationSorted.FindIndex(delegate (ArrivalManager.Flight wmf) { return wmf == flightList[i]; });
                // Height grows with duration rank: rank 2 with spaceBetweenAltitudes 0.05 gives
                // 0.1.
                float yOffset = altitudeMul * spaceBetweenAltitudes;

                string destName = airports[UnityEngine.Random.Range(0, airports.Length)].name;
                // A random airport that equals the fixed origin is replaced, so the demo route has
                // two distinct ends.
                if (destName == "OKLAHOMA CITY")
                    destName = "UDINE";
                fm.Init(demoAircrafts[UnityEngine.Random.Range(0, demoAircrafts.Length)], "OKLAHOMA CITY", destName, Mathf.Clamp(percentage, 0, 1), duration, yOffset);
            }
        }
        else
        {
            flightObjs = new GameObject[flightList.Count];
            flightManagers = new FlightManager[flightList.Count];
            // Reallocated to the flight count, replacing the maxFlights-sized array from Start.
            altitudeMuls = new int[flightList.Count];

            List<ArrivalManager.Flight> flightDurationSorted = new List<ArrivalManager.Flight>(flightList);

            flightDurationSorted.Sort(delegate (ArrivalManager.Flight f1, ArrivalManager.Flight f2) { return f1.duration.CompareTo(f2.duration); });

            for (int i = 0; i < flightList.Count; i++)
            {

                flightObj = (GameObject)Instantiate(flightPrefab, this.transform.position, this.transform.rotation);
                flightObj.transform.parent = earth;
                fm = flightObj.GetComponent<FlightManager>();

                flightObjs[i] = flightObj;
                flightManagers[i] = fm;

                // Progress is the elapsed fraction of the flight. With duration 3600 s and arrival
                // 900 s away, 900/3600 = 0.25 remains, giving 0.75. A past arrival gives more than
                // 1 and a far arrival less than 0, and both are clamped at Init.
                TimeSpan ts = flightList[i].arrival - OnlineTimeManager.instance.now;
                float percentage = (float)ts.TotalSeconds / flightList[i].duration;
                percentage = 1.0f - percentage;
                // The speed factor shrinks as duration grows: a duration of 4200 gives 0.5, and
                // any duration up to 2100 clamps to 1.
                float duration = 2100f / flightList[i].duration;

                int altitudeMul = flightDurationSorted.FindIndex(delegate (ArrivalManager.Flight wmf) { return wmf == flightList[i]; });
                float yOffset = altitudeMul * spaceBetweenAltitudes;

                fm.Init(flightList[i].aircraft, "OKLAHOMA CITY", flightList[i].destination, Mathf.Clamp(percentage, 0, 1), Mathf.Clamp(duration, 0, 1), yOffset);

                // Gives the same index on every pass, or -1 when selectedFlight is not in the
                // list, which leaves every flight hidden and deselected.
                int index = flightList.FindIndex(delegate (ArrivalManager.Flight item) { return item == selectedFlight; });
                if (i == index)
                {
                    // FlightSelected stores fm before AirportManager reads it back through
                    // instance.flightSelected.
                    FlightSelected(true, fm);
                    fm.Select();
                    fm.ShowFlight();

                }
                else
                {
                    FlightSelected(false);
                    fm.Deselect();
                    fm.HideFlight();
                }

                // Every build ends in Selected state, which matches the view where only the
                // selected flight is shown.
                toggleShowFlightButton.text = "SELECTED";
                showState = FlightShowState.Selected;

                FlightInfo.instance.ShowInfo();
            }
        }

        MyFleetMenuManager.instance.ShowMenu(worldMenu);
        airportCameraPivot.SetActive(false);
        airportCamera.SetActive(false);
        earthCamera.SetActive(true);
        currentCamera = earthCamera.transform.Find("Main Camera").GetComponent<Camera>();
        // Saved before SetCondition overwrites the actual condition.
        currentAirportCondition = ConditionsManager.instance.actualCondition;
        ConditionsManager.instance.SetCondition(6);
        ConditionsManager.instance.SetSkybox(earthSkybox);
        audioFX.SetActive(false);
        isWorldShowing = true;
        MyFleet.InteractionManager.instance.isWorldShowing = true;
        TouchRotateCamera.instance.zoomLallero = 0;

    }

    /// <summary>
    /// Reverses Show3DWorld: turns the lights back on, destroys every flight object and returns to
    /// the airport camera and the saved condition.
    /// </summary>
    public void Hide3DWorld()
    {
        for (int i = 0; i < lightsToBeDisabled.Length; i++)
        {
            lightsToBeDisabled[i].SetActive(true);
        }

        for (int i = 0; i < (flightObjs.Length); i++)
        {
            Destroy(flightObjs[i]);
        }

        airportCameraPivot.SetActive(true);
        airportCamera.SetActive(true);
        earthCamera.SetActive(false);
        currentCamera = airportCamera.GetComponent<Camera>();
        ConditionsManager.instance.SetCondition(currentAirportCondition);
        ConditionsManager.instance.RevertSkybox();
        audioFX.SetActive(true);
        isWorldShowing = false;
        MyFleet.InteractionManager.instance.isWorldShowing = false;

    }

    private int GetFreeAltitudeSlot(bool[] slots)
    {
        int index = -1;

        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i])
            {
                index = i;
                break;
            }
        }

        return index;
    }

    private static int CompareByDuration(FlightData.WorldMapFlight f1, FlightData.WorldMapFlight f2)
    {
        return f1.duration.CompareTo(f2.duration);
    }

    private static int CompareByDuration(ArrivalManager.Flight f1, ArrivalManager.Flight f2)
    {
        return f1.duration.CompareTo(f2.duration);
    }

    /// <summary>
    /// With selected true and a manager given, stores that manager, then marks and labels its start
    /// and end airports. AirportManager reads the field, so the assignment must come first.
    /// </summary>
    public void FlightSelected(bool selected, FlightManager flightSelected = null)
    {
        if (selected)
        {

            if (flightSelected != null)
            {
                this.flightSelected = flightSelected;

                AirportManager.instance.SelectAirportsForSelectedFlight();
                AirportManager.instance.ShowAirportsForSelectedFlight();
            }

        }
        else
        {
            flightSelected = null;
        }

    }

    /// <summary>
    /// True jumps straight to the selected view and false to all flights, skipping the cycle order.
    /// </summary>
    public void ToggleSelectedFlightShowing(bool doShow)
    {

        if (doShow)
        {
            ShowSelectedFlight();
        }
        else
        {
            ShowAllFlights();
        }

    }

    /// <summary>
    /// Advances the cycle Selected, Outbound, Inbound, All and back to Selected; PrevFlightShowing
    /// walks it in reverse.
    /// </summary>
    public void ToggleSelectedFlightShowing()
    {
        if (showState == FlightShowState.Selected)
        {
            ShowOutboundFlights();
        }
        else if (showState == FlightShowState.Outbound)
        {
            ShowInboundFlights();
        }
        else if (showState == FlightShowState.Inbound)
        {
            ShowAllFlights();
        }
        else if (showState == FlightShowState.All)
        {
            ShowSelectedFlight();
        }
    }

    public void NextFlightShowing()
    {
        ToggleSelectedFlightShowing();
    }

    public void PrevFlightShowing()
    {
        if (showState == FlightShowState.Selected)
        {
            ShowAllFlights();
        }
        else if (showState == FlightShowState.Outbound)
        {
            ShowSelectedFlight();
        }
        else if (showState == FlightShowState.Inbound)
        {
            ShowOutboundFlights();
        }
        else if (showState == FlightShowState.All)
        {
            ShowInboundFlights();
        }
    }

    public void ShowSelectedFlight()
    {
        showState = FlightShowState.Selected;

        // Compares by reference with the stored selection, so every flight is hidden when nothing
        // is stored.
        for (int i = 0; i < flightManagers.Length; i++)
        {
            if (flightManagers[i] == flightSelected)
            {
                flightManagers[i].ShowFlight();
            }
            else
            {
                flightManagers[i].HideFlight();
            }
        }

        //check what airports to show
        AirportManager.instance.ShowAirportsForSelectedFlight();
        FlightInfo.instance.ShowInfo();
        toggleShowFlightButton.text = "SELECTED";
    }

    public void ShowOutboundFlights()
    {
        showState = FlightShowState.Outbound;

        for (int i = 0; i < flightManagers.Length; i++)
        {
            // Flights under halfway count as outbound and those over halfway as inbound; a flight
            // at exactly 0.5 is hidden in both views.
            if (flightManagers[i].flightPercentage < 0.5f)
            {
                flightManagers[i].ShowFlight();
            }
            else
            {
                flightManagers[i].HideFlight();
            }
        }

        //check what airports to show
        AirportManager.instance.ShowAllAirports();
        FlightInfo.instance.HideInfo();

        toggleShowFlightButton.text = "OUTBOUND";
    }

    public void ShowInboundFlights()
    {
        showState = FlightShowState.Inbound;

        for (int i = 0; i < flightManagers.Length; i++)
        {
            if (flightManagers[i].flightPercentage > 0.5f)
            {
                flightManagers[i].ShowFlight();
            }
            else
            {
                flightManagers[i].HideFlight();
            }
        }

        //check what airports to show
        AirportManager.instance.ShowAllAirports();
        FlightInfo.instance.HideInfo();
        toggleShowFlightButton.text = "INBOUND";
    }

    public void ShowAllFlights()
    {
        showState = FlightShowState.All;

        for (int i = 0; i < flightManagers.Length; i++)
        {
            flightManagers[i].ShowFlight();
        }

        //check what airports to show
        AirportManager.instance.ShowAllAirports();
        FlightInfo.instance.HideInfo();

        toggleShowFlightButton.text = "ALL";
    }

    /// <summary>
    /// Returns Earth's position minus the selected airplane's position, or a unit step forward from
    /// Earth when nothing is selected.
    /// </summary>
    public Vector3 GetSelectedAircraftPosition()
    {

        if (flightSelected != null)
        {
            return earth.position - flightSelected.GetAirplanePosition();
        }
        else
        {
            return earth.position + Vector3.forward;
        }
    }

    public Transform GetSelectedAircraft()
    {
        // Uses Unity's object truth test, so a destroyed manager also yields null.
        if (flightSelected)
        {
            return flightSelected.transform;
        }

        return null;

    }
}
