/*
 * Turns a person toward a door and, once facing it, claims the door and plays the exit animation.
 * Unlike EnterFLDoorBehavior, isRotating starts true, so the turn happens without holding the
 * door. A person waits on the door's free flag only once aligned. Update acts only when the
 * animator is out of the exit state, out of the turn-on-spot state and not in a transition. The
 * flag is taken just before the exit trigger and released after the animation or in SafelyDestroy.
 */
using UnityEngine;

public class ExitFLDoorOnRaftBehavior : ElevaidBehavior {

    private bool completeAfterMoving;
    private bool isRotating;

    private Door door;
    private Animator myAnimator;
    private Person myPerson;
    private string animationName;


    void Start() {
        completed = false;
        completeAfterMoving = false;
        isRotating = true;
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
        if (!currentState.IsName(animationName)) {
            if (!myAnimator.GetCurrentAnimatorStateInfo(0).IsName("TurnOnSpot") && !myAnimator.IsInTransition(0)) {
                if (completeAfterMoving) {
                    door.free = true;
                    completed = true;
                } else if (isRotating) {
                    RotateAndExit();
                } else if (door.free) {
                    door.free = false;
                    myAnimator.SetTrigger(animationName);
                    completeAfterMoving = true;
                }
            }
        }
    }

    void RotateAndExit() {
        float deltaRotation = Utils.FloorAngle(transform.rotation, door.transform.rotation);
        // Above 40 degrees the turn is animated through Direction. From 5 to 40 degrees, for
        // example 20, the body is snapped by that angle. Within 5 degrees rotation ends and Update
        // moves on to the door.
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
        }
    }

    public override void SafelyDestroy() {
        // The door is held only between claiming it and completion, which is exactly when
        // completeAfterMoving is set and completed is not.
        if (!completed && completeAfterMoving) {
            door.free = true;
        }
        base.SafelyDestroy();
    }
}
