using UnityEngine;

/// <summary>
/// A step that plays an animator state as the user drags its slider: the state's time follows the
/// slider, and the step is done when the slider is full.
/// </summary>
public class AnimStateController : GenericController
{
    public string animatorState;
    public float maxAnimationStateTime = 1f;
    private Animator animator;

    void Awake()
    {
        Activated = false;
        animator = GetComponent<Animator>();
    }

    new void Update()
    {
        base.Update();
        Check();
    }

    private void Check()
    {
        if (activated && alpha > 0)
        {
            animator.Play(animatorState, 0, slider.alpha * maxAnimationStateTime);
            if (slider.alpha >= 1)
            {
                Activated = false;
                slider.pauseSpringEffect = true;
                isCorrect = true;
                if (Move3DObject.instance)
                    Move3DObject.instance.ReleaseTarget();
            }
        }
    }

    public override bool IsCorrect()
    {
        // Checks first so a full slider counts even before the next Update.
        Check();
        return isCorrect;
    }
}
