/*
 * Sets the aircraft's status to flying through AircraftPersonalization one frame after this
 * component starts.
 */
using UnityEngine;
using System.Collections;
using MyFleet;

public class StartToFly : MonoBehaviour
{
    private AircraftPersonalization personalization;

    void Start()
    {
        personalization = GetComponent<AircraftPersonalization>();
        StartCoroutine(Fly());
    }

    IEnumerator Fly()
    {
        // The wait moves the call out of Start and into the following frame.
        yield return null;
        personalization.SetStatus(AircraftPersonalization.Status.flying, false);
    }
}
