/*
 * Drives an Animator's look-at IK toward the main camera and blinks a blend shape at random
 * intervals. Update fades lookAlpha in or out depending on whether the camera is within view, and
 * eases three per-part factors toward lookMode's values. OnAnimatorIK multiplies those factors
 * into the look-at weights.
 */
using UnityEngine;
using System.Collections;

public class SightManager : MonoBehaviour {
	
	public LookMode lookMode;
	public SkinnedMeshRenderer skinMesh;
	private Animator animator;
	private Transform target;
	[Range(0,1)]
	public float bodyWeight = 0.02f, headWeight = 0.5f;
	public int blinkShapeNum;
	public bool lookAtTarget;
	private float lookAlpha;
	private float motionTime = 0.7f;
	public bool fastBlink;
	private Transform transform;

	/// <summary>
	/// Holds the easing factors for body, head and eyes, in that order. Body mode drives all three
	/// toward 1, Head drops the body, and Eyes keeps only the eyes.
	/// </summary>
	private float[] lookModeAlphas = new float[3];
	
	public enum LookMode {Body, Head, Eyes};

	void Awake() {
		transform = GetComponent<Transform>();
	}
	
	void Start () {
		animator = GetComponent<Animator>();
		StartCoroutine(BlinkAnim());
		target = Camera.main.transform;
		if(lookAtTarget) lookAlpha = 1;
	}
	
	float blinkTime = 4;

	bool targetInSight = true;
	void Update() {
		
		//InSight
		if(lookAtTarget && target != null) {
			Vector3 direction = target.position-transform.position;
			direction.y = 0;
			
			float targetAngle = Vector3.Angle(transform.forward, direction);
			
			// Eyes mode sees within 45 degrees of forward and the other modes within 100. A camera
			// 60 degrees to the side is in sight for Head but not for Eyes.
			if((lookMode == LookMode.Eyes && targetAngle < 45) || (lookMode != LookMode.Eyes && targetAngle < 100)) targetInSight = true;
			else targetInSight = false;
		}
		
		if(lookAtTarget && targetInSight && lookAlpha<1) {
			// With motionTime 0.7 a full fade takes 0.7 seconds. Overshoot past 0 or 1 is absorbed
			// because Mathf.SmoothStep clamps its input.
			lookAlpha += Time.deltaTime/motionTime;
		} else if(!lookAtTarget || !targetInSight) {
			if(lookAlpha>0) lookAlpha -= Time.deltaTime/motionTime;
		}
		
		
		// At 60 fps this is about 0.067, closing roughly 7% of the remaining gap each frame.
		float easyVel = Time.deltaTime*4;
		switch(lookMode) {
		case LookMode.Body:
			lookModeAlphas[0] = Mathf.Lerp(lookModeAlphas[0], 1, easyVel);
			lookModeAlphas[1] = Mathf.Lerp(lookModeAlphas[1], 1, easyVel);
			lookModeAlphas[2] = Mathf.Lerp(lookModeAlphas[2], 1, easyVel);
			break;
		case LookMode.Head:
			lookModeAlphas[0] = Mathf.Lerp(lookModeAlphas[0], 0, easyVel);
			lookModeAlphas[1] = Mathf.Lerp(lookModeAlphas[1], 1, easyVel);
			lookModeAlphas[2] = Mathf.Lerp(lookModeAlphas[2], 1, easyVel);
			break;
		case LookMode.Eyes:
			lookModeAlphas[0] = Mathf.Lerp(lookModeAlphas[0], 0, easyVel);
			lookModeAlphas[1] = Mathf.Lerp(lookModeAlphas[1], 0, easyVel);
			lookModeAlphas[2] = Mathf.Lerp(lookModeAlphas[2], 1, easyVel);
			break;
		}
	}
	
	void OnAnimatorIK() {
		if(target != null) {
			animator.SetLookAtWeight(Mathf.SmoothStep(0,1, lookAlpha), bodyWeight*lookModeAlphas[0], headWeight*lookModeAlphas[1], 1*lookModeAlphas[2], 0.5f);
			animator.SetLookAtPosition(target.position);
		}
	}
	
	IEnumerator BlinkAnim() {		
		while(true) {
			// Each blink closes over 0.1 s and reopens over 0.1 s, on the 0 to 100 blend-shape
			// scale.
			yield return new WaitForSeconds(Random.Range(2f, 10f)); 

			float alpha = 0;
			float phaseTime = 0.1f;
			while(alpha<1) {
				alpha += Time.deltaTime/phaseTime;
				skinMesh.SetBlendShapeWeight(blinkShapeNum, Mathf.SmoothStep(0,1,alpha)*100);
				yield return null;
			}
			while(alpha>0) {
				alpha -= Time.deltaTime/phaseTime;
				skinMesh.SetBlendShapeWeight(blinkShapeNum, Mathf.SmoothStep(0,1,alpha)*100);
				yield return null;
			}
		}
	}

}
