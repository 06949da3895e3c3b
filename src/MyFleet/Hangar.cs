/*
 * Orbits a camera anchor around the hangar aircraft, driven by swipe and pinch input while the
 * interface is in Hangar mode. Three normalized values hold the state: rotation sets the angle
 * around the vertical axis, groundDistance the height, and distance the spot between the inner and
 * outer spheres. Init resets them and sizes the inner sphere to the aircraft.
 */
using UnityEngine;

namespace MyFleet
{
	public class Hangar : MonoBehaviour 
	{
		public static Hangar instance;

		public Transform cameraPlace;

		[HideInInspector]
		public Transform transform;

		[Range(0, 1)]
		public float rotation;

		[Range(0, 1)]
		public float groundDistance;

		[Range(0, 1)]
		public float distance;

		public Transform inSphere;
		public Transform outSphere;

		public Aircraft aircraft;

		private float startRotation = 0.9f;
		private float startGroundDistance = 0.2f;
		private float startDistance = 0.5f;

		private Vector3 forward = Vector3.forward;
		private Vector3 up = Vector3.up;

		public AnimationCurve rotationSkew;
		public AnimationCurve forwardSkew;

		void Awake()
		{
			instance = this;
			this.transform = this.GetComponent<Transform>();
		}

		public void Init(Aircraft aircraft)
		{
			this.rotation = this.startRotation;
			this.groundDistance = this.startGroundDistance;
			this.distance = this.startDistance;
			
			this.inSphere.localScale = aircraft.dimensions * 1.3f;
		}
	
		void Update () 
		{
			if (!this.transform)
			{
				this.transform = this.GetComponent<Transform>();
			}

			if (InteractionManager.instance && InteractionManager.instance.interfaceStatus == InteractionManager.InterfaceStatus.Hangar)
			{

				if(Input.GetMouseButton(0) && !InteractionManager.instance.IsTouchingUI)
				{
					this.rotation += ViewpointController.instance.GetSwipe().x;
					this.groundDistance -= ViewpointController.instance.GetSwipe().y * 2f;

					if(this.rotation < 0)
					{
						// Wraps negatives into [0,1): -0.1 becomes 0.9, and the modulo wraps
						// values at or above 1.
						this.rotation = 1 + this.rotation;
					}

					this.rotation %= 1f;

					this.groundDistance = Mathf.Clamp01(this.groundDistance);
				}

				this.distance -= ViewpointController.instance.GetPitch() * 2f;
				this.distance = Mathf.Clamp01(this.distance);
			}

			// The inner radius blends between the sphere's half depth and half width, weighted by
			// rotationSkew at the current angle.
			float depthPosition = Mathf.Lerp(
				this.inSphere.localScale.z * 0.5f, 
				this.inSphere.localScale.x * 0.5f, 
				this.rotationSkew.Evaluate(this.rotation)
				);

			// Height runs from 3 to 23 units, so groundDistance 0.2 gives 7; rotation 0.25 turns
			// the offset 90 degrees.
			this.cameraPlace.position =  this.up * Mathf.Lerp(3f, 23f, this.groundDistance) + this.transform.position + Quaternion.AngleAxis(this.rotation * 360f, Vector3.up) * this.forward * Mathf.Lerp(depthPosition, this.outSphere.localScale.x*0.5f, this.distance);
			this.cameraPlace.rotation = Quaternion.LookRotation((this.transform.position - this.forward * this.forwardSkew.Evaluate(this.rotation)*6.27f) - this.cameraPlace.position);
		}
	}
}
