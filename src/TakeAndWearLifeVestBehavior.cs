using UnityEngine;

/*
    Desc: Behavior for taking and wearing a life vest. 
    Crew members have life vests visible from the beginning.
*/
public class TakeAndWearLifeVestBehavior : ElevaidBehavior {
    
    bool completeAfterMoving;
    Animator myAnimator;
    Person myPerson;
    MeshRenderer lifeVestPouch;
    SkinnedMeshRenderer lifeVestHand, lifeVestNeck;

    // Use this for initialization
    void Start()
    {
        completed = false;
        myAnimator = GetComponent<Animator>();
        myAnimator.enabled = true;
        myAnimator.SetInteger("IdleVariant", 0);
        myPerson = GetComponent<Person>();
        // The bone path must match the rig exactly; if it is missing, no neck vest is shown.
        Transform tempTransform = transform.Find("Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/LifeVest");
        if (tempTransform)
        {
            lifeVestNeck = tempTransform.GetComponent<SkinnedMeshRenderer>();
        }
        // Crew already wear the vest, so they complete on the first idle frame without any
        // animation.
        if (myPerson is CrewMember)
        {
            // Get rid of problem with the last frame context that holds the life vest
            if (lifeVestNeck)
            {
                lifeVestNeck.enabled = true;
            }
            completeAfterMoving = true;
        }
        else
        {
            completeAfterMoving = false;
            // Length of the root change, so better not change these...
            if (lifeVestNeck)
            {
                tempTransform = transform.Find("Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 R " +
                    "Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/LifeVest_Pouch");
                if (tempTransform)
                {
                    lifeVestPouch = tempTransform.GetComponent<MeshRenderer>();
                }
                // This lookup is not null-checked, so a rig with a neck vest but no hand vest
                // throws here.
                lifeVestHand = transform.Find("Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 R Clavicle/" +
                    "Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/LifeVest").GetComponent<SkinnedMeshRenderer>();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // First, update the mesh renders depending on where we are in the animation
        AnimatorStateInfo state = myAnimator.GetCurrentAnimatorStateInfo(0);
        // Visibility windows by normalised time: pouch 0.10 to 0.40, hand vest 0.40 to 0.55, neck
        // vest from 0.55.
        if (state.IsName("TakeAndWearLifeVest"))
        {
            completeAfterMoving = true; // Reaching for one is completion success.
            if (lifeVestNeck)
            {
                // Activate the neck vest after half of it has been worn until the end of the behavior
                lifeVestNeck.enabled = (state.normalizedTime > 0.55f);
            }
            if (lifeVestHand)
            {
                // Lifevest stays on hand while it is being put on
                lifeVestHand.enabled = (state.normalizedTime > 0.40f) && (state.normalizedTime < 0.55f);
            }
            if (lifeVestPouch)
            {
                // The pouch is shown in the hand before the lifevest is taken out of it
                lifeVestPouch.enabled = state.normalizedTime > 0.10f && state.normalizedTime < 0.4f;
            }
        }
        else if (state.IsName("SitDownOnSeatBlock") || state.IsName("SitDownOnAisle"))
        {
            myPerson.isSeated = true;
        }
        else if (!myAnimator.IsInTransition(0))
        {
            if (completeAfterMoving)
            {
                myPerson.hasLifeVest = true;
                completed = true;
            }
            // If person is not yet seated, let's sit down first. Otherwise let's go to the next part.
            else if (!myPerson.isSeated)
            {
                // Seated is set first; isSeated only becomes true once a sit-down state is seen,
                // and the vest trigger fires after that.
                myAnimator.SetBool("Seated", true);
            }
            else
            {
                myAnimator.SetTrigger("TakeAndWearLifeVest");
            }
        }
    }

    public override void SafelyDestroy()
    {        
        // Removal always counts as having a vest, even when the animation never played.
        myPerson.hasLifeVest = true;
        // Make sure that any life vest models or materialisation effects would not linger.
        if (lifeVestNeck)
        {
            lifeVestNeck.enabled = true;
        }
        if (lifeVestHand)
        {
            lifeVestHand.enabled = false;
        }
        if (lifeVestPouch)
        {
            lifeVestPouch.enabled = false;
        }

        base.SafelyDestroy();
    }
}
