using UnityEngine;

public class PlaySound : StateMachineBehaviour {

    public enum State
    {
        Enter,
        Exit
    }

    public State moment = State.Enter;
    public AudioClip audioClip;

    //OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
    {
        // Each behaviour plays its clip at exactly one moment, either state enter or state exit.
        if (moment == State.Enter)
        {
            PlayAudio(animator);
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
    {
        if (moment == State.Exit)
        {
            PlayAudio(animator);
        }
    }

    /// <summary>
    /// Uses the VirtualAgent's shared audio source, so a new clip cuts off the one currently
    /// playing. The animator needs a VirtualAgent, and the source is assumed to be assigned.
    /// </summary>
    private void PlayAudio(Animator animator)
    {
        AudioSource source = animator.GetComponent<VirtualAgent>().audioObjects;
        if(source != null && source.isPlaying)
            source.Stop();
        source.clip = audioClip;
        source.Play();
    }
}
