using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/*
    Desc: Behavior for stepping on the aisle from the seat block. 
*/
public class StepOnAisleBehavior : ElevaidBehavior {

    bool completeAfterMoving;
    Person person;
    bool freeAisleLock;
    Animator myAnimator;
    string direction;
    int directionMultiplier;
    string animationName;
    NavMeshObstacle navMeshObstacle;
    GameObject myCube;
    float adjustmentTime;
    Vector3 startPosition;
    Quaternion startRotation;
    bool isStartingToMove;

    // Use this for initialization
    void Start()
    {
        completed = false;
        completeAfterMoving = false;
        freeAisleLock = false;
        navMeshObstacle = GetComponent<NavMeshObstacle>();
        person = GetComponent<Person>();
        myAnimator = GetComponent<Animator>();
        myAnimator.enabled = true;
        // The step goes toward the side with no neighbouring seat; a person in a middle seat is
        // sent to the right.
        if (person.GetSeatOnLeft() == null)
        {
            direction = "Left";
            directionMultiplier = -1;
        }
        else
        {
            direction = "Right";
            directionMultiplier = 1;
        }
        if (target == "Backward")
        {
            animationName = "StepOn" + direction + "AisleBackFacing";
        }
        else
        {
            animationName = "StepOn" + direction + "AisleFrontFacing";
        }

        startPosition = transform.position;
        startRotation = transform.rotation;
        adjustmentTime = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isStartingToMove)
        {
            AnimatorStateInfo state = myAnimator.GetCurrentAnimatorStateInfo(0);

            // Animation is complete. Destroy cube, set aisle free and conclude this animation.
            if (!state.IsName(animationName) && !myAnimator.IsInTransition(0))
            {
                if (completeAfterMoving)
                {
                    Destroy(myCube);
                    person.UnLockAisle();
                    completed = true;
                }
                else if (person.IsNearbyAisleFree())
                {
                    // Raycast in such a way that we hit also persons, no trigger colliders and not this object. 
                    int onlyPersonMask = 1 << LayerMask.NameToLayer("Person");
                    int onlySelectablePersonMask = 1 << LayerMask.NameToLayer("SelectablePerson");
                    int targetMask = onlyPersonMask | onlySelectablePersonMask;
                    Debug.DrawRay(transform.position + new Vector3(0.0f, 0.8f, 0.05f), directionMultiplier *
                        transform.right * 0.75f, Color.red, 0.5f);
                    Debug.DrawRay(transform.position + new Vector3(0.0f, 0.8f, -0.15f), directionMultiplier *
                        transform.right * 0.75f, Color.green, 0.5f);
                    Debug.DrawRay(transform.position + new Vector3(0.0f, 0.8f, -0.35f), directionMultiplier *
                        transform.right * 0.75f, Color.blue, 0.5f);
                    if (!Physics.Raycast(transform.position + new Vector3(0.0f, 0.8f, 0.05f),
                        directionMultiplier * transform.right, 0.75f, targetMask) &&
                        !Physics.Raycast(transform.position + new Vector3(0.0f, 0.8f, -0.15f),
                        directionMultiplier * transform.right, 0.75f, targetMask) &&
                        !Physics.Raycast(transform.position + new Vector3(0.0f, 0.8f, -0.35f),
                        directionMultiplier * transform.right, 0.75f, targetMask))
                    {
                        // There is still space on the aisle.
                        StartMoving();
                    }
                    else
                    {
                        SetIdleVariant();
                        AdjustPositionAndRotationOnSeat();
                    }
                }
                else
                {
                    SetIdleVariant();
                    AdjustPositionAndRotationOnSeat();
                }
                // The early return skips the aisle lerp below while the person is still waiting on
                // the seat.
                return;
            }
        }

        // When the step is in progress, lerp the position towards aisle so that the motion looks better.
        if (!isStartingToMove && !myAnimator.IsInTransition(0))
        {
            transform.position = new Vector3(Mathf.Lerp(transform.position.x, 0.0f,
                myAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime), transform.position.y, transform.position.z);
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
        else if (rand < 35)
        {
            myAnimator.SetInteger("IdleVariant", 2);
        }
        else if (rand < 50)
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
        adjustmentTime += Time.deltaTime;

        transform.position = Vector3.Lerp(startPosition, person.GetCurrentSeat().gameObject.transform.position,
            adjustmentTime);
        transform.rotation = Quaternion.Lerp(startRotation, person.GetCurrentSeat().gameObject.transform.rotation,
            adjustmentTime);
    }

    void StartMoving()
    {
        isStartingToMove = true;
        // After this flag is set, early destruction must release the aisle lock and destroy the
        // cube.
        freeAisleLock = true;
        // Claim this aisle so no one else goes through it. 
        person.LockNearbyAisle();

        GameObject stepCube = GameObject.Find("StepCube");
        // Instantiate the block that blocks other people from going on onto the aisle
        myCube = Instantiate(stepCube, transform.position + new Vector3(directionMultiplier * 0.5f,1,0),
            Quaternion.identity);
            myCube.transform.parent = stepCube.transform.parent;
        // Change nav mesh obstacle enabled to true.
        navMeshObstacle.enabled = true;
        // Whether moving backward or not could have an effect on the animation, too. 
        if (target == "Backward")
        {
            myAnimator.SetBool("Backwards", true);
        }
        else
        {
            myAnimator.SetBool("Backwards", false);
        }

        myAnimator.SetInteger("IdleVariant", 0);

        StartCoroutine(StartAnimation());
    }

    IEnumerator StartAnimation()
    {
        // Wait until seatblock idle has been entered, then set OnSeatBlock to false and then turn the step on.
        while (!myAnimator.GetCurrentAnimatorStateInfo(0).IsName("IdleOnSeatBlockStill"))
        {
            yield return null;
        }
        myAnimator.SetBool("OnSeatBlock", false);
        myAnimator.SetTrigger("SideStep" + direction);    // Right | Left

        // Wait until the step animation has started, then clear the seat assignment. 
        while (!myAnimator.GetCurrentAnimatorStateInfo(0).IsName(animationName))
        {
            yield return null;
        }
        isStartingToMove = false;
        // The seat is released only once the step state is running, so nobody takes it earlier.
        person.AssignSeat(null);
        completeAfterMoving = true;
        myAnimator.SetInteger("IdleVariant", 0);
    }

    public override void SafelyDestroy()
    {
        myAnimator.SetInteger("IdleVariant", 0);
        
        // If we got out of animation, that may have been because character got removed from the simulation.
        // Better check here that we clean up the animator.
        if (freeAisleLock)
        {
            Destroy(myCube);
            person.UnLockAisle();
            // completeAfterMoving is false while the coroutine has not yet reached the step state;
            // the person is still treated as having left the seat.
            if (!completeAfterMoving)
            {
                // Animation was out on the aisle, so just set it to be on the aisle already.
                myAnimator.SetBool("OnSeatBlock", false);
                person.AssignSeat(null);
            }
        }

        base.SafelyDestroy();
    }
}
