/*
 * Marks a spot the user can stand at, distancePlace along the object's forward axis. In Start, the
 * nearest door decides whether the correct way out is to the right or the left.
 */
using UnityEngine;

public class PracticePlace : MonoBehaviour 
{
    [HideInInspector]
    public Transform transform;

    public Vector3 nearestDoorPosition;
    public PracticeManager.CorrectDirection correctDirection;
 
    [HideInInspector]
    public Vector3 placePosition;
    public float distancePlace = 1f;  

    private void Awake()
    {
        transform = GetComponent<Transform>();
        CalcPlacePosition();
    }
    
    private void CalcPlacePosition() 
    {
        if (!transform)
            transform = GetComponent<Transform>();

        // For example, a place at the origin facing +z with distancePlace 1 gives (0,0,1).
        placePosition = transform.position + transform.forward * distancePlace;
    }

	private void Start () 
    {
        nearestDoorPosition = PracticeManager.instance.GetNearestDoor(transform.position);

        float characterRight = Vector3.Dot(this.transform.right, (nearestDoorPosition - this.transform.position).normalized);

        // A positive dot means the door lies to the right; a door straight ahead or behind counts
        // as left.
        if (characterRight > 0)
        {
            correctDirection = PracticeManager.CorrectDirection.right;
        }
        else
        {
            correctDirection = PracticeManager.CorrectDirection.left;
        }
    }

    private void OnDrawGizmos()
    {
        // Recomputed here so the gizmo follows moves in the editor; the door line waits for play
        // mode because the door is only found in Start.
        CalcPlacePosition();
        if (Application.isPlaying)
            Debug.DrawLine(transform.position, nearestDoorPosition);
        Debug.DrawLine(transform.position, placePosition);
    }
}
