/*
 * Sets the Continue trigger on each update once the attached state has played one full cycle.
 */
using UnityEngine;

public class AnimatorContinue : StateMachineBehaviour {
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (stateInfo.normalizedTime >= 1.0f) {
            animator.SetTrigger("Continue");
        }
    }
}
