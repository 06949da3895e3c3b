using UnityEngine;
using System.Collections;
/// <summary>
/// Describes a mobile approach for camera control,
/// to fit 360-degree possible angles.
/// Use a plane over an invisible vertical arc to have a fixed axis of rotation on the Y-axis.
/// The camera move together with the plane, keeping its distance from the vertical axis.
/// </summary>
public class SwipeControl : MonoBehaviour
{
    /// <summary>
    /// Singleton object.
    /// </summary>
    public static SwipeControl instance;

    /// <summary>
    /// Describes the point of view.
    /// </summary>
    private Transform stationObject;

    /// <summary>
    /// What we are controlling (the camera in the arc).
    /// </summary>
    public Transform controlledObject;

    private Vector2 swipe;
    private Vector2 vectorZero = Vector2.zero;

    private Vector2 totalSwipe;
    private Vector3 oldMousePos;

    /// <summary>
    /// If the camera is on an automatic transition to face someone or faucet.
    /// </summary>
    private bool autoSwipe = false;

    /// <summary>
    /// Controls if the user can rotae the camera.
    /// </summary>
    public bool allowInteraction = true;

    private float reducedOffset = -10f;

    /// <summary>
    /// A reduced point of view, set by Initialize.
    /// </summary>
    private bool reduced;

    #region unity events

    void Awake()
    {
        instance = this;
    }
    #endregion

    /// <summary>
    /// Initialization for the arc and camera.
    /// </summary>
    /// <param name="stationObject">The position of the head of the player.</param>
    /// <param name="reduced">Is reduced point of view?</param>
    public void Initialize(Transform stationObject, bool reduced)
    {
        if (stationObject != null)
        {
            this.stationObject = stationObject;
            // Clears any leftover momentum and rotation from the previous station.
            swipe = totalSwipe = vectorZero;

            if (reduced)
                totalSwipe += Vector2.up * reducedOffset;  // reduce the aproach to the subject.

            this.reduced = reduced;
        }
    } // Initialize

    /// <summary>
    /// Update returns early while stationObject is null, so this stops all camera control.
    /// </summary>
    private void Deactivate()
    {
        stationObject = null;
    } // Deactivate


    #region unity events
    // Update is called once per frame
    void Update()
    {
        if (!stationObject)
        {
            return;
        }

        if (allowInteraction && !autoSwipe)
        {
            // Resets the reference on press so the first frame of a drag does not jump from the
            // last release point.
            if (Input.GetMouseButtonDown(0))
            {
                oldMousePos = Input.mousePosition;
            }
            Vector3 mouseDelta = Input.mousePosition - oldMousePos;
            oldMousePos = Input.mousePosition;

            if (Input.GetMouseButton(0))
            {
                // The delta is scaled by screen width so a swipe across the full width gives about
                // 120 units before smoothing, whatever the resolution.
                swipe = Vector3.Lerp(swipe, new Vector2(-mouseDelta.x, mouseDelta.y) * 100.0f * 1.2f / Screen.width, Time.deltaTime * 10f);
            }
            else
            {
                // Without input the swipe decays toward zero, leaving some inertia after release.
                swipe = Vector3.Lerp(swipe, vectorZero, Time.deltaTime * 2f);
            }

            totalSwipe += swipe;
            // Yaw is limited to ±65° and pitch to ±20° around the station orientation.
            totalSwipe.x = Mathf.Clamp(totalSwipe.x, -65, 65);
            totalSwipe.y = Mathf.Clamp(totalSwipe.y, -20, 20);
        }

        SetCameraTransform();
    }


    public void LookAtPlace(float hAngle)
    {
        // A new automatic turn is ignored while one is running, so two coroutines never fight over
        // totalSwipe.
        if (!autoSwipe)
        {
            StartCoroutine(LookAtPlaceAnim(hAngle));
        }
    } // LookAtPlace


    IEnumerator LookAtPlaceAnim(float hAngle)
    {
        swipe = Vector3.zero;
        autoSwipe = true;

        float alpha = 0f;
        Vector2 startRotation = totalSwipe;
        Vector2 endRotation = new Vector2(hAngle, 0f);

        endRotation.x = Mathf.Clamp(endRotation.x, -65, 65);
        endRotation.y = Mathf.Clamp(endRotation.y, -20, 20);

        // The reduced offset is added after clamping, so pitch can end at -10 with the default
        // offset.
        if (reduced)
            endRotation += Vector2.up * reducedOffset;

        while (alpha < 1f)
        {
            // Alpha reaches 1 after 1.5 s; SmoothStep eases the start and end of the turn.
            alpha += Time.deltaTime / 1.5f;
            alpha = Mathf.Clamp01(alpha);

            totalSwipe = Vector2.Lerp(startRotation, endRotation, Mathf.SmoothStep(0f, 1f, alpha));

            SetCameraTransform();
            yield return null;
        }

        autoSwipe = false;
    } // LookAtPlaceAnim


    void SetCameraTransform()
    {
        controlledObject.position = stationObject.position;
        // Yaw around the station's up axis is applied after pitch around its right axis, both
        // relative to the station rotation.
        controlledObject.rotation =
            Quaternion.AngleAxis(totalSwipe.x, stationObject.up) *
            Quaternion.AngleAxis(totalSwipe.y, stationObject.right) *
            stationObject.rotation;
    } // SetCameraTransform

    #endregion
}
