using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
    Desc: Behavior for stepping sideways to the next seat.
*/
public class SideStepBehavior : ElevaidBehavior
{

    const float sideStepDuration = 1.0f;
    bool completeAfterMoving;
    Person person;
    Animator myAnimator;
    float movementDelay, timeSinceFree;
    Transform nextSeatTransform;
    bool useAnimation;
    float movementTime, adjustmentTime;
    Vector3 startPosition;
    Quaternion startRotation;
    float adjustmentMultiplier;
    bool animationRequested;
    CapsuleCollider myCapsuleCollider;
    float originalRadius;

    // Use this for initialization
    void Start()
    {
        completed = false;
        completeAfterMoving = false;
        animationRequested = false;
        person = GetComponent<Person>();
        myAnimator = GetComponent<Animator>();
        movementDelay = Random.Range(0.05f, 0.1f);
        // The adjustment rate is the inverse of the delay, capped at 5, so a 0.1 s delay gives 10
        // which is capped to 5.
        adjustmentMultiplier = Mathf.Min(1.0f / movementDelay, 5.0f);
        timeSinceFree = 0.0f;

        // Animation is not used if the player is farther away than a certain distance.
        Transform playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        float distance = Utils.FloorDistance(playerTransform.transform.position, transform.position);
        useAnimation = distance <= SimulationManager.simulationManagerInstance.noAnimDistance;
        myAnimator.enabled = useAnimation;

        movementTime = -1.0f;
        
        startPosition = transform.position;
        startRotation = transform.rotation;
        adjustmentTime = 0.0f;
        
        myCapsuleCollider = GetComponent<CapsuleCollider>();
        originalRadius = myCapsuleCollider.radius;
        // The collider is narrowed during the step so neighbouring seats do not collide; every
        // exit path restores originalRadius.
        myCapsuleCollider.radius = 0.1f;
    }

    // Update is called once per frame
    void Update()
    {
        if (useAnimation)
        {
            // A new step is only chosen when the side-step state is not playing, no transition is
            // in progress and no request is pending from the coroutine.
            if (!myAnimator.GetCurrentAnimatorStateInfo(0).IsName("SideStep" + target) &&
                !myAnimator.IsInTransition(0) && !animationRequested)
            {
                ChooseNextSeatOrComplete();
            }
        }
        else if (movementTime < 0.0f)
        {
            ChooseNextSeatOrComplete();
        }
        else
        {
            movementTime -= Time.deltaTime;
            // With a 1 s duration the lerp fraction goes from 0 to 1; movementTime can go below
            // zero on the last frame, so the fraction may slightly exceed 1.
            transform.position = Vector3.Lerp(startPosition, nextSeatTransform.position,
                (sideStepDuration - movementTime) / sideStepDuration);
            transform.rotation = Quaternion.Lerp(startRotation, nextSeatTransform.rotation,
                (sideStepDuration - movementTime) / sideStepDuration);

        }
     }

    private void ChooseNextSeatOrComplete()
    {
        if (completeAfterMoving)
        {
            myCapsuleCollider.radius = originalRadius;
            completed = true;
        }
        else
        {
            Seat nextSeat;
            if (target == "Right")
            {
                nextSeat = person.GetSeatOnRight();
            }
            else
            {
                nextSeat = person.GetSeatOnLeft();
            }

            // If there is no seat next to our seat (end of the row), nextSeat may be null.
            if (nextSeat == null)
            {
                // At the end of the row the behaviour never completes and keeps returning here
                // every frame.
                return;
            }

            if (nextSeat.free)
            {
                // The wait accumulates only while the next seat stays free, and is not reset when
                // it becomes occupied.
                timeSinceFree += Time.deltaTime;

                if (timeSinceFree >= movementDelay)
                {
                    if (useAnimation)
                    {
                        // Start animation. When done, complete this behavior.
                        myAnimator.SetInteger("IdleVariant", 0);
                        animationRequested = true;
                        StartCoroutine(StartAnimation(nextSeat));
                    }
                    else
                    {
                        // Do the step only scripted. 
                        startPosition = transform.position;
                        // A positive movementTime makes Update run the scripted lerp branch until
                        // it drops below zero.
                        movementTime = sideStepDuration;
                        completeAfterMoving = true;
                        // The seat is taken at the start of the scripted move, so another person
                        // sees it as occupied straight away.
                        person.AssignSeat(nextSeat);
                        nextSeatTransform = nextSeat.gameObject.transform;
                    }
                }
                else
                {
                    AdjustPositionAndRotationOnSeat();
                }
            }
            else
            {
                if (useAnimation)
                {
                    SetIdleVariant();
                }
                
                AdjustPositionAndRotationOnSeat();
            }
        }
    }
    
    void SetIdleVariant()
    {
        // Unless we see players close by, idle variants are useful usually not very much, so do it only sometimes.
        int rand = Random.Range(0, 100);
        if (rand < 20)
        {
            myAnimator.SetInteger("IdleVariant", 1);
        }
        else if (rand < 40)
        {
            myAnimator.SetInteger("IdleVariant", 2);
        }
        else if (rand < 60)
        {
            myAnimator.SetInteger("IdleVariant", 3);
        }
        else
        {
            myAnimator.SetInteger("IdleVariant", -1);
        }
    }

    void AdjustPositionAndRotationOnSeat()
    {
        // adjustmentTime is not clamped, but Lerp clamps its fraction, so the person settles
        // exactly on the seat.
        adjustmentTime += adjustmentMultiplier * Time.deltaTime;

        transform.position = Vector3.Lerp(startPosition, person.GetCurrentSeat().gameObject.transform.position,
            adjustmentTime);
        transform.rotation = Quaternion.Lerp(startRotation, person.GetCurrentSeat().gameObject.transform.rotation,
            adjustmentTime);
    }

    public override void SafelyDestroy()
    {
        myCapsuleCollider.radius = originalRadius;

        // If we got out of animation, that may have been because character got removed from the simulation.
        // Better check here that we clean up the animator properly.
        if (useAnimation)
        {
            myAnimator.SetInteger("IdleVariant", 0);
        }

        base.SafelyDestroy();
    }

    /// <summary>
    /// The trigger is only set from the still idle state, so the side step cannot start midway
    /// through an idle variant.
    /// </summary>
    IEnumerator StartAnimation(Seat nextSeat)
    {
        // Wait until the animation has entered idle. At this point the character will not do anything unless
        // commanded by its animation controller.
        while (!myAnimator.GetCurrentAnimatorStateInfo(0).IsName("IdleOnSeatBlockStill"))
        {
            yield return null;
        }

        myAnimator.SetTrigger("SideStep" + target);
        completeAfterMoving = true;
        animationRequested = false;
        person.AssignSeat(nextSeat);
    }
}
