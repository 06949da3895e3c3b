/*
 * Holds a person in place until one of two things happens. Either a boolean condition evaluated
 * against target holds, or, when there is no condition, target parsed as whole seconds has passed.
 * The first second stops locomotion and, for a passenger waiting on DoorIsOpen, sets
 * HesitatingAtExit. Later frames only cull the animator by distance from the player.
 */
using UnityEngine;

public class WaitBehavior : ElevaidBehavior {

    private bool isPassenger;
    private Animator animator;
    private ASLocomotion locomotion;
    private Transform user;

    private float timeFromStart;
    private int secondsToWait;

    void Start() {
        completed = false;
        animator = GetComponent<Animator>();
        animator.enabled = true;
        locomotion = new ASLocomotion(animator);
        user = GameObject.FindGameObjectWithTag("Player").transform;
        timeFromStart = 0f;

        Passenger pass = GetComponent<Passenger>();
        if (pass) {
            isPassenger = true;
        } else {
            isPassenger = false;
        }
        if(booleanConditionType==null){
            // With no condition, target must be an integer string or int.Parse throws. With a
            // condition, -1 marks that no timeout applies.
            secondsToWait = int.Parse(target);
        }else{
            secondsToWait = -1;
        }
    }

    void Update() {
        timeFromStart += Time.deltaTime;
        // The two tests are independent, since && binds tighter than ||. With target "3",
        // completed is set on the first frame after 3 s; with "0" it is set on the first frame.
        // Once set, completed stays true.
        if (booleanConditionType!=null && BooleanCondition.Evaluate(booleanConditionType, GetComponent<Person>(), target) ||
            secondsToWait>-1 && secondsToWait<timeFromStart) {
            completed = true;
        }
        if (timeFromStart > 1f) {
            float distance = Utils.FloorDistance(user.transform.position, transform.position);
            if (distance > SimulationManager.simulationManagerInstance.noAnimDistance && !animator.IsInTransition(0)) {
                animator.enabled = false;
            } else {
                animator.enabled = true;
            }
        } else {
            locomotion.Do(0, 0);
            if(isPassenger && booleanConditionType is Schemas.AtomicBooleanConditionType && ((Schemas.AtomicBooleanConditionType)booleanConditionType).Name==Schemas.AtomicBooleanConditionNameType.DoorIsOpen) {
                animator.SetBool("HesitatingAtExit", true);
            }
        }
    }

    public override void SafelyDestroy() {
        animator.SetBool("HesitatingAtExit", false);
        base.SafelyDestroy();
    }
}
