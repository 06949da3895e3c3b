/*
 * Takes a person out through an overwing exit and then has them inflate their life vest while
 * standing. Each frame it reads the Animator's base-layer state and does nothing while the exit
 * clip, a TurnOnSpot state or a transition is playing. When idle, it claims the door if free and
 * aligns the body onto the current seat over 0.2 seconds, then triggers the exit clip and drops
 * the seat. After that clip it triggers the inflation, drives the vest blend shape from 100 to 0,
 * and finally frees the door and sets completed. The door's free flag is shared with other
 * people's behaviours, so the claim and the release must pair up.
 */
using UnityEngine;
using System;
using UnityEngine.AI;



public class ExitOverwingDoorAndInflateBehavior : ElevaidBehavior
{


    /// <summary>
    /// Length in seconds of one alignment slide, and also the divisor that turns the remaining time
    /// into a 0..1 lerp fraction.
    /// </summary>
    private const float alignmentDuration = 0.2f;

    private bool isAligning = false;
    /// <summary>
    /// Set once the exit clip has been triggered, so the next idle frame starts the inflation
    /// instead of aligning again.
    /// </summary>
    private bool inflateAfterMoving = false;
    private float alignmentTime;
    private Door door;
    private Vector3 startPosition;
    private Quaternion startRotation;

    private string firstAnimationName;
    /// <summary>
    /// Set on every frame while the inflation state is current, so the first idle frame after it
    /// ends finishes the behaviour.
    /// </summary>
    private bool completeAfterMoving = false;
    private Animator myAnimator;
    private string secondAnimationName;

    private Person myPerson;
    private SkinnedMeshRenderer lifeVestNeck;



    void Start ()
    {
        completed = false;
        completeAfterMoving = false;
        inflateAfterMoving = false;


		door = GameObject.Find (target).GetComponent<Door> ();
        myAnimator = GetComponent<Animator>();
        myAnimator.enabled = true;
        myPerson = GetComponent<Person>();


        // Any target whose name contains an uppercase "L" gets the left-hand exit clip, and every
        // other name gets the right-hand one.
        if (target.Contains("L"))
        {
            firstAnimationName = "OverwingExitLeft";
        }
        else
        {
            firstAnimationName = "OverwingExitRight";
        }

        secondAnimationName = "InflateLifeVestStanding";


        // The vest mesh is optional: if this bone path is missing, lifeVestNeck stays null and all
        // blend-shape updates are skipped.
        Transform lifeVestNeckT = transform.Find("Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/LifeVest");
        if (lifeVestNeckT)
        {
            lifeVestNeck = lifeVestNeckT.GetComponent<SkinnedMeshRenderer>();
        }
    }

    void Update () {
        AnimatorStateInfo stateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);

        if (stateInfo.IsName(secondAnimationName))
        {
            completeAfterMoving = true;
            if(lifeVestNeck)
            {
                if (stateInfo.normalizedTime > 0.33f && stateInfo.normalizedTime < 0.66f)
                {
                    // Between 0.33 and 0.66 normalized time the weight falls linearly from 100 to
                    // 0; at 0.495 it is 100 - (0.165 / 0.33) * 100 = 50.
                    lifeVestNeck.SetBlendShapeWeight(0, (100f - (((myAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime - 0.33f) / 0.33f) * 100f)));
                }
                else if (stateInfo.normalizedTime > 0.6f)
                {
                    // The first branch already covers times below 0.66, so this branch holds the
                    // weight at 0 from 0.66 onward.
                    lifeVestNeck.SetBlendShapeWeight(0, 0f);
                }
            }
            
        }
        else if (!stateInfo.IsName(firstAnimationName) && !stateInfo.IsName("TurnOnSpot") && !myAnimator.IsInTransition(0))
        {
            // This branch runs only on idle frames. The flags are tested from the latest stage
            // back, so a finished stage is never redone.
            if (completeAfterMoving)
            {
                if (lifeVestNeck)
                {
                    lifeVestNeck.SetBlendShapeWeight(0, 0f);
                }

                myPerson.hasInflatedLiveVest = true;
                door.free = true;
                completed = true;

            }
            else if (inflateAfterMoving)
            {
                // These steps repeat on each idle frame until the Animator enters the inflation
                // state, so the trigger may be set more than once.
                myAnimator.SetBool("OnSeatBlock", false);
                myPerson.currentAisles.Clear();
                myPerson.chosenExit = target;
                myAnimator.SetTrigger("InflateLifeVest");
            }
            else if (isAligning)
            {
                if (alignmentTime > 0)
                {
                    // The fraction rises as alignmentTime counts down; with 0.05 s left out of 0.2
                    // it is (0.2 - 0.05) / 0.2 = 0.75.
                    transform.position = Vector3.Lerp(startPosition, myPerson.GetCurrentSeat().gameObject.transform.position, (alignmentDuration - alignmentTime) / alignmentDuration);
                    transform.rotation = Quaternion.Lerp(startRotation, myPerson.GetCurrentSeat().gameObject.transform.rotation, (alignmentDuration - alignmentTime) / alignmentDuration);

                    alignmentTime -= Time.deltaTime;
                }
                else
                {
                    // When the timer runs out, AlignAndExit measures again and starts another
                    // slide if the gap is still over 0.05.
                    AlignAndExit();
                }
            }
            else if (door.free) {
                // Taking the door here, before any movement, keeps other behaviours that check
                // free from starting through it at the same time.
                door.free = false;
                AlignAndExit();
            }
        }
    }

    /// <summary>
    /// Either starts a timed slide toward the seat's pose or, once within 0.05, triggers the exit
    /// clip and moves on to the inflation stage.
    /// </summary>
    void AlignAndExit()
    {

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
            if (floorDistance > 0.01)
            {
                // Gaps between 0.01 and 0.05 are closed by snapping to the seat's pose. Smaller
                // gaps are left as they are.
                transform.position = myPerson.GetCurrentSeat().gameObject.transform.position;
                transform.rotation = myPerson.GetCurrentSeat().gameObject.transform.rotation;
            }
            myAnimator.SetTrigger(firstAnimationName);
            // The seat assignment is dropped only here, because the alignment above still reads
            // GetCurrentSeat.
            myPerson.AssignSeat(null);
            inflateAfterMoving = true;

        }
    }

    /// <summary>
    /// If destroyed midway, the person is left in the post-exit state the exit had reached, and the
    /// door it took is released so others can use it.
    /// </summary>
    override public void SafelyDestroy()
    {
        // Each flag tested below is only ever set after this person took the door, so the door is
        // released only in that case.
        if (!completed)
        {
            if (inflateAfterMoving)
            {
                myAnimator.SetBool("OnSeatBlock", false);
                myPerson.currentAisles.Clear();
                myPerson.chosenExit = target;
                if (lifeVestNeck)
                {
                    lifeVestNeck.SetBlendShapeWeight(0, 0f);
                }
                myPerson.hasInflatedLiveVest = true;
            }
            if (isAligning || inflateAfterMoving || completeAfterMoving)
            {
                door.free = true;
            }
        }
        base.SafelyDestroy();
    }
}
