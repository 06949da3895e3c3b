/*
 * Plays a life-vest inflation clip chosen from the person's posture and drives the vest's blend
 * shape from 100 to 0 during the middle of the clip. When no transition is running and the clip
 * has not yet started, Update fires InflateLifeVest. The first idle frame after the clip has
 * played marks the vest inflated and sets completed. SafelyDestroy marks the vest inflated and
 * zeroes the blend shape if the behaviour ends early.
 */
using UnityEngine;

public class InflateLifeVestBehavior : ElevaidBehavior
{
    private bool completeAfterMoving = false;
    private Animator myAnimator;
    private string animationName;

    private Person myPerson;
    private SkinnedMeshRenderer lifeVestNeck;
    // Use this for initialization
    void Start()
    {
        completed = false;
        completeAfterMoving = false;


        myAnimator = GetComponent<Animator>();
        myAnimator.enabled = true;
        myPerson = GetComponent<Person>();

        // Being seated takes precedence over OnSeatBlock. The choice is made once in Start and is
        // not re-checked later.
        if (myPerson.isSeated)
        {
            animationName = "InflateLifeVestSeated";
        }
        else if (myAnimator.GetBool("OnSeatBlock"))
        {
            animationName = "InflateLifeVestOnSeatBlock";
        }
        else
        {
            animationName = "InflateLifeVestStanding";
        }

        Transform lifeVestNeckT = transform.Find("Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/LifeVest");
        if (lifeVestNeckT)
        {
            lifeVestNeck = lifeVestNeckT.GetComponent<SkinnedMeshRenderer>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        AnimatorStateInfo stateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);

        if (stateInfo.IsName(animationName))
        {
            completeAfterMoving = true;
            if(lifeVestNeck)
            {
                if (stateInfo.normalizedTime > 0.33f && stateInfo.normalizedTime < 0.66f)
                {
                    // The weight falls linearly from 100 at 0.33 normalized time to 0 at 0.66. At
                    // 0.4125 it is 100 - (0.0825 / 0.33) * 100 = 75.
                    lifeVestNeck.SetBlendShapeWeight(0, (100f - (((myAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime - 0.33f) / 0.33f) * 100f)));
                }
                else if (stateInfo.normalizedTime > 0.6f)
                {
                    lifeVestNeck.SetBlendShapeWeight(0, 0f);
                }
            }
        }
        else if (!myAnimator.IsInTransition(0))
        {
            if (completeAfterMoving)
            {
                if(lifeVestNeck)
                {
                    lifeVestNeck.SetBlendShapeWeight(0, 0f);
                }

                myPerson.hasInflatedLiveVest = true;
                completed = true;

            }
            else
            {
                // The trigger is set on each idle frame until the Animator enters the chosen
                // state, so it may be set more than once.
                myAnimator.SetTrigger("InflateLifeVest");
            }
        }
    }

    override public void SafelyDestroy()
    {
        if (!completed)
        {
            if (lifeVestNeck)
            {
                lifeVestNeck.SetBlendShapeWeight(0, 0f);
            }
            // An interrupted inflation still leaves the person marked as having an inflated vest.
            myPerson.hasInflatedLiveVest = true;
        }
        base.SafelyDestroy();
    }
}
