using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class Slider2D : GenericSlider
{

    public Transform target;
    public Transform[] points;
	private Vector3 midPoint;
	private float minDistance;
	public Transform refTransform;

	private Vector3 startPosition;

	void Awake()
	{
		startPosition = handle.position;
		StopInteraction();
	}

	void Start() {
		CalcMidPoint();
		CalcMinDistance();
	}

	// Update is called once per frame
	void Update()
	{
		// alpha is not clamped: local z 4 gives 0.5. Local x is forced to 0.
		alpha = handle.localPosition.z/8;
		handle.localPosition = new Vector3(0, handle.localPosition.y, handle.localPosition.z);
		
		// In the editor the centre and edge distance are recomputed every frame so moved points
		// take effect. In the player this happens only at Start.
		if(Application.isEditor) {
			CalcMidPoint();
			CalcMinDistance();
		}
		
		for(int a=0; a<points.Length; a++) {
			Debug.DrawLine(points[a].position, points[(a+1)%points.Length].position);
		}
		
		for(int a=0; a<points.Length; a++) {
			Debug.DrawLine(midPoint, points[a].position);
		}

		Debug.DrawLine(midPoint, handle.position);
		
		
		Vector3 targetPosition = Vector3.zero;
		for(int a=0; a<points.Length; a++) {
			Vector3 intersection;
			// Casts a ray from midPoint through the handle against each edge line.
			bool intersect = LineLineIntersection(out intersection, midPoint, handle.position-midPoint, points[a].position, points[(a+1)%points.Length].position-points[a].position);
			// A handle that is nearer to midPoint than the edge stays where it is, so it is only
			// pulled back when outside.
			if(Vector3.Distance(midPoint, handle.position) < Vector3.Distance(midPoint, intersection)) intersection = handle.position;
			if(intersect) {
				// Vector3.zero means no candidate yet. The crossing closest to midPoint wins.
				if(targetPosition == Vector3.zero || Vector3.Distance(midPoint, intersection)<Vector3.Distance(midPoint, targetPosition)) {
					targetPosition = intersection;
				}
			}
		}
		
		// If no edge is crossed, the handle position is used unchanged.
		if(targetPosition == Vector3.zero) targetPosition = handle.position;

		CheckBurnout();
		target.position = targetPosition;
		target.rotation = MidRotation(targetPosition);

		//Rotation
		if(refTransform) handle.rotation = Quaternion.LookRotation(target.position-refTransform.position);
		
		handle.position = target.position;
		if(SpringEffect) handle.position = Vector3.Lerp(handle.position, startPosition, Time.deltaTime*5);
	}

	//Get the nearest point's rotation
	Quaternion MidRotation(Vector3 pos) {
		Transform nearestPoint = points[0];
		for(int a=1; a<points.Length; a++) {
			if(Vector3.Distance(points[a].position, pos) < Vector3.Distance(nearestPoint.position, pos)) nearestPoint = points[a];
		}
		// Gives the rotation of the nearest point, blended toward the handle rotation until the
		// distance reaches minDistance.
		return Quaternion.Lerp(nearestPoint.rotation, handle.rotation, Mathf.InverseLerp(0, minDistance, Vector3.Distance(pos, nearestPoint.position)));
    }

	//MidPoint for rotation purpose
	void CalcMidPoint() {
		// Needs at least one point. CalcMinDistance needs at least two.
		midPoint = points[0].position;
		for(int a=1; a<points.Length; a++) {
			midPoint += points[a].position;
		}
		midPoint /= points.Length;
	}

	void CalcMinDistance() {
		minDistance = Vector3.Distance(points[0].position, points[1].position);
		for(int a=1; a<points.Length; a++) {
			minDistance = Mathf.Min(minDistance, Vector3.Distance(points[a].position, points[(a+1)%points.Length].position));
		}
		// Half of the shortest edge: a shortest edge of 0.4 gives 0.2.
		minDistance *= 0.5f;
	}
	
	//Intersection

	/// Calculates the line-line intersection with line 1 starting at point 1 going in direction 1 and line 2 starting at point 2 going in direction 2. For convenience, the direction vectors do not need to be normalized. The intersection point can only be found is the lines are on the same plane (coplanar).
	/// Returns true if an intersection point was found (the lines are not parallel), in which case 'intersection' is set to this value.
	public static bool LineLineIntersection(out Vector3 intersection, Vector3 linePoint1, Vector3 lineVec1, Vector3 linePoint2, Vector3 lineVec2)
	{
		Vector3 diff = linePoint2 - linePoint1;
		Vector3 crossLineVec1 = Vector3.Cross(lineVec1, lineVec2);
		Vector3 crossDiff = Vector3.Cross(diff, lineVec2);
		
		float planarFactor = Vector3.Dot(diff, crossLineVec1);
		
		//is coplanar, and not parallel
		if(Mathf.Abs(planarFactor) < 0.0001f && crossLineVec1.sqrMagnitude > 0.0001f)
		{
			float s = Vector3.Dot(crossDiff, crossLineVec1) / crossLineVec1.sqrMagnitude;
			intersection = linePoint1 + (lineVec1 * s);
			// Counts only crossings ahead of linePoint1. When this returns false, intersection is
			// still set.
			return (Vector3.Angle(lineVec1, intersection-linePoint1)<90);
		}
		else
		{
			intersection = Vector3.zero;
			return false;
		}
	}

	void Reset() {
		handle.position = startPosition;
		pauseSpringEffect = false;
	}
	
	void ResetSmooth() {
		StartCoroutine(ResetSmoothAnimation());
	}

	IEnumerator ResetSmoothAnimation() {
		StopInteraction();
		Vector3 actualPos = handle.position;
		
		// This local alpha shadows the field, so the slider value is left untouched for the 1 s
		// animation.
		float alpha = 0;
		float time = 1f;
		while(alpha<1) {
			alpha += Time.deltaTime/time;
			if(alpha>1) alpha = 1;
			handle.position = Vector3.Lerp(actualPos, startPosition, Mathf.SmoothStep(0,1, alpha));
			yield return null;
		}
	}

	public void StopInteraction() {
		handle.gameObject.layer = LayerMask.NameToLayer("Hided");
	}

	public void StartInteraction() {
		handle.gameObject.layer = LayerMask.NameToLayer("Handler");
	}
}
