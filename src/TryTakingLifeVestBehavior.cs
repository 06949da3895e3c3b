using UnityEngine;

/*
    Desc: Behavior for trying to take a life vest. 
*/
public class TryTakingLifeVestBehavior : ElevaidBehavior {
    
    bool completeAfterMoving;
    Animator myAnimator;
    Person myPerson;

    // Use this for initialization
    void Start()
    {
        completed = false;
        myAnimator = GetComponent<Animator>();
        myAnimator.enabled = true;
        myAnimator.SetInteger("IdleVariant", 0);
        myPerson = GetComponent<Person>();
        completeAfterMoving = false;
    }

    // Update is called once per frame
    void Update()
    {
        AnimatorStateInfo state = myAnimator.GetCurrentAnimatorStateInfo(0);
        // Completion needs the try state to be entered and then a later frame that is not in
        // transition.
        if (state.IsName("TryTakingLifeVest"))
        {
            completeAfterMoving = true; // Trying to reach it is completion success.
        }
        else if (state.IsName("SitDownOnSeatBlock") || state.IsName("SitDownOnAisle"))
        {
            myPerson.isSeated = true;
        }
        else if (!myAnimator.IsInTransition(0))
        {
            if (completeAfterMoving)
            {
                completed = true;
            }
            // If person is not yet seated, let's sit down first. Otherwise let's go to the next part.
            else if (!myPerson.isSeated)
            {
                myAnimator.SetBool("Seated", true);
            }
            else
            {
                myAnimator.SetTrigger("TryTakingLifeVest");
            }
        }
    }

    public override void SafelyDestroy()
    {      
        base.SafelyDestroy();
    }
}
