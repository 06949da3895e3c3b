/*
 * Plays the idle state from a random point in its cycle so several agents don't move in step, and
 * fires animator triggers on request.
 */
using UnityEngine;

public class StandingAgent : MonoBehaviour
{
    public Animator animator;

    public string idleAnimName;

    public Transform centerPoint;

    #region unity events

    void Awake()
    {
        animator = GetComponent<Animator>();
        animator.Play(idleAnimName, 0, Random.Range(0f, 1f));
    }
    #endregion

    public void Animate(string trigger)
    {
        animator.SetTrigger(trigger);
    } // Animate
}
