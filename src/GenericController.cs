/*
 * Base for interactive body controls. Setting Activated broadcasts StartInteraction or
 * StopInteraction to connectedObject, and Update eases alpha between 0 and 1 over motionTime
 * seconds for subclasses to weight their effects. While active, the slider's burnout flag is
 * copied. The first frame it is seen, an incorrect pose is reported to RuleEngineAI and
 * Move3DObject releases its target.
 */
using UnityEngine;

public class GenericController : MonoBehaviour {

	public bool activated;
	protected float alpha;
	protected float motionTime = 1;
	
	public GameObject connectedObject;
	
	public bool stayActive;
	
	/// <summary>
	/// Setting false with stayActive keeps activated true but still broadcasts StopInteraction;
	/// either way burnout is cleared.
	/// </summary>
	public bool Activated
	{
		get{return activated;}
		set
		{
			if(value == true)
			{
				activated = true;
				connectedObject.BroadcastMessage("StartInteraction", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				if(!stayActive)
					activated = false;
				connectedObject.BroadcastMessage("StopInteraction", SendMessageOptions.DontRequireReceiver);
			}
            burnout = false;
		}
	}
	
	public void StopUserInteraction()
	{
		connectedObject.BroadcastMessage("StopInteraction", SendMessageOptions.DontRequireReceiver);
	}
	
	public Transform target;
    public Transform rightTarget;

	public GenericSlider slider;
	protected bool burnout;
    protected bool isCorrect;

    public float targetDistance = 0.04f;

    public Schemas.ParticularInteractionType particularInteractionType;
	public void Release()
	{
		activated = false;
		connectedObject.BroadcastMessage("StopInteraction", SendMessageOptions.DontRequireReceiver);
	}

    /// <summary>
    /// Latches: once target comes within targetDistance of rightTarget, it stays correct until an
    /// immediate Reset. A targetDistance of zero or less skips the check.
    /// </summary>
    public virtual bool IsCorrect() {
        if (targetDistance > 0) {
            isCorrect = isCorrect || Vector3.Distance(target.position, rightTarget.position) <= targetDistance;
        }
        return isCorrect;
    }

    /// <summary>
    /// Limits burnout handling to once per burnout episode; it rearms when burnout clears.
    /// </summary>
    private bool notifiedBurnout = false;

	public void Update()
	{
		if(Activated && alpha < 1) alpha += Time.deltaTime / motionTime;
		else if(!Activated && alpha > 0) alpha -= Time.deltaTime / motionTime;

        if (burnout && !notifiedBurnout) {
            notifiedBurnout = true;
            if (!IsCorrect() && RuleEngineAI.instance && particularInteractionType != Schemas.ParticularInteractionType.None)
            {
                RuleEngineAI.instance.UserPerformedParticularInteraction(particularInteractionType);
            }
            Move3DObject.instance.ReleaseTarget();
        }
        else if (notifiedBurnout && !burnout) {
            notifiedBurnout = false;
        }

		// Copied after the handling above, so a new burnout is acted on the next frame.
		if(Activated) burnout = slider.burnout;
		
	}
	
	/// <summary>
	/// The immediate path resets connectedObject at once and is the only one that clears isCorrect.
	/// Otherwise ResetSmooth is broadcast, and deactivation waits motionTime seconds.
	/// </summary>
	public void Reset(bool immediate = false, bool deactivateControl = true)
	{
		if(immediate)
		{
			connectedObject.BroadcastMessage("Reset", SendMessageOptions.DontRequireReceiver);
			activated = false;
            isCorrect = false;
		}
		else
		{
			StartCoroutine(ResetAnim(deactivateControl));
		}
	}
	
	private System.Collections.IEnumerator ResetAnim(bool deactivateControl = true)
	{
		connectedObject.BroadcastMessage("ResetSmooth", SendMessageOptions.DontRequireReceiver);
		
		yield return new WaitForSeconds(motionTime);
		
		if(deactivateControl)
			activated = false;
	}
}
