/*
 * Turns a person to face the door, then plays one combined clip that inflates the vest and exits
 * onto a raft. Start records target as chosenExit and clears the aisles. On idle frames, the
 * person first rotates until within 5 degrees of the door's facing, then takes the door when free
 * and triggers the clip. While the clip plays, the vest blend shape goes from 100 to 0. The first
 * idle frame after it marks the vest inflated, frees the door and sets completed.
 */
using UnityEngine;
using UnityEngine.AI;



public class InflateAndExitFLDoorOnRaftBehavior : ElevaidBehavior
{


    private bool isRotating = false;

    private Door door;
    private bool completeAfterMoving = false;
    private bool holdsDoor = false;
    private Animator myAnimator;
    private string animationName;

    private Person myPerson;
    private SkinnedMeshRenderer lifeVestNeck;



    void Start()
    {
        completed = false;
        completeAfterMoving = false;
        // Rotation is the first stage, so the door is never taken before the person faces it.
        isRotating = true;


        door = GameObject.Find(target).GetComponent<Door>();
        myAnimator = GetComponent<Animator>();
        myAnimator.enabled = true;
        myPerson = GetComponent<Person>();

        animationName = "InflateAndExitOnRaft";

        myPerson.chosenExit = target;
        myPerson.currentAisles.Clear();

        Transform lifeVestNeckT = transform.Find("Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/LifeVest");
        if (lifeVestNeckT)
        {
            lifeVestNeck = lifeVestNeckT.GetComponent<SkinnedMeshRenderer>();
        }
    }

    void Update()
    {
        AnimatorStateInfo stateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);

        if (stateInfo.IsName(animationName))
        {
            completeAfterMoving = true;
            if (lifeVestNeck)
            {
                if (stateInfo.normalizedTime > 0.33f && stateInfo.normalizedTime < 0.66f)
                {
                    lifeVestNeck.SetBlendShapeWeight(0, (100f - (((myAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime - 0.33f) / 0.33f) * 100f)));
                }
                else if (stateInfo.normalizedTime > 0.6f)
                {
                    lifeVestNeck.SetBlendShapeWeight(0, 0f);
                }
            }
        }
        else if (!stateInfo.IsName("TurnOnSpot") && !myAnimator.IsInTransition(0))
        {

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
            else if (isRotating)
            {
                RotateAndExit();
            }
            else if (door.free)
            {
                door.free = false;
                // holdsDoor records that this person took the door, so SafelyDestroy releases it
                // only then.
                holdsDoor = true;
                myAnimator.SetTrigger(animationName);
            }
        }
    }

    void RotateAndExit()
    {

        // The angle is signed. Large turns are left to the Animator's Direction parameter, and
        // small ones are applied directly.
        float angle = Utils.FloorAngle(transform.rotation, door.transform.rotation);

        // With an angle of 60 the turn is animated through Direction = 60. With 20 the transform
        // rotates by 20 at once. Within ±5 the rotation stage ends.
        if (angle > 40 || angle < -40)
        {
            isRotating = true;
            myAnimator.SetFloat("Direction", angle);
        }
        else if (angle > 5 || angle < -5)
        {
            isRotating = true;
            myAnimator.SetFloat("Direction", 0);
            transform.Rotate(new Vector3(0, angle, 0));
        }
        else
        {
            isRotating = false;
            myAnimator.SetFloat("Direction", 0);
        }
    }

    override public void SafelyDestroy()
    {
        if (!completed)
        {
            // If the behaviour is cut short, the vest is still marked inflated and its blend shape
            // is zeroed, whatever stage had been reached.
            myPerson.hasInflatedLiveVest = true;
            if (lifeVestNeck)
            {
                lifeVestNeck.SetBlendShapeWeight(0, 0f);
            }
            if (holdsDoor)
            {
                door.free = true;
            }
        }
        base.SafelyDestroy();
    }
}
