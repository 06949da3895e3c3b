/*
 * On entering a state, sets the animator's playback speed to a random value between min and max.
 */
using UnityEngine;

namespace LaunchVest
{
    public class RandomizeSpeed : StateMachineBehaviour
    {
        public float min, max;
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.speed = Random.Range(min, max);
        }
    }
}
