using UnityEngine;

//Script de control de flujo para la secuencia de acciones sobre la puerta del boeing

public class BoeingOWInteractionManager : InteractionManager {

	void Awake ()
	{
		// Step order follows component order: TouchController first, then the two
		// AnimStateControllers in the order they sit on the GameObject.
		animator = GetComponent<Animator> ();

		steps = new Step[3];
		steps [0].controller = GetComponent<TouchController> ();
		steps [1].controller = GetComponents<AnimStateController> () [0];
		steps [2].controller = GetComponents<AnimStateController> () [1];

		lookModes = new SightManager.LookMode[3];
		lookModes [0] = SightManager.LookMode.Body;
		lookModes [1] = SightManager.LookMode.Head;
		lookModes [2] = SightManager.LookMode.Head;
			
		// -1 means no step is active until ActivateStepInteraction is called.
		activePhase = -1;
	}
}
