/*
 * Sets up a fixed six-step life vest procedure in Awake from six AnimStateController components,
 * taken in their order on the object. Steps 0, 3, 4 and 5 use body sight, and steps 1 and 2 use
 * head sight.
 */
using UnityEngine;

public class LifeVestInteractionManager : InteractionManager
{

	void Awake ()
	{
		animator = GetComponent<Animator> ();

		steps = new Step[6];
		steps [0].controller = GetComponents<AnimStateController> () [0];
		steps [1].controller = GetComponents<AnimStateController> () [1];
		steps [2].controller = GetComponents<AnimStateController> () [2];
		steps [3].controller = GetComponents<AnimStateController> () [3];
		steps [4].controller = GetComponents<AnimStateController> () [4];
		steps [5].controller = GetComponents<AnimStateController> () [5];

		lookModes = new SightManager.LookMode[6];
		lookModes [0] = SightManager.LookMode.Body;
		lookModes [1] = SightManager.LookMode.Head;
		lookModes [2] = SightManager.LookMode.Head;
		lookModes [3] = SightManager.LookMode.Body;
		lookModes [4] = SightManager.LookMode.Body;
		lookModes [5] = SightManager.LookMode.Body;

		activePhase = -1;
	}
}
