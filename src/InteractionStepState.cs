using UnityEngine;

/// <summary>
/// On a state of a coach's animator: entering the state activates the interaction step it shows, or
/// asks for the next additional explanation of a demonstration.
/// </summary>
public class InteractionStepState : StateMachineBehaviour
{
    public int step = -1;
    public bool additionalExplanation;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (step >= 0)
            animator.GetComponent<VirtualAgent>().interactionManager.ActivateStepInteraction(step);
        if (additionalExplanation)
            ProceduresManager.instance.AdditionalExplanationAck();
    }
}
