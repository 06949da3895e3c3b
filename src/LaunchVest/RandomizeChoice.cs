/*
 * On entering a state, sets the animator's idle variant to 0, 1 or 2 at random.
 */
using UnityEngine;

namespace LaunchVest
{
    public class RandomizeChoice : StateMachineBehaviour
    {
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            int random = Random.Range(0, 3);
            animator.SetInteger("WhatIdle", random);
        }
    }
}
