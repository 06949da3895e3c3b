/*
 * Turns controlledObject by mouse drag: while the button is held, the drag delta eases into a
 * per-frame swipe, which then fades out after release. The swipe is added to totalSwipe, and the
 * sum sets the rotation as a pitch and a yaw applied to the parent's level forward.
 */
using UnityEngine;

public class SwipeRotation : MonoBehaviour {

    public static SwipeRotation instance;

    public Transform controlledObject;
    private Vector2 swipe;
    private Vector2 vectorZero = Vector2.zero;

    private Vector2 totalSwipe;
    private Vector3 oldMousePos;

    public bool allowInteraction = true;

    #region unity events
    void Awake()
    {
        instance = this;
        // The view starts pitched 10 degrees.
        totalSwipe.y = 10f;
    }

    // Update is called once per frame
    void Update()
    {
        if (allowInteraction)
        {
            if (Input.GetMouseButtonDown(0))
            {
                oldMousePos = Input.mousePosition;
            }
            // On the press frame oldMousePos has just been reset, so the first delta is zero and
            // the view doesn't jump.
            Vector3 mouseDelta = Input.mousePosition - oldMousePos;
            oldMousePos = Input.mousePosition;

            if (Input.GetMouseButton(0))
            {
                // For example, with Screen.width 1000 a 50 px drag to the right aims at -50 × 120
                // / 1000 = -6 degrees of yaw per frame.
                swipe = Vector3.Lerp(swipe, new Vector2(-mouseDelta.x, mouseDelta.y) * 100.0f * 1.2f / Screen.width, Time.deltaTime * 10f);
            }
            else
            {
                swipe = Vector3.Lerp(swipe, vectorZero, Time.deltaTime * 2f);
            }

            totalSwipe += swipe;

            // Only pitch is limited; yaw can turn without bound.
            totalSwipe.y = Mathf.Clamp(totalSwipe.y, -20f, 40f);

            SetCameraTransform();
        }
    }
    #endregion

    /// <summary>
    /// Called from Update while interaction is allowed, turning controlledObject by the swipe values.
    /// </summary>
    private void SetCameraTransform()
    {
        Vector3 forward = controlledObject.parent.forward;
        // With y zeroed, the parent's own tilt doesn't change the base heading; controlledObject
        // must have a parent.
        forward.y = 0;
        controlledObject.rotation = 
            Quaternion.AngleAxis(totalSwipe.y, controlledObject.right) * 
            Quaternion.AngleAxis(totalSwipe.x, Vector3.up) *
            Quaternion.LookRotation(forward);
    }
}
