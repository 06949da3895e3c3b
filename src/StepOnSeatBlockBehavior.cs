using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
    Desc: Behavior for stepping on the seat block from the aisle. 
*/
public class StepOnSeatBlockBehavior : ElevaidBehavior {

    bool completeAfterMoving;
    Passenger passenger;
    Animator myAnimator;
    Seat destinationSeat;
    string animationName;
    Vector3 startPos;
    Quaternion startRot;
    bool isStartingToMove;
    public float timeWaiting;

    // Use this for initialization
    void Start()
    {
        completed = false;
        completeAfterMoving = false;
        passenger = GetComponent<Passenger>();
        // The side is taken from the first aisle that is not full-width; if there is none, Find
        // returns null and this line throws.
        destinationSeat = passenger.GetSeatOnAisleOnSide(target, passenger.
            currentAisles.Find(x => x.aislePosition != Aisle.AislePosition.FullWidth).aislePosition);
        myAnimator = GetComponent<Animator>();
        myAnimator.enabled = true;
        if (passenger.IsFacedTowardsFront())
        {
            animationName = "StepOn" + target + "SeatBlockFrontFacing";
        }
        else
        {
            animationName = "StepOn" + target + "SeatBlockBackFacing";
        }
        timeWaiting = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        AnimatorStateInfo state = myAnimator.GetCurrentAnimatorStateInfo(0);
        // Animation is in progress, lerp
        if (state.IsName(animationName))
        {
            // Local position and rotation are lerped toward zero and identity, which assumes the
            // passenger is parented to the seat.
            transform.localPosition = Vector3.Lerp(startPos, Vector3.zero, myAnimator.GetCurrentAnimatorStateInfo(0).
                normalizedTime);
            transform.localRotation = Quaternion.Lerp(startRot, Quaternion.identity, myAnimator.GetCurrentAnimatorStateInfo(0).
                normalizedTime);
        }
        // Animation is not in progress, complete if animation is above, otherwise start the animation.
        else if (!isStartingToMove && !myAnimator.IsInTransition(0))
        {
            if (completeAfterMoving)
            {
                completed = true;
            }
            else if (destinationSeat.free)
            {
                // The seat is claimed before the coroutine starts, so it stops showing as free to
                // others.
                passenger.AssignSeat(destinationSeat);
                startPos = transform.localPosition;
                startRot = transform.localRotation;
                StartCoroutine(StartStep());
            }
            else
            {
                // timeWaiting is public and only counts the time spent waiting for an occupied
                // seat.
                timeWaiting += Time.deltaTime;
            }
        }
    }

    IEnumerator StartStep()
    {
        isStartingToMove = true;
        // Wait until idle has been entered, then set backwards bool in animator according to whether or not people are turning
        while (!myAnimator.GetCurrentAnimatorStateInfo(0).IsName("Locomotion.Idle"))
        {
            // The state is polled every 0.5 s, so starting the step can lag by up to half a
            // second.
            yield return new WaitForSeconds(0.5f);
        }
        if (passenger.IsFacedTowardsFront())
        {
            myAnimator.SetBool("Backwards", false);
        }
        else
        {
            myAnimator.SetBool("Backwards", true);
        }
        myAnimator.SetBool("OnSeatBlock", true);
        myAnimator.SetTrigger("SideStep" + target);    // Right | Left
        
        // Wait until the step animation has started. 
        while (!myAnimator.GetCurrentAnimatorStateInfo(0).IsName(animationName))
        {
            yield return new WaitForSeconds(0.5f);            
        }
        isStartingToMove = false;
        completeAfterMoving = true;
    }

    public override void SafelyDestroy()
    {
        // Row 0 seats are skipped when snapping a partly finished step back to the seat.
        if (!completed && passenger.currentSeat != null && passenger.currentSeat.row != 0)
        {
            transform.position = passenger.currentSeat.gameObject.transform.position;
        }

        base.SafelyDestroy();
    }
}
