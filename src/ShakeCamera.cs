/*
 * Rotates this object's transform each LateUpdate by a Perlin-noise offset whose strength eases
 * toward Intensity; ToZero fades it out over given seconds. Awake publishes the component as the
 * static instance.
 */
using UnityEngine;
using static ASUtility;

public class ShakeCamera : MonoBehaviour {

	float magnitude = 1.0f;
	float velocity = 6.0f;
	Fader toZeroFader = new Fader(0.0f,Fader.Directions.up,1.0f);
	Quaternion addRotation = Quaternion.identity;
	
	static public ShakeCamera instance;
	
	float intensity;
	public float Intensity {
		get { return intensity; }
		set { intensity = value; }
	}
	float lerpIntensity;
	
	float savedIntensity;
	
	void Awake() {
		instance = this;
	}
	
	void LateUpdate () {
		
		UpdateCameraShake();
	}
	
	
	void UpdateCameraShake() {
		
		if (toZeroFader.IsFading) {
			// While fading, the intensity saved by ToZero is scaled by one minus the fader's
			// value.
			lerpIntensity = savedIntensity*(1.0f-toZeroFader.GetValue());
		}
		else if (lerpIntensity>intensity) {
			lerpIntensity = Mathf.Lerp(lerpIntensity,intensity,Time.deltaTime*3.0f);
		}
		else {
			lerpIntensity = Mathf.Lerp(lerpIntensity,intensity,Time.deltaTime*7.0f);
		}
		
		ApplyShake();
		
		toZeroFader.Update(Time.deltaTime);
	}
	
	public void ToZero(float seconds) {
		toZeroFader = new Fader(0.0f,Fader.Directions.up,seconds);
		toZeroFader.StartFading();
		// The current target is saved before zeroing, so the fade starts from it.
		savedIntensity = intensity;
		intensity = 0.0f;
	}
	
	public void ApplyShake () {
		if (magnitude>0.0f) {
		// Undoing last frame's offset first keeps shakes from accumulating and preserves rotation
		// set elsewhere.
		transform.localRotation = Quaternion.Inverse(addRotation)*transform.localRotation;
		
		// Noise minus 0.5 spans about ±0.5, so at intensity and magnitude 1, yaw swings about ±15
		// degrees, pitch ±30 and roll ±5.
		addRotation = Quaternion.AngleAxis(lerpIntensity*30.0f*magnitude*(Mathf.PerlinNoise(Time.time*velocity,0.0f)-0.5f),transform.up);	
		addRotation = Quaternion.AngleAxis(lerpIntensity*60.0f*magnitude*(Mathf.PerlinNoise(0.0f,Time.time*velocity)-0.5f),transform.right)*addRotation;			
		addRotation = Quaternion.AngleAxis(lerpIntensity*10.0f*magnitude*(Mathf.PerlinNoise(Time.time*velocity,Time.time*velocity)-0.5f),transform.forward)*addRotation;
	
		transform.localRotation = addRotation*transform.localRotation;
		}
	}
}
