/*
 * Keeps an injured or dead person in a knocked-out idle pose on or near their seat. During the
 * first second it clears Brace, keeps the person still and blends the local pose toward the seat
 * origin. After that, beyond half of noAnimDistance from the player, the Animator and LOD group
 * are switched off. Within range they are switched back on and, while IdleKO is still 0, a random
 * pose is chosen from health condition, crew membership and seat side. The seat pose is re-snapped
 * if it drifted.
 */
using UnityEngine;
using System;
using UnityEngine.AI;

public class IdleKOBehavior : ElevaidBehavior
{

    // +++ Animator +++
    private Animator myAnimator;
	private ASLocomotion locomotion; // animation control

    private Transform user;
    private float timeFromStart;
    private Person person;
    private Vector3 startPosition;
    private Quaternion startRotation;

    Seat currentSeat;

    private LODGroup myLODGroup;
    private Transform myTransform;
    /// <summary>
    /// Seated children sit 0.1 higher on the seat, in both the initial blend and later snaps.
    /// </summary>
    private bool isChild;
    void Start()
    {
        myTransform = GetComponent<Transform>();
        myAnimator = GetComponent<Animator>();
        myAnimator.enabled = true;
        locomotion = new ASLocomotion(myAnimator);
        person = GetComponent<Person>();
        isChild = false;
        if (person is Passenger)
        {
            PassengerPersonalizationManager passengerPersonalization = GetComponent<PassengerPersonalizationManager>();
            if (passengerPersonalization != null && passengerPersonalization.child)
            {
                isChild = true;
            }
        }
        user = GameObject.FindGameObjectWithTag("Player").transform;
        timeFromStart = 0;
        startPosition = myTransform.localPosition;
        startRotation = myTransform.localRotation;
        currentSeat = person.GetCurrentSeat();
        myLODGroup = GetComponent<LODGroup>();
    }

	// Update is called once per frame
	void Update () {
        if (timeFromStart > 1)
        {
            float distanceFromUser = Utils.FloorDistance(user.transform.position, myTransform.position);
            // Knocked-out people use half the usual no-animation distance. An active transition
            // keeps the Animator running until it ends.
            if ( distanceFromUser > SimulationManager.simulationManagerInstance.noAnimDistance/2 && !myAnimator.IsInTransition(0))
            {

                myAnimator.enabled = false;
                if (myLODGroup)
                {
                    // The LOD group is optional and is switched together with the Animator.
                    myLODGroup.enabled = false;
                }
            }
            else {

                myAnimator.enabled = true;
                if (myLODGroup)
                {
                    myLODGroup.enabled = true;
                }
                // A pose is chosen only while IdleKO is still 0, so once set, the same pose
                // persists across frames and toggles.
                if (myAnimator.GetInteger("IdleKO") == 0) {
                    int rando = UnityEngine.Random.Range(0, 100);

                    if (healthCondition == Schemas.HealthConditionType.Dead)
                    {
                        // Dead crew members draw from 0 to 99 and get IdleKO 3, -3, 5 or -5 with
                        // 25 values each.
                        if (person is CrewMember)
                        {
                            if (rando < 25)
                            {
                                myAnimator.SetInteger("IdleKO", 3);
                            }
                            else if (rando < 50)
                            {
                                myAnimator.SetInteger("IdleKO", -3);
                            }
                            else if (rando < 75)
                            {
                                myAnimator.SetInteger("IdleKO", 5);
                            }
                            else
                            {
                                myAnimator.SetInteger("IdleKO", -5);
                            }
                        }
                        else
                        {
                            // Dead non-crew people get 3 for 0 to 14, -3 for 15 to 29, ±4 for 30
                            // to 69, 5 for 70 to 84, and -5 for 85 to 99.
                            if (rando < 15)
                            {
                                myAnimator.SetInteger("IdleKO", 3);
                            }
                            else if (rando < 30)
                            {
                                myAnimator.SetInteger("IdleKO", -3);
                            }
                            else if (rando < 70)
                            {
                                // The sign of pose 4 comes from the seat side: positive for a
                                // seated person on a left seat or a central seat nearer the right,
                                // negative otherwise.
                                if (person.isSeated && (person.IsOnLeftSeat() || person.IsOnCentralSeatCloserToRight()))
                                {
                                    myAnimator.SetInteger("IdleKO", 4);
                                }
                                else
                                {
                                    myAnimator.SetInteger("IdleKO", -4);
                                }
                            }
                            else if (rando < 85)
                            {
                                myAnimator.SetInteger("IdleKO", 5);
                            }
                            else
                            {
                                myAnimator.SetInteger("IdleKO", -5);
                            }
                        }
                    }
                    else
                    {
                        // Anyone not Dead gets IdleKO 1 or 2, with 50 values each.
                        if (rando < 50)
                        {
                            myAnimator.SetInteger("IdleKO", 1);
                        }
                        else
                        {
                            myAnimator.SetInteger("IdleKO", 2);
                        }
                    }
                }
                // Seats in row 0 are never repositioned. Others snap back when the local z drifts
                // past 0.0005.
                if ( currentSeat != null && currentSeat.row != 0 ) {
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
        else
        {
            // Brace is cleared on every frame of the first second, so the pose can leave a bracing
            // state.
            myAnimator.SetBool("Brace", false);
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
                // The rotation is blended toward identity with timeFromStart as the weight. Once
                // that weight reaches 1, the rotation equals the seat's.
                myTransform.localRotation = Quaternion.Lerp(startRotation, Quaternion.identity, timeFromStart);
            }
        }
    }

    void OnBecameVisible() {
        myAnimator.enabled = true;
        // The timer is set back to 0.5 without capturing the pose again. The blend resumes halfway
        // between the Start pose and the seat target.
        timeFromStart = 0.5F;
    }

    override public void SafelyDestroy()
    {
        if (myAnimator.enabled)
        {
            myAnimator.SetInteger("IdleVariant", 0);
        }
        base.SafelyDestroy();
    }
}
