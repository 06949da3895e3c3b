/*
 * Base for procedure managers. Subclasses fill steps and lookModes, and callers move through the
 * procedure by step index, with one active step tracked in activePhase.
 */
using UnityEngine;
using System.Collections;

public class InteractionManager : MonoBehaviour
{

	[System.Serializable]
	public struct Step
	{
		public GenericController controller;
	}

	protected Step[] steps;

	protected SightManager.LookMode[] lookModes;

	protected Animator animator;

	protected int activePhase = -1;

	public void ActivateStepInteraction (int index)
	{
		// The previous step is deactivated before the new index is checked, so an out-of-range
		// index leaves activePhase on a deactivated step.
		if (activePhase != -1 && activePhase != index) {
			steps [activePhase].controller.Activated = false;
		}

		if (index >= 0 && index < steps.Length) {
				activePhase = index;
				steps [activePhase].controller.Reset (true, true);
				steps [activePhase].controller.Activated = true;
				Move3DObject.enableInteraction = true;
		}
	}

	public void ResetLookMode ()
	{
		GetComponent<SightManager> ().lookMode = SightManager.LookMode.Body;
	}

	public void SetLookMode (int i)
	{
		if (this.lookModes != null) {
			// With six modes, 9 clamps to mode 5 and -1 clamps to mode 0.
			i = Mathf.Clamp (i, 0, this.lookModes.Length - 1);
			GetComponent<SightManager> ().lookMode = this.lookModes [i];
		}
	}

	public void DeactivateActualStepInteracion (float delay = 0)
	{
		Move3DObject.enableInteraction = false;

		if (activePhase != -1) {
			// The delay applies only to non-touch controllers; a TouchController step is reset at
			// once.
			if (delay > 0 && (steps [activePhase].controller as TouchController) == null)
				StartCoroutine (DeactivateActualStepInteracionAsync (delay));
			else
				ResetActual (true);
		}
	}

	IEnumerator DeactivateActualStepInteracionAsync (float delay)
	{
		yield return new WaitForSeconds (delay);
		ResetActual (true);
	}

	public void DeactivateAllStepsInteracion ()
	{
		Move3DObject.enableInteraction = false;

		// Every step is released, but only the active one is marked inactive.
		for (int i = 0; i < steps.Length; i++) {
			steps [i].controller.Release ();
		}

		if (activePhase != -1) {
			steps [activePhase].controller.Activated = false;
		}
	}

	public void ResetActual (bool deactivateControl = true)
	{
		steps [activePhase].controller.Reset (false, deactivateControl);	
	}

	public void ActivateActual ()
	{
		steps [activePhase].controller.Activated = true;
	}

	public void Reset ()
	{
		if (steps != null) {			
			for (int i = 0; i < steps.Length; i++) {
				if (steps [i].controller != null)
					steps [i].controller.Reset (false, true);	
			}
		}
	}

	public bool IsStepCorrect ()
	{
		// The short-circuit keeps steps from being indexed while no step is active.
		return (activePhase != -1 && steps [activePhase].controller.IsCorrect ());
	}

	public GenericController ActiveController ()
	{
		if (activePhase >= 0 && activePhase < steps.Length) {
			return steps [activePhase].controller;
		} else {
			return null;
		}
	}
}
