/*
 * Drives a character through opening a floor-level door, one phase per frame in Update. The first
 * frame starts the door, raises an "opening" event and sets isMoving. While isMoving holds, the
 * character turns toward the handle and OnAnimatorIK pins its right hand there. After isMoving
 * drops, one more frame closes the event, may request the slide and marks the behavior completed.
 */
using UnityEngine;

/*
    Desc: Behavior for opening a floor-level door.
*/
public class OpenFloorLevelDoorBehavior : ElevaidBehavior {

    bool isMoving;
    /// <summary>
    /// Armed together with isMoving so that the closing step runs exactly once, on the first frame
    /// after the movement phase ends.
    /// </summary>
    bool completeAfterMoving;
    Vector3 movingStart, movingStop;
    float movingTime;
    Animator passengerAnimator;
    Transform doorHandle;
    Door targetDoor;
    Slide targetSlide;

    // Use this for initialization
    void Start()
    {
        completed = false;
        isMoving = false;
        completeAfterMoving = false;
        targetDoor = GameObject.Find(target).GetComponent<Door>();
        targetSlide = targetDoor.GetComponent<Slide>();
        doorHandle = targetDoor.handTarget;
        passengerAnimator = GetComponent<Animator>();
        passengerAnimator.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (isMoving)
        {
            movingTime += Time.deltaTime;
            // The handle's x and z are combined with the character's own height, so the character
            // turns only about the vertical axis and does not tilt.
            transform.rotation = Quaternion.LookRotation(new Vector3(doorHandle.position.x, 
                transform.position.y, doorHandle.position.z) - transform.position);
            // Reads the door animator's current state every frame. With a 2.5 s state, movement
            // ends once movingTime passes 2.0 s.
            if (movingTime > 0.8f * targetDoor.doorAnimator.GetCurrentAnimatorStateInfo(0).length)
            {
                isMoving = false;
            }
        }
        else if (completeAfterMoving)
        {
            completeAfterMoving = false;
            SimulationManager.simulationManagerInstance.EnqueueRuntimeEvent(targetDoor.gameObject, "opening", "door",
                false);
            // The slide is requested for every door not on the wings, and for doors on the wings
            // only when the evacuation is not on water.
            if (!targetDoor.isOnWings || !SimulationManager.simulationManagerInstance.evacuationIsOnWater)
            {
                SimulationManager.simulationManagerInstance.EnqueueRuntimeEvent(targetSlide.gameObject, "waiting to deploy", "slide",
                    true);
                targetSlide.deployingRequested = true;
            }
            completed = true;
        }
        else if (!completed)
        {
            movingTime = 0.0f;
            // The door is started before isMoving is set, so the door's state length read on the
            // next frame belongs to its opening motion.
            targetDoor.StartOpeningFloorLevel();
            isMoving = true;
            SimulationManager.simulationManagerInstance.EnqueueRuntimeEvent(targetDoor.gameObject, "opening", "door",
                true);
            completeAfterMoving = true;
        }
    }

    /// <summary>
    /// Unity calls this during the animator's IK pass. Full weights make the right hand reach the
    /// handle exactly, but only while isMoving holds.
    /// </summary>
    void OnAnimatorIK()
    {
        if (isMoving)
        {
            passengerAnimator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1.0f);
            passengerAnimator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1.0f);
            if (doorHandle != null)
            {
                passengerAnimator.SetIKPosition(AvatarIKGoal.RightHand, doorHandle.position);

                // Unlike the body turn in Update, this direction keeps its vertical part, so the
                // hand also tilts toward the handle's height.
                var rotation = Quaternion.LookRotation(doorHandle.position - transform.position);
                passengerAnimator.SetIKRotation(AvatarIKGoal.RightHand, rotation);
            }
        }
    }
}
