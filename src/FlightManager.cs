using System;
using MyFleet;
using UnityEngine;

/// <summary>
/// One flight over the globe (a child of "Earth"): the plane (airplane, whose child carries the "Plane" collider) on
/// the great circle between two airports, at its altitude, and the path drawn between them.
/// </summary>
public class FlightManager : MonoBehaviour
{
    public Transform airplane;
    public LineRenderer path;
    public Color normalColor = Color.white, selectedColor = Color.red;

    public Aircraft aircraft;
    public GameObject startAirport, endAirport;

    /// <summary>
    /// Share of the flight flown, 0..1.
    /// </summary>
    public float flightPercentage;

    /// <summary>
    /// Speed of the flight against the longest ones, 0..1.
    /// </summary>
    public float speed;

    private float altitude;

    public void Init(Aircraft aircraft, string from, string to, float progress, float speed, float yOffset)
    {
        this.aircraft = aircraft;
        this.speed = speed;
        altitude = yOffset;
        foreach (GameObject airport in GameObject.FindGameObjectsWithTag("Airport"))
        {
            if (airport.name == from)
                startAirport = airport;
            if (airport.name == to)
                endAirport = airport;
        }
        path.positionCount = 33;
        for (int i = 0; i < path.positionCount; i++)
        {
            path.SetPosition(i, PositionAt(i / 32f));
        }
        SetPercentage(progress);
    }

    /// <summary>
    /// Places the plane from the time left before arrival, in network time.
    /// </summary>
    public void SetFlightPercentage(int duration, DateTime arrival)
    {
        SetPercentage(Mathf.Clamp01(1f - (float)(arrival - OnlineTimeManager.instance.now).TotalSeconds / duration));
    }

    void SetPercentage(float percentage)
    {
        flightPercentage = percentage;
        Vector3 position = PositionAt(percentage);
        airplane.rotation = Quaternion.LookRotation(PositionAt(percentage + 0.01f) - position, position - transform.parent.position);
        airplane.position = position;
    }

    /// <summary>
    /// The point at this share of the way, over the globe's centre (the parent) at the flight's altitude.
    /// </summary>
    Vector3 PositionAt(float percentage)
    {
        Vector3 center = transform.parent.position;
        Vector3 start = startAirport.transform.position - center;
        Vector3 end = endAirport.transform.position - center;
        return center + Vector3.Lerp(start, end, percentage).normalized * (start.magnitude + altitude);
    }

    public Vector3 GetAirplanePosition()
    {
        return airplane.position;
    }

    public void Select()
    {
        path.material.color = selectedColor;
    }

    public void Deselect()
    {
        path.material.color = normalColor;
    }

    public void ShowFlight()
    {
        airplane.gameObject.SetActive(true);
        path.gameObject.SetActive(true);
    }

    public void HideFlight()
    {
        airplane.gameObject.SetActive(false);
        path.gameObject.SetActive(false);
    }
}
