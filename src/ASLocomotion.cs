using UnityEngine;

/// <summary>
/// Drives the locomotion blend of a person's animator: forward speed and turn direction in degrees.
/// </summary>
public class ASLocomotion
{
    private Animator animator;

    public ASLocomotion(Animator animator)
    {
        this.animator = animator;
    }

    public void Do(float speed, float direction)
    {
        animator.SetFloat("Speed", speed);
        animator.SetFloat("Direction", direction);
    }

    public void Stop()
    {
        Do(0f, 0f);
    }
}
