/*
 * Keeps a standing or seated person in idle animations and settles them onto their seat. During
 * the first second, or a short window after becoming visible, it keeps the person still and blends
 * the local pose toward the seat origin. After that it checks the player's floor distance at
 * intervals. Beyond noAnimDistance it turns the Animator off. Within range it turns it back on,
 * picks a random IdleVariant that depends on seated and bracing state, and snaps the local pose
 * back if it drifted. SafelyDestroy resets IdleVariant to 0.
 */
using UnityEngine;
using System;

public class IdleBehavior : ElevaidBehavior
{

    // +++ Animator +++
    private Animator myAnimator;
	private ASLocomotion locomotion; // animation control

    private Transform user;
    private float timeFromStart;
    private Person person;
    private Vector3 startPosition;
    private Quaternion startRotation;
    private Seat currentSeat;
    /// <summary>
    /// This is true only for a Passenger whose personalization marks it as a child. Seated children
    /// sit 0.1 higher on the seat.
    /// </summary>
    private bool isChild;
    private Transform myTransform;

    // Use this for initialization
    void Start () {
        myTransform = GetComponent<Transform>();
        myAnimator = GetComponent<Animator>();
        myAnimator.enabled = true;
        locomotion = new ASLocomotion(myAnimator);
        person = GetComponent<Person>();
        isChild = false;
        if (person is Passenger) {
            PassengerPersonalizationManager passengerPersonalization = GetComponent<PassengerPersonalizationManager>();
            if(passengerPersonalization != null && passengerPersonalization.child)
            {
                isChild = true;
            }
        }
        user = GameObject.FindGameObjectWithTag("Player").transform;
        timeFromStart = 0;
        startPosition = myTransform.localPosition;
        startRotation = myTransform.localRotation;
        currentSeat = person.GetCurrentSeat();
    }
	
	// Update is called once per frame
	void Update () {
        if (timeFromStart > 1)
        {
            timeFromStart += Time.deltaTime;
            // The check runs only on frames where the hundredths count is a multiple of 25, such
            // as 1.25 giving 125. Frames can step past such values, so the checks are spaced
            // irregularly.
            if ((int)(timeFromStart * 100) % 25 == 0) {
                float distanceFromUser = Utils.FloorDistance(user.position, myTransform.position);
                
                if (distanceFromUser > SimulationManager.simulationManagerInstance.noAnimDistance)
                {
                    // The Animator is not switched off during a transition, so the blend in
                    // progress completes.
                    if (myAnimator.enabled && !myAnimator.IsInTransition(0)) {
                        myAnimator.enabled = false;
                    }
                } else
                {
                    if ( !myAnimator.enabled ) {
                        myAnimator.enabled = true;
                    }


                    if(!person.isSeated) {
                        // Range excludes 75, so standing people get variant 1 with 10/75, 4 with
                        // 5/75, 7 with 10/75, and -1 with the remaining 50/75.
                        int rando = UnityEngine.Random.Range(0, 75);

                        if (rando < 10)
                        {
                            myAnimator.SetInteger("IdleVariant", 1);
                        }
                        else if (rando < 15)
                        {
                            myAnimator.SetInteger("IdleVariant", 4);
                        }
                        else if (rando < 25)
                        {
                            myAnimator.SetInteger("IdleVariant", 7);
                        }
                        else
                        {
                            myAnimator.SetInteger("IdleVariant", -1);
                        }




                    }
                    else if ( !person.isBracing) {
                        // Seated people who are not bracing draw out of 200. Variants 1 to 6 get
                        // 5, 20, 10, 10, 20 and 5 values, and -1 gets the remaining 130.
                        int rando = UnityEngine.Random.Range(0, 200);
                        if (rando < 5)
                        {
                            myAnimator.SetInteger("IdleVariant", 1);
                        }
                        else if (rando < 25)
                        {
                            myAnimator.SetInteger("IdleVariant", 2);
                        }
                        else if (rando < 35)
                        {
                            myAnimator.SetInteger("IdleVariant", 3);
                        }
                        else if (rando < 45)
                        {
                            myAnimator.SetInteger("IdleVariant", 4);
                        }
                        else if (rando < 65)
                        {
                            myAnimator.SetInteger("IdleVariant", 5);
                        }
                        else if (rando < 70) {
                            myAnimator.SetInteger("IdleVariant", 6);
                        }
                        else
                        {
                            myAnimator.SetInteger("IdleVariant", -1);
                        }
                    }
                    // Seats in row 0 are never repositioned, here or in the first-second blend.
                    if ( currentSeat != null  && currentSeat.row != 0 ) {
                        // The snap happens only if the local z has drifted more than 0.0005 from
                        // the seat.
                        if (Mathf.Abs(myTransform.localPosition.z) > 0.0005f)
                        {
                            if (person.isSeated && isChild)
                            {
                                myTransform.localPosition = new Vector3(0, 0.1f, 0);
                            }
                            else
                            {
                                myTransform.localPosition = Vector3.zero;
                            }
                            myTransform.localRotation = Quaternion.identity;
                        }
                    }
                }
            }
        }
        else
        {
            // During the first second, timeFromStart is also the lerp weight. After 0.5 s the pose
            // is halfway from the captured start to the seat target.
            timeFromStart += Time.deltaTime;
            locomotion.Do(0f, 0f);

            if (currentSeat != null && currentSeat.row != 0)
            {
                if (person.isSeated && isChild)
                {
                    myTransform.localPosition = Vector3.Lerp(startPosition, new Vector3(0, 0.1f, 0), timeFromStart);
                }
                else
                {
                    myTransform.localPosition = Vector3.Lerp(startPosition, Vector3.zero, timeFromStart);
                }
                myTransform.localRotation = Quaternion.Lerp(startRotation, Quaternion.identity, timeFromStart);
            }
        }
    }

    /// <summary>
    /// Switching the Animator on and setting the timer to 0.8 restarts a 0.2-second blend from the
    /// current local pose.
    /// </summary>
    void OnBecameVisible() {
        myAnimator.enabled = true;
        timeFromStart = 0.8F;
        startPosition = myTransform.localPosition;
        startRotation = myTransform.localRotation;
    }

    override public void SafelyDestroy()
    {
        if (myAnimator && myAnimator.enabled)
        {
            // The Animator is checked first because an off Animator could be left disabled by the
            // distance check.
            myAnimator.SetInteger("IdleVariant", 0);
        }
        base.SafelyDestroy();
    }
}
