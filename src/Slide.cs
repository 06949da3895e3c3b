/*
 * Deploys an evacuation slide attached to a door and keeps the deployed slide tilted toward the
 * terrain. Update starts the DeploySlide coroutine once deployingRequested and deployable are both
 * true, and logs the change through SimulationManager runtime events. The coroutine plays a
 * pre-cover animation for wing doors, triggers the slide animation and polls until it is fully
 * deployed. It then enables the collider and records the slide's width and height before setting
 * deployed. From then on Update rotates the slide toward the angle whose sine is the drop to the
 * terrain divided by the slide width.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Schemas;

public class Slide : MonoBehaviour {
	public Queue<SlideStatusEventType> statusEventQueue;
	public bool deployable;
	public bool deployingRequested;
	public bool deployed;
	public bool free;
	public GameObject slideGameObject;

	private bool completeAfterAnimation = false;
	private Animator slideAnimator;
	private AudioSource myAudioSource;
	private GameObject slideCollider;
	private const float slideHeight = 0.75f; // hardcoded
	private bool isDeploying;
	private float slideWidth, slideY, prevAlphaX;
	private Transform terrain;
	private bool isOnWings;

	#region MonoBehaviors

	void Start()
	{
		myAudioSource = GetComponent<AudioSource>();

		deployable = false;
		deployed = false;
		deployingRequested = false;
		free = true;
		isOnWings = GetComponent<Door>().isOnWings;
		prevAlphaX = 0.0f;

		// slide game object would be empty for door whose slide is not deployable
		if (slideGameObject) {
			slideAnimator = slideGameObject.GetComponent<Animator>();
			slideCollider = slideGameObject.transform.Find("SlideCollider").gameObject;
		}
	}

	void Update()
	{
		// slide game object would be empty for door whose slide is not deployable
		if (slideAnimator) {
			if (deployed) {
				if (!terrain) {
					terrain = GameObject.Find("TerrainAttachedObjects").transform;
				}

				float alphaYandA = slideY - slideHeight;
				
				float alphaYAbsolute = alphaYandA - terrain.transform.position.y;

				// For example, slideY 3.75 and terrain y 0 give a drop of 3.0; with a width of 6
				// the target angle is asin(0.5), about 0.524 radians.
				float alphaX = Mathf.Asin(alphaYAbsolute / slideWidth);

				float rotateX = alphaX - prevAlphaX;
				if (rotateX > 0.0001f || rotateX < -0.0001f) {
					// Min caps only upward steps, at 0.005 radians (about 0.29 degrees) per frame,
					// so the example above takes about 105 frames, while downward steps apply in
					// one go. The step is converted from radians to degrees for Rotate.
					rotateX = Mathf.Min(rotateX, 0.005f); // do not rotate abruptly
					slideGameObject.transform.Rotate(new Vector3(1.0f, 0.0f, 0.0f), (rotateX * 180.0f / Mathf.PI), Space.Self);
					prevAlphaX += rotateX;
				}
			} else if (deployingRequested && deployable && !isDeploying) {
				// isDeploying is not cleared in this class, so the coroutine starts at most once
				// per slide.
				isDeploying = true;
				// using runtime event queue to track deploying status of current slide
				SimulationManager.simulationManagerInstance.EnqueueRuntimeEvent(gameObject, "waiting to deploy", "slide", false);
				SimulationManager.simulationManagerInstance.EnqueueRuntimeEvent(gameObject, "deploying", "slide", true);

				StartCoroutine(DeploySlide());
			}
		}
	}

	#endregion

	#region Slide Deployment

	IEnumerator DeploySlide()
	{
		if (isOnWings) { // this is the "slide pre-cover"
			Transform slidePre; // its full name is slide-pre-cover
			if (name.EndsWith("L") || name.Contains("Left")) { // left side
				slidePre = transform.FindChild("SlidePreLeft");
			} else { // right side
				slidePre = transform.FindChild("SlidePreRight");
			}

			if (slidePre) {
				slidePre.GetComponent<Renderer>().enabled = true;
				slidePre.GetComponent<Animator>().SetTrigger("StartDeploy");
				if (myAudioSource) {
					myAudioSource.loop = false;
					myAudioSource.clip = Resources.Load<AudioClip>("Sounds/Plane/SlideDeployment");
					myAudioSource.Play();
				}

				yield return new WaitForSeconds(1.5f);
			}
		}

		slideAnimator.SetTrigger("StartDeploy");

		if (myAudioSource) {
			myAudioSource.loop = false;
			myAudioSource.clip = Resources.Load<AudioClip>("Sounds/Plane/SlideDeployment");
			myAudioSource.Play();
		}

		// Polls layer 0 every 0.2 seconds until the animator reports the SlideFullyDeployed state.
		while (!slideAnimator.GetCurrentAnimatorStateInfo(0).IsName("SlideFullyDeployed")) {
			yield return new WaitForSeconds(0.2f);
		}

		deployed = true;

		if (slideCollider) {
			slideCollider.SetActive(true);
		}

		slideWidth = slideGameObject.GetComponent<Renderer>().bounds.size.x;
		// keep slide Y location to avoid tilt "two-ended" slides
		slideY = slideGameObject.transform.position.y;

		SimulationManager.simulationManagerInstance.EnqueueRuntimeEvent(gameObject, "deploying", "slide", false);
	}

	#endregion
}
