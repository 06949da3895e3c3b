/*
 * Turns a person to face a door it has claimed, then plays the exit animation through that door.
 * Start finds the Door named by target and clears the person's aisles. Update acts only when the
 * animator is out of the exit state, out of the turn-on-spot state and not in a transition. The
 * door's free flag works as a lock: it is taken before turning, held through the animation, and
 * released on completion or in SafelyDestroy.
 */
using UnityEngine;

public class EnterFLDoorBehavior : ElevaidBehavior {

    private bool completeAfterMoving;
    private bool isRotating;

    private Door door;
    private Animator myAnimator;
    private Person myPerson;
    private string animationName;


    void Start() {
        completed = false;
        completeAfterMoving = false;
        isRotating = false;
        door = GameObject.Find(target).GetComponent<Door>();
        myAnimator = GetComponent<Animator>();
        myAnimator.enabled = true;
        myPerson = GetComponent<Person>();
        animationName = "ExitOnRaft";
        myPerson.chosenExit = target;
        myPerson.currentAisles.Clear();
    }

    void Update() {
        AnimatorStateInfo currentState = myAnimator.GetCurrentAnimatorStateInfo(0);
        // Waiting out the exit state, the turn state and any transition means each step begins
        // only after the animation started by the previous step has settled.
        if (!currentState.IsName(animationName)) {
            if (!myAnimator.GetCurrentAnimatorStateInfo(0).IsName("TurnOnSpot") && !myAnimator.IsInTransition(0)) {
                if (completeAfterMoving) {
                    door.free = true;
                    completed = true;
                } else if (isRotating) {
                    RotateAndExit();
				} else {
					if (door.free) {
						door.free = false;
						RotateAndExit();
					}
				}
            } 
        }
    }

    void RotateAndExit() {
		float deltaRotation = Utils.FloorAngle(transform.rotation, door.transform.rotation);
        // Errors beyond 40 degrees are turned by animation, with Direction carrying the signed
        // angle, for example 60. Errors from 5 to 40 degrees, for example 20, are snapped at once
        // with transform.Rotate, so the next call usually finds less than 5 degrees and fires the
        // exit trigger.
        if (deltaRotation > 40f || deltaRotation < -40f) {
            isRotating = true;
            myAnimator.SetFloat("Direction", deltaRotation);
        } else if (deltaRotation > 5f || deltaRotation < -5f) {
            isRotating = true;

            myAnimator.SetFloat("Direction", 0);
            transform.Rotate(new Vector3(0f, deltaRotation, 0f));
        } else {
            isRotating = false;
            myAnimator.SetFloat("Direction", 0);
            myAnimator.SetTrigger(animationName);
            completeAfterMoving = true;
        }
    }

    public override void SafelyDestroy() {
        // A person removed mid-exit releases the door it took.
        if (!completed && (isRotating || completeAfterMoving)) {
            door.free = true;
        }
        base.SafelyDestroy();
    }
}
