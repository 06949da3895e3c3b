/*
 * Takes a person out through an overwing exit with no vest step. It waits while the exit clip, a
 * TurnOnSpot state or a transition is playing. When idle, it claims the door if free, aligns the
 * body onto the current seat over 0.2 seconds, then triggers the exit clip and drops the seat. On
 * the first idle frame after the clip it frees the door, clears OnSeatBlock and the aisles,
 * records target as chosenExit, and sets completed. The alignment and the door claim work as in
 * the overwing-and-inflate behaviour.
 */
using UnityEngine;
using System;
using UnityEngine.AI;



public class ExitOverwingDoorBehavior: ElevaidBehavior
{


    /// <summary>
    /// Length in seconds of one alignment slide, and also the divisor for the lerp fraction.
    /// </summary>
    private const float alignmentDuration = 0.2f;

    /// <summary>
    /// Set as soon as the exit clip is triggered. The first idle frame after that ends the
    /// behaviour.
    /// </summary>
    private bool completeAfterMoving = false;
    private bool isAligning = false;
    private float alignmentTime;
    private Door door;
    private Animator myAnimator;
    private string animationName;


    private Person myPerson;

    private Vector3 startPosition;
    private Quaternion startRotation;
	// Use this for initialization
	void Start ()
    {
        completed = false;
        completeAfterMoving = false;


		door = GameObject.Find (target).GetComponent<Door> ();
        myAnimator = GetComponent<Animator>();
        myAnimator.enabled = true;
        myPerson = GetComponent<Person>();

        // Only an uppercase "L" in the target name selects the left-hand clip.
        if (target.Contains("L"))
        {
            animationName = "OverwingExitLeft";
        }
        else
        {
            animationName = "OverwingExitRight";
        }
        
    }
	
	// Update is called once per frame
	void Update ()
    {
        AnimatorStateInfo stateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);

        // While the exit clip is the current state, nothing here runs.
        if (!stateInfo.IsName(animationName))
        {
            if (!myAnimator.GetCurrentAnimatorStateInfo(0).IsName("TurnOnSpot") && !myAnimator.IsInTransition(0))
            {

                if (completeAfterMoving)
                {

                    // The door is released before the exit bookkeeping; the whole block runs once,
                    // because completed is set in the same frame.
                    door.free = true;
                    myAnimator.SetBool("OnSeatBlock", false);
                    myPerson.currentAisles.Clear();
                    myPerson.chosenExit = target;
                    completed = true;

                }
                else if (isAligning)
                {
                    if (alignmentTime > 0)
                    {
                        // The lerp fraction goes from 0 up toward 1 as alignmentTime counts down
                        // from 0.2.
                        transform.position = Vector3.Lerp(startPosition, myPerson.GetCurrentSeat().gameObject.transform.position, (alignmentDuration - alignmentTime) / alignmentDuration);
                        transform.rotation = Quaternion.Lerp(startRotation, myPerson.GetCurrentSeat().gameObject.transform.rotation, (alignmentDuration - alignmentTime) / alignmentDuration);

                        alignmentTime -= Time.deltaTime;
                    }
                    else {
                        AlignAndExit();
                    }
                }
                else if (door.free)
                {
                    // The door is claimed before alignment starts, so it stays held for the whole
                    // slide and the exit clip.
                    door.free = false;
                    AlignAndExit();
                }
            }
        }
    }

    /// <summary>
    /// Repeats timed slides until the floor distance to the seat is 0.05 or less, then snaps the
    /// remaining gap and triggers the exit.
    /// </summary>
    void AlignAndExit() {

        float floorDistance = Utils.FloorDistance(transform.position, myPerson.GetCurrentSeat().gameObject.transform.position);
        if (floorDistance > 0.05)
        {
            isAligning = true;
            alignmentTime = alignmentDuration;
            startPosition = transform.position;
            startRotation = transform.rotation;
        }
        else
        {
            isAligning = false;
            // Gaps between 0.01 and 0.05 are snapped. At 0.01 or below the current pose is kept.
            if (floorDistance > 0.01)
            {
                transform.position = myPerson.GetCurrentSeat().gameObject.transform.position;
                transform.rotation = myPerson.GetCurrentSeat().gameObject.transform.rotation;
            }
            myAnimator.SetTrigger(animationName);
            myPerson.AssignSeat(null);
            completeAfterMoving = true;

        }
    }

    /// <summary>
    /// The door is released if this person took it and the exit has not completed. The aisle and exit bookkeeping is applied
    /// only if the exit animation had already started.
    /// </summary>
    override public void SafelyDestroy()
    {
        if( !completed ) {
            if (completeAfterMoving)
            {
                myAnimator.SetBool("OnSeatBlock", false);
                myPerson.currentAisles.Clear();
                myPerson.chosenExit = target;
            }
            // Both flags imply that this person took the door, so other people's claims are never
            // released here.
            if (isAligning || completeAfterMoving)
            {
                door.free = true;
            }
        }
        base.SafelyDestroy();
    }
}
