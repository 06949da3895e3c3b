/*
 * Animator state behaviour that copies its activate flag into IKHandsController.instance, on
 * entering the state when state is Enter or on leaving it when state is Exit.
 */
using UnityEngine;

public class SetHandsIK : StateMachineBehaviour
{
	public State state = State.Enter;
	public bool activate = true;

	public enum State {Enter, Exit}

	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if(state == State.Enter) {
			IKHandsController.instance.activate = activate;
		}
	}

	public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if(state == State.Exit) {
			IKHandsController.instance.activate = activate;
		}
	}


}
