/*
 * Lets the user drag objects on the "Handler" layer with the left mouse button, holding each at
 * its starting distance from the camera. Update picks a target on press, moves it with the cursor
 * every frame, and drops it on release or through ReleaseTarget. OnChangeInteractionState fires
 * true on pickup and false on drop, and nothing runs until the static enableInteraction is set
 * true.
 */
using UnityEngine;

public class Move3DObject : MonoBehaviour
{

    public static Move3DObject instance;

    public delegate void MonitorInteraction(bool state);
    public static event MonitorInteraction OnChangeInteractionState;

    private void ChangeInteractionState(bool state)
    {
        if (OnChangeInteractionState != null)
            OnChangeInteractionState(state);
    }


    public static bool enableInteraction;
    Camera camera;
    private Vector3 mouseWorld;
    Transform objectToMove;
    float distance;
    Vector3 offset;

    private void Awake()
    {
        instance = this;
        enableInteraction = false;
    }

    void Start()
    {
        camera = GetComponent<Camera>();
    }

    void Update()
    {
        if (!enableInteraction) return;

        // The ray reaches at most 10 units and hits only the Handler layer.
        int layerMask = 1 << LayerMask.NameToLayer("Handler");
        RaycastHit hit;

        if (Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, 10, layerMask) && Input.GetMouseButtonDown(0))
        {
            objectToMove = hit.collider.GetComponent<Transform>();
            distance = Vector3.Distance(objectToMove.position, camera.GetComponent<Transform>().position);

            // Storing the offset keeps the grabbed point under the cursor instead of snapping the
            // object's pivot to it.
            offset = objectToMove.position - camera.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, distance));

            objectToMove.SendMessage("StartUserInteraction", SendMessageOptions.DontRequireReceiver);

            ChangeInteractionState(true);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            ReleaseTarget();
        }

        if (objectToMove != null)
        {
            mouseWorld = camera.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, distance));
            objectToMove.position = mouseWorld + offset;
        }
    }

    public void ReleaseTarget()
    {
        // The false event fires only when something was actually held.
        if (objectToMove)
        {
            objectToMove = null;
            ChangeInteractionState(false);
        }
    }
}
