/*
 * Keeps a target transform on or inside a closed loop of points. Each frame it casts a ray from
 * the average of the points toward a dummy transform. It moves the target to the dummy, or, if the
 * dummy lies beyond the loop, to where that ray first meets an edge line. The target's rotation
 * blends from the nearest point's rotation toward the dummy's. The dummy can also be turned to
 * face away from a reference point. The midpoint and the edge-based blend distance are cached in
 * Start and recomputed every frame in the editor.
 */
using UnityEngine;

[ExecuteInEditMode] 
public class NearestPointTransform : MonoBehaviour 
{
    public Transform dummy;
    public Transform target;
    public Transform[] points;
    /// <summary>
    /// Average of all point positions and the origin of the clamping ray, set by CalcMidPoint.
    /// </summary>
    private Vector3 midPoint;
    /// <summary>
    /// Half the shortest edge of the closed loop; MidRotation blends over this distance.
    /// </summary>
    private float minDistance;
    public Transform referencePoint;

	// Use this for initialization
	void Start () 
    {
        CalcMidPoint();
        CalcMinDistance();
    }

    private void Update() 
    {
        // Pins the dummy to x = 0 in its parent's space, so it moves only in the local y-z plane.
        dummy.localPosition = new Vector3(0, dummy.localPosition.y, dummy.localPosition.z);

        // Keeps the cache current while points are moved in the editor; in a player build the
        // values from Start stay.
        if (Application.isEditor) 
        {
            CalcMidPoint();
            CalcMinDistance();
        }
        for (int i = 0; i < points.Length; ++i)
        {
            Debug.DrawLine(points[i].position, points[(i + 1) % points.Length].position);
        }
        for (int i = 0; i < points.Length; ++i)
        {
            Debug.DrawLine(midPoint, points[i].position);
        }
        Debug.DrawLine(midPoint, dummy.position);
        
        Vector3 finalPosition = Vector3.zero;
        for (int i = 0; i < points.Length; ++i)
        {
            Vector3 intersection;
            // Intersects the ray from the midpoint through the dummy with the infinite line
            // through point i and point i+1, wrapping back to point 0.
            bool found = LineLineIntersection(out intersection, midPoint, dummy.position - midPoint, points[i].position, points[(i + 1) % points.Length].position - points[i].position);
            // If the dummy is nearer the midpoint than this edge line, the dummy's own position is
            // used, so a dummy inside the loop is not pushed outward.
            if (Vector3.Distance(midPoint, dummy.position) < Vector3.Distance(midPoint, intersection)) 
            {
                intersection = dummy.position;
            }
            if (found)
            {
                // Vector3.zero doubles as "nothing chosen yet"; the hit nearest the midpoint is
                // kept, which for a convex loop is where the ray leaves it.
                if (finalPosition == Vector3.zero || Vector3.Distance(midPoint, intersection) < Vector3.Distance(midPoint, finalPosition))
                {
                    finalPosition = intersection;
                }
            }
        }
        if (finalPosition == Vector3.zero ) 
        {
            finalPosition = dummy.position; 
        }
        target.position = finalPosition;
        target.rotation = MidRotation(finalPosition);
        
        if (referencePoint)
        {
            // This runs after MidRotation has read dummy.rotation, so the target sees the new
            // facing only on the next frame.
            dummy.rotation = Quaternion.LookRotation(target.position - referencePoint.position);
        }

    }

    private Quaternion MidRotation(Vector3 pos)
    {
        Transform tr = points[0];
        for (int i = 1; i < points.Length; ++i)
        {
            if (Vector3.Distance(points[i].position, pos) < Vector3.Distance(tr.position, pos))
                tr = points[i];
        }

        // The blend weight is the distance to the nearest point over minDistance, clamped to 0..1.
        // With a shortest edge of 2, minDistance is 1, so a point 0.5 away gives a half blend and
        // 1 or more gives the dummy's rotation.
        return Quaternion.Lerp(tr.rotation, dummy.rotation, Mathf.InverseLerp(0, minDistance, Vector3.Distance(pos, tr.position)));
    }

    private void CalcMidPoint() 
    {
        midPoint = points[0].position;
        for (int i = 1; i < points.Length; ++i)
        {
            midPoint += points[i].position;
        }
        midPoint = midPoint / points.Length;
    }

    private void CalcMinDistance() 
    {
        // Starts from edge 0-1, then takes edges 1-2 up to the last-to-first wrap, so at least two
        // points are needed.
        minDistance = Vector3.Distance(points[0].position, points[1].position);
        for (int i = 1; i < points.Length; ++i)
        {
            minDistance = Mathf.Min(minDistance, Vector3.Distance(points[i].position, points[(i + 1) % points.Length].position));
        }
        minDistance = minDistance * 0.5f;
    }

    public static bool LineLineIntersection(out Vector3 intersection, Vector3 linePoint1,
        Vector3 lineVec1, Vector3 linePoint2, Vector3 lineVec2)
    {
        intersection = Vector3.zero;

        Vector3 lineVec3 = linePoint2 - linePoint1;
        Vector3 crossVec1and2 = Vector3.Cross(lineVec1, lineVec2);
        Vector3 crossVec3and2 = Vector3.Cross(lineVec3, lineVec2);

        // This is zero when both lines lie in one plane; the cross product's length below rules
        // out parallel lines.
        float planarFactor = Vector3.Dot(lineVec3, crossVec1and2);

        //is coplanar, and not parrallel
        if (Mathf.Abs(planarFactor) < 0.0001f
                && crossVec1and2.sqrMagnitude > 0.0001f)
        {
            float s = Vector3.Dot(crossVec3and2, crossVec1and2)
            / crossVec1and2.sqrMagnitude;
            intersection = linePoint1 + (lineVec1 * s);
            return Vector3.Angle(lineVec1, intersection - linePoint1) < 90;
        }
        return false;
    }
    
}
