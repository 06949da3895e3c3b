using UnityEngine;

/*
    Desc: Behavior for getting out of the brace position.
*/
public class UnbraceBehavior : ElevaidBehavior {
    
    bool completeAfterMoving;
    Animator myAnimator;
    string animationName;
    Person myPerson;

    // Use this for initialization
    void Start()
    {
        completed = false;
        completeAfterMoving = false;
        myAnimator = GetComponent<Animator>();
        myAnimator.enabled = true;
        myPerson = GetComponent<Person>();
        animationName = "KeepBracePosition";
    }

    // Update is called once per frame
    void Update()
    {
        // Leaving the brace state, for any reason, clears isBracing and completes once no
        // transition is in progress.
        if (!myAnimator.GetCurrentAnimatorStateInfo(0).IsName(animationName))
        {
            myPerson.isBracing = false;
            completeAfterMoving = true;
        }
        if (!myAnimator.IsInTransition(0))
        {
            if (completeAfterMoving)
            {
                completed = true;
            }
            else
            {
                // Brace is cleared on every non-transition frame until the brace state has been
                // left.
                myAnimator.SetBool("Brace", false);
            }
        }
    }

    public override void SafelyDestroy()
    {
        // If we got out of animation, that may have been because character got removed from the simulation.
        // Better check here that we clean up the animator properly.
        myAnimator.SetBool("Brace", false);
        myPerson.isBracing = false;

        base.SafelyDestroy();
    }
}
