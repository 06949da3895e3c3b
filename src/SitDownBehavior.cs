/*
 * Sits a character down by setting the animator's Seated flag and waiting for the sit clip to
 * finish, then marks the person seated and the behavior completed.
 */
using UnityEngine;

/*
    Desc: Behavior for sit down. 
*/
public class SitDownBehavior : ElevaidBehavior {
    
    bool completeAfterMoving;
    Person myCharacter;
    bool hasClipToPlay;
    Animator animator;
    string animationName;

    // Use this for initialization
    void Start()
    {
        completed = false;
        completeAfterMoving = false;
        myCharacter = GetComponent<Person>();
        animator = GetComponent<Animator>();
        animator.enabled = true;
        // The OnSeatBlock flag chooses which clip name Update waits on.
        if (animator.GetBool("OnSeatBlock"))
        {
            animationName = "SitDownOnSeatBlock";
        }
        else
        {            
            animationName = "SitDownOnAisle";
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animationName) && !animator.IsInTransition(0))
        {
            if (completeAfterMoving)
            {
                myCharacter.isSeated = true;
                completed = true;
            }
            else
            {
                // First idle frame: request the sit. Completion waits for a later frame when the
                // animator is again outside the chosen clip and not in transition.
                animator.SetBool("Seated", true);
                completeAfterMoving = true;
            }
        }
    }
}
