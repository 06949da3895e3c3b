/*
 * Moves a transform along a Catmull-Rom spline through this object's children, optionally starting
 * from the last child of a connected path. Initialize samples each segment 30 times into an
 * arc-length table, so GetSplineTransform can map alpha in 0..1 to distance along the curve rather
 * than to the spline parameter. SetTransform applies the chosen easing first. In the editor,
 * outside play mode, Update rebuilds the table and draws the path every frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraPath : MonoBehaviour
{
	public static CameraPath enabledSplineController;

	// control points in splines
	private Transform[] controlPoints;
	
	/// <summary>
	/// One entry per sample: x is the segment index, y the sample's end parameter and z the running
	/// distance up to that end.
	/// </summary>
	private Vector3[] distanceSum;
	private float totalDistance;
	
	private int stepsNum = 30;
	
	public CameraPath connectedCamaraPath;
	
	public bool autoDuration = true;
	public float duration = 1.0f;
	/// <summary>
	/// Auto duration is 0.7 of the total length, clamped below at 2.
	/// </summary>
	private float durationMultiply = 0.7f;
	public enum Transition {Linear,EaseIn,EaseOut,EaseInOut} ;
	public Transition transition;
	
	private Vector3 p0;
	private Vector3 p1;
	private Vector3 p2;
	private Vector3 p3;
	
	void Start() {
		
		Initialize();
		
	}
	
	/// <summary>
	/// EaseIn stretches the first half of SmoothStep over 0..1, so it starts slow and ends at full
	/// speed. EaseOut uses the second half, where alpha 0 gives (0.5-0.5)*2 = 0. Linear returns
	/// alpha unchanged.
	/// </summary>
	private float EaseAlpha(float alpha) {
		switch (transition)
				{
				case Transition.EaseIn:
						return Mathf.SmoothStep(0.0f, 1.0f, alpha*0.5f)*2.0f;
				case Transition.EaseOut:
						return (Mathf.SmoothStep(0.0f, 1.0f, alpha*0.5f+0.5f)-0.5f)*2.0f;
				case Transition.EaseInOut:
						return Mathf.SmoothStep(0.0f, 1.0f, alpha);
				default:
						return alpha;
				}
	}
	
	public void SetTransform(Transform transform,float alpha) {
		GetSplineTransform(EaseAlpha (alpha),ref transform);
	}
	
	void Update() {
		
		// Rebuilding only while editing outside play mode lets child moves in the scene update the
		// path live.
		if(!Application.isPlaying && Application.isEditor) {
		
			Initialize();
			
			DrawLines();
			
		}
		
	}
	
	public Quaternion GetControlPointSplineRotation(Transform controlPoint) {
	
		float tOffset = 0.1f;
		
		if(controlPoints!=null && controlPoints.Length>1) {
	
			int index = 0;
		
			// An index past the end means the node was not found, which gives identity.
			while(index<controlPoints.Length && controlPoints[index]!=controlPoint) {
				index++;	
			}
			
			// Takes the tangent between parameters 0 and 0.1 of the node's own segment. The last
			// node uses 0.9 to 1 of the segment ending at it, which GetSplinePosition reaches by
			// clamping the index.
			if(index<controlPoints.Length-1) {
				return Quaternion.LookRotation(GetSplinePosition(index,tOffset)-GetSplinePosition(index,0.0f));
			} else if(index == controlPoints.Length -1) {
				return Quaternion.LookRotation(GetSplinePosition(index,1.0f)-GetSplinePosition(index,1.0f - tOffset));
			} else {
				return Quaternion.identity;
			}
			
		} else {
			return Quaternion.identity;
		}
	}
	
	public Quaternion GetControlPointMidRotation(Transform controlPoint) {
		if(controlPoints!=null && controlPoints.Length>1) {
	
			int index = 0;
		
			// The scan stops one short so index+1 stays valid; an unmatched node, or the last
			// node, blends the last two rotations.
			while(index<controlPoints.Length-1 && controlPoints[index]!=controlPoint) {
				index++;	
			}
			
			return Quaternion.Lerp(controlPoints[index].rotation,controlPoints[index+1].rotation,0.5f);
		} else {
			return Quaternion.identity;
		}
	}
	
	void Initialize() {
		
		if(transform.childCount>0) {
			
			if(connectedCamaraPath!=null) {
				controlPoints = new Transform[transform.childCount+1];
				
				for(int i = 1; i < controlPoints.Length;i++) {
					controlPoints[i] = transform.GetChild(i-1);
				}
				
				// The connected path's last child becomes point 0, so both paths meet there.
				controlPoints[0] = connectedCamaraPath.transform.GetChild(connectedCamaraPath.transform.childCount - 1);
				
			} else {
				controlPoints = new Transform[transform.childCount];
				
				for(int i = 0; i < controlPoints.Length;i++) {
					controlPoints[i] = transform.GetChild(i);
				}
				
			}
		}
		
		if(controlPoints!=null && controlPoints.Length>1) {
			
			// Reallocated only when the control point count changes, since Update calls this every
			// editor frame.
			if(distanceSum==null || distanceSum.Length!=((controlPoints.Length-1)*stepsNum)) {
				distanceSum = new Vector3[(controlPoints.Length-1)*stepsNum];
			}
			
			totalDistance = 0.0f;
			
			for(int c = 0; c < controlPoints.Length-1;c++) {
				
				float tStep = 1.0f/(float)stepsNum;
				float t = 0.0f;
				
				while(t<1.0f) {
					
					// Picks the sample slot within the segment from t, so t 0.5 with 30 steps is
					// slot 15.
					int index = c*stepsNum+(int)(((float)stepsNum)*t);
					
					distanceSum[index].x = (float)c;
					distanceSum[index].y = t+tStep;
					distanceSum[index].z = Vector3.Distance(GetSplinePosition(c,t),GetSplinePosition(c,t+tStep));
					totalDistance+=distanceSum[index].z;
					
					t+=tStep;
				}
				
			}
			
			for(int d = 0 ; d < distanceSum.Length;d++) {
				// Turns per-sample lengths into running totals, so z rises to totalDistance.
				distanceSum[d].z = distanceSum[d].z + (d>0 ? distanceSum[d-1].z : 0.0f);
			}
			
			// ensure that last one is the entire length of the spline
			distanceSum[distanceSum.Length-1].z = totalDistance;
			
		}
		
		if(autoDuration) {
			
			// A total of 10 gives 7, and a total of 2.5 gives 1.75, raised to 2. Mathf.Clamp tests
			// the minimum first, so a path shorter than 2 still gets 2.
			duration = Mathf.Clamp(totalDistance*durationMultiply,2.0f,totalDistance);
			
		}
		
	}
	
	void DrawLines() {

		if(controlPoints!=null && controlPoints.Length>1) {
			
			float tStep = 1.0f/(float)stepsNum;
			
			for(int c = 0; c < controlPoints.Length-1;c++) {
				
				float t = 0.0f;
				
				while(t<1.0f) {
					
					Debug.DrawLine(GetSplinePosition(c,t),GetSplinePosition(c,t+tStep));
					
					t+=tStep;
				}
			
			}
			
		}
		
		
	}
	
	/// <summary>
	/// Uniform Catmull-Rom returns p1 at t 0 and p2 at t 1, and p0 and p3 shape the tangents.
	/// </summary>
	Vector3 ReturnCatmullRom(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
	{
	     Vector3 a = 2.0F * p1;
	     Vector3 b = p2 - p0;
	     Vector3 c = 2.0F * p0 - 5.0F * p1 + 4 * p2 - p3;
	     Vector3 d = -p0 + 3.0F * p1 - 3.0F * p2 + p3;
	 
	     Vector3 pos = 0.5F * (a + (b * t) + (c * t * t) + (d * t * t * t));
	 
	     return pos;
	}
	
	Vector3 ComputePointOnCatmullRomCurve(float t,Vector3 a, Vector3 b, Vector3 c, Vector3 d)
	{
	    Vector3 position; 
    	position = new Vector3();
	    // Catmull-Rom
	    position = ((-0.5f*a) + (1.5f*b) - (1.5f*c) + (0.5f*d)) * (t*t*t) + 
	            ((1.0f*a) - (2.5f*b) + (2.0f*c) - (0.5f*d)) * (t*t) + 
	            ((-0.5f*a) + 0.5f*(c)) * t + 
	            (1.0f*b);
	    return position;
	}

	
	public void GetSplineTransform(float alpha,ref Transform target) {
		
		if(controlPoints == null || controlPoints.Length==0 || target == null) {
			return;
		}
		
		// Alpha becomes a distance. The scan finds the first sample whose running total reaches
		// it, then interpolates linearly between that sample and the previous one.
		alpha = Mathf.Clamp01(alpha);
		
		if(controlPoints.Length>1) {
			
			float distance = alpha*totalDistance;
			
			int i = 0;
			
			while(distance>distanceSum[i].z) {
				i++;
			}
			
			// slightly naive handle case of 2 which usually comes from connected splines
			if(controlPoints.Length<3) {
				Vector3 start = i>0 ? GetSplinePosition ((int)distanceSum[i-1].x,distanceSum[i-1].y) : GetSplinePosition(0,0.0f);
				Vector3 end = GetSplinePosition((int)distanceSum[i].x,distanceSum[i].y);
			
				Vector3 pos = Vector3.Lerp (start,end, Mathf.InverseLerp (i>0 ? distanceSum[i-1].z : 0.0f ,distanceSum[i].z,distance));
				target.position = pos;
				
				// With two control points, rotation blends their rotations by alpha rather than
				// following the curve.
				target.rotation = Quaternion.Lerp(controlPoints[0].rotation,controlPoints[1].rotation, alpha);
			} else {
				
				Vector3 start = i>0 ? GetSplinePosition ((int)distanceSum[i-1].x,distanceSum[i-1].y) : GetSplinePosition(0,0.0f);
				Vector3 end = GetSplinePosition((int)distanceSum[i].x,distanceSum[i].y);
			
				Vector3 pos = Vector3.Lerp (start,end, Mathf.InverseLerp (i>0 ? distanceSum[i-1].z : 0.0f ,distanceSum[i].z,distance));
				
				// Repeats the interpolation on the curve shifted one unit along each control
				// point's forward, giving a point to face toward.
				Vector3 lookStart = i>0 ? GetSplinePosition ((int)distanceSum[i-1].x,distanceSum[i-1].y,1.0f) : GetSplinePosition(0,0.0f,1.0f);
				Vector3 lookEnd = GetSplinePosition((int)distanceSum[i].x,distanceSum[i].y,1.0f);
				
				Vector3 posAhead = Vector3.Lerp (lookStart,lookEnd, Mathf.InverseLerp (i>0 ? distanceSum[i-1].z : 0.0f ,distanceSum[i].z,distance));
				
				target.position = pos;
				target.rotation = Quaternion.LookRotation(posAhead - pos);
				
			}
			
		} else {
			
			// A single control point pins the target to it.
			target.position = controlPoints[0].position;
			target.rotation = controlPoints[0].rotation;
		}
		
	}
	
	Vector3 GetSplinePosition(int index,float alpha,float forwardOffset = 0.0f) {
		
		int p = controlPoints.Length;
			
		// The segment index is clamped to 0..p-2, so a p2 always exists.
		index = Mathf.Clamp(index,0,p-2);
		
		int p0Index = Mathf.Clamp(index-1,0,p-1);
		int p1Index = Mathf.Clamp(index,0,p-1);
		int p2Index = Mathf.Clamp(index+1,0,p-1);
		int p3Index = Mathf.Clamp(index+2,0,p-1);
			
		// Absent end neighbours are mirrored: with four points, segment 0 uses points 1,0,1,2 and
		// segment 2 uses 1,2,3,2.
		if(index==0 && p>1) {
			p0Index = 1;
		}
			
		if(index==p-2 && p>1) {
			p3Index = p-2;
		}
			
		// forwardOffset shifts each point along its own forward axis before the curve is
		// evaluated.
		p0 = controlPoints[p0Index].position+controlPoints[p0Index].forward*forwardOffset;
		p1 = controlPoints[p1Index].position+controlPoints[p1Index].forward*forwardOffset;
		p2 = controlPoints[p2Index].position+controlPoints[p2Index].forward*forwardOffset;
		p3 = controlPoints[p3Index].position+controlPoints[p3Index].forward*forwardOffset;
		
		return ReturnCatmullRom(alpha, p0, p1, p2, p3);
	}
	
}
