/*
 * Drives an orbiting camera rig from touch input; the rig's child "Main Camera" holds the camera.
 * One finger rotates the rig with smoothed momentum, and a quick tap raycasts to select or
 * deselect a plane. Two fingers twist the rig and zoom, either by changing the field of view or by
 * moving the camera along its local z, which updates zoomLallero. When no finger acts, the
 * momentum decays. The static instance and zoomLallero are read by the resizing components.
 * ResetView turns the rig toward the selected aircraft.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TouchRotateCamera : MonoBehaviour
{
    private float touchTimer;

    /// <summary>
    /// Set in Awake, so the object that wakes last wins.
    /// </summary>
    public static TouchRotateCamera instance;
    private Transform cameraObj;
    public Transform flightParent, airportParent;
    private Vector3 camObjStartPos;
    private Camera cam;

    //Zoom
    public float maxFieldOfView, minFieldOfView;
    /// <summary>
    /// In position-zoom mode, zoomLallero = (z − minZoomRaw) / (maxZoomRaw − minZoomRaw), clamped
    /// to 0–1.
    /// </summary>
    public float maxZoomRaw, minZoomRaw;
    public bool lockPitch;
    public float maxPitchAngle;

    public Text flightInfo;

    public float rotationSpeed;
    public float zoomSpeed;
    public float swoshSpeed;
    public RecenterAppearance recenterIcon;
    public AnimationCurve smoothing;
    private Vector2 rotationSmooth;
    private float zoomSmooth;
    private Vector3 panSmooth;
    private float swoshSmooth;

    public bool useScrollWheelForZoom;
    public bool zoomByFoV;
    public float zoomLallero;

    private Vector3 currentMousePosition;
    private float swosh;

    void Awake()
    {
        instance = this;

        cameraObj = transform.Find("Main Camera");
        camObjStartPos = cameraObj.localPosition;
        cam = cameraObj.GetComponent<Camera>();
        rotationSmooth = Vector2.zero;
        panSmooth = Vector2.zero;
        zoomSmooth = 0;
        swoshSmooth = 0;
        // The near clip plane is lowered only when zoom moves the camera toward the scene.
        if (!zoomByFoV)
        {
        cam.nearClipPlane = 0.01f;
        }
    }

    void OnEnable()
    {
        // The reset coroutine waits a frame, whereas position and FoV are restored at once.
        ResetView(true);
        cameraObj.localPosition = camObjStartPos;
        cam.fieldOfView = maxFieldOfView;
    }

    void Update()
    {

        if (Input.touchCount == 1)
        {
            if (IsTouchingUI)
            {
                // Returning here also skips the touchTimer increment at the end of Update.
                return;
            }
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // The timer starts at touch-down and, with the check on release, tells a tap from
                // a drag.
                touchTimer = 0;
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                Vector2 fingerMovement = Input.GetTouch(0).deltaPosition;

                if (fingerMovement.magnitude > 0)
                {
                    recenterIcon.ViewModified();
                }

                // This ratio of frame time to touch time makes movement per frame independent of
                // the touch sampling rate. A zero touch delta gives NaN or infinity, which falls
                // back to 1.
                float dTime = Time.deltaTime / Input.GetTouch(0).deltaTime;
                if (float.IsNaN(dTime) || float.IsInfinity(dTime))
                {
                    dTime = 1;
                }
                fingerMovement *= dTime;
                // Movement scales with FoV over the widest FoV, so rotation slows when zoomed in.
                fingerMovement = cam.fieldOfView * (fingerMovement / (maxFieldOfView));
                

                // With t = deltaTime × 15 (0.25 at 60 fps), each frame moves a quarter of the way
                // to the target. The factor 1 − zoomLallero/1.1 damps rotation down to about 0.09
                // at full zoom.
                rotationSmooth = Vector2.Lerp(rotationSmooth, rotationSpeed * fingerMovement * 0.0005f * (1 - zoomLallero / 1.1f), Time.deltaTime * 15);
                transform.Rotate(-rotationSmooth.y, 0, 0, Space.Self);
                // With lockPitch, yaw turns around the world up axis so the horizon stays level.
                transform.Rotate(0, rotationSmooth.x, 0, lockPitch ? Space.World : Space.Self);
                if (lockPitch)
                {
                    // localEulerAngles returns 0–360, so ClampAngle first maps 350 to −10. Roll is
                    // forced to 0.
                    transform.localEulerAngles = new Vector3(ClampAngle(transform.localEulerAngles.x, -maxPitchAngle, maxPitchAngle), transform.localEulerAngles.y, 0);
                }
            }
            else
            {

                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    // Touches released within 0.2 s count as taps, even if they moved.
                    if (touchTimer <= 0.2f)
                    {
                        Ray selectionRay = cam.ScreenPointToRay(Input.GetTouch(0).position);
                        RaycastHit selectionHit;

                        if (Physics.Raycast(selectionRay, out selectionHit))
                        {
                            // A hit on anything not tagged Plane deselects; a miss deselects only
                            // when the finger is not over UI.
                            if (selectionHit.transform.tag == "Plane")
                            {
                                PlaneSelected(true, selectionHit.transform);
                            }
                            else
                            {
                                PlaneSelected(false);
                            }
                        }
                        else
                        {
                            if (!IsTouchingUI)
                            {
                                PlaneSelected(false);
                            }
                        }
                    }
                }

            }
        }
        else if (Input.touchCount == 2)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            Vector2 prevTouchZeroPos = touchZero.position - touchZero.deltaPosition;
            Vector2 prevTouchOnePos = touchOne.position - touchOne.deltaPosition;

            Vector3 newScreenDistance = touchZero.position - touchOne.position;
            Vector3 oldScreenDistance = prevTouchZeroPos - prevTouchOnePos;
            // The twist is the signed angle between the current and previous finger vectors. It
            // rotates the rig about its own position, around the axis from the selected aircraft
            // to flightParent.
            swosh = SignedAngle(newScreenDistance, oldScreenDistance, Vector3.forward);
            swoshSmooth = Mathf.Lerp(swoshSmooth, -swosh * swoshSpeed, Time.deltaTime * 15);
            transform.RotateAround(transform.position, -AirTrafficControl.instance.GetSelectedAircraftPosition() + flightParent.position, swoshSmooth);

            // Positive when the fingers pinch together, which widens the FoV; negative when they
            // spread apart.
            float deltaMagnitudeDiff = (prevTouchZeroPos - prevTouchOnePos).magnitude * Time.deltaTime - (touchZero.position - touchOne.position).magnitude * Time.deltaTime;
            if (zoomByFoV)
            {
                zoomSmooth = Mathf.Lerp(zoomSmooth, zoomSpeed * deltaMagnitudeDiff, Time.deltaTime * 15);
                cam.fieldOfView += zoomSmooth;
                cam.fieldOfView = Mathf.Clamp(cam.fieldOfView, minFieldOfView, maxFieldOfView);
            }
            else
            {
                zoomSmooth = Mathf.Lerp(zoomSmooth, deltaMagnitudeDiff * 2 * (1 - zoomLallero / 2), Time.deltaTime * 15);
                // Each step is 4 units scaled by 1 − zoomLallero/1.1. The bound is checked before
                // moving, so z can pass the limit by one step while zoomLallero stays clamped.
                if (deltaMagnitudeDiff < 0)
                {
                    if (cam.transform.localPosition.z <= maxZoomRaw)
                    {
                        cam.transform.Translate(Vector3.forward * 4 * (1 - zoomLallero / 1.1f));
                        zoomLallero = Mathf.Clamp01((cam.transform.localPosition.z - minZoomRaw) / (maxZoomRaw - minZoomRaw));
                    }
                }
                else if (deltaMagnitudeDiff > 0)
                {
                    if (cam.transform.localPosition.z >= minZoomRaw)
                    {
                        cam.transform.Translate(Vector3.forward * -4 * (1 - zoomLallero / 1.1f));
                        zoomLallero = Mathf.Clamp01((cam.transform.localPosition.z - minZoomRaw) / (maxZoomRaw - minZoomRaw));
                    }
                }
            }
        }
        else
        {
            // This branch handles no touch or three or more touches. Twist momentum decays at rate
            // 5, slower than rotation at 15, so a twist coasts longer.
            rotationSmooth = Vector2.Lerp(rotationSmooth, Vector2.zero, Time.deltaTime * 15);
            transform.Rotate(-rotationSmooth.y, 0, 0, Space.Self);
            transform.Rotate(0, rotationSmooth.x, 0, lockPitch ? Space.World : Space.Self);
            swoshSmooth = Mathf.Lerp(swoshSmooth, 0, Time.deltaTime * 5);
            transform.RotateAround(transform.position, -AirTrafficControl.instance.GetSelectedAircraftPosition() + flightParent.position, swoshSmooth);
            if (lockPitch)
            {
                transform.localEulerAngles = new Vector3(ClampAngle(transform.localEulerAngles.x, -maxPitchAngle, maxPitchAngle), transform.localEulerAngles.y, 0);
            }
        }
        touchTimer += Time.deltaTime;
    }

    /// <summary>
    /// Each value is shifted by 360 at most once, so results hold for inputs between −540 and 540.
    /// </summary>
    private float ClampAngle(float angle, float min, float max)
    {
        if (angle < -180)
            angle += 360;
        else if (angle > 180)
            angle -= 360;

        if (min < -180)
            min += 360;
        else if (min > 180)
            min -= 360;

        if (max < -180)
            max += 360;
        else if (max > 180)
            max -= 360;

        angle = Mathf.Clamp(angle, min, max);

        return angle;
    }

    public static float SignedAngle(Vector3 vectorA, Vector3 vectorB, Vector3 normal)
    {
        // angle in [0,180]
        float angle = Mathf.Acos(Vector3.Dot(vectorA.normalized, vectorB.normalized));

        Vector3 cross = Vector3.Cross(vectorA.normalized, vectorB.normalized);

        // The sign comes from the cross product of A and B, checked against normal.
        if (Vector3.Dot(normal, cross) < 0)
        {
            angle = -angle;
        }

        float ris = angle * (180.0f / Mathf.PI);
        if (float.IsNaN(ris))
        {
            return 0;
        }

        return ris;
    }

    public void ResetView(bool immediate = false)
    {
        StartCoroutine(ResetViewCoroutine(immediate));
    }

    IEnumerator ResetViewCoroutine(bool immediate)
    {
        yield return null;
        // The start rotation is taken after a one-frame wait, then LookAt gives the end rotation.
        // In immediate mode the rig simply stays at that end rotation.
        Quaternion startRot = transform.rotation;

        transform.LookAt(AirTrafficControl.instance.GetSelectedAircraftPosition());
        Quaternion endRot = transform.rotation;

        if (!immediate)
        {
            float t = 0.2f;
            AnimationCurve smoothCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
            // The 0.2 s eased turn stops as soon as a finger touches, leaving the rig partway. It
            // snaps to the end rotation only if the time ran out.
            while (t >= 0 && Input.touchCount <= 0)
            {
                transform.rotation = Quaternion.Lerp(startRot, endRot, smoothCurve.Evaluate((0.2f - t) / 0.2f));
                t -= Time.deltaTime;
                yield return null;
            }
            if (t < 0)
                transform.rotation = endRot;
        }
    }

    private void PlaneSelected(bool selected, Transform plane = null)
    {
        if (selected && plane != null)
        {
            // The hit collider sits two levels below the object holding FlightManager.
            AirTrafficControl.instance.FlightSelected(true, plane.parent.parent.GetComponent<FlightManager>());
            AirTrafficControl.instance.ShowSelectedFlight();
        }
        else
            AirTrafficControl.instance.ShowAllFlights();
    }

    private bool isTouchingUI = false;

    public bool IsTouchingUI
    {
        get
        {
            // On desktop the default pointer is checked; on mobile, touch ids 0 and 1. A value
            // given to the setter lasts only until the next read.
            if (!Application.isMobilePlatform)
            {
                isTouchingUI = EventSystem.current.IsPointerOverGameObject();

            }
            else
            {
                isTouchingUI = EventSystem.current.IsPointerOverGameObject(0) || EventSystem.current.IsPointerOverGameObject(1);

            }
            return isTouchingUI;
        }
        set
        {
            isTouchingUI = value;
        }
    }
}
