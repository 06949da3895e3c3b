using UnityEngine;

/*
    Desc: Behavior for standing up. This one is also responsible for checking if there is fastened belts and playing 
    a sound if they try to stand up with their belts fastened.
*/
public class StandUpBehavior : ElevaidBehavior
{

    bool completeAfterMoving;
    Person myCharacter;
    AudioSource myAudioSource;
    bool hasClipToPlay;
    Animator animator;
    float movementDelay, timeSinceFree;
    string animationName;

    // Use this for initialization
    void Start()
    {
        completed = false;
        completeAfterMoving = false;
        myCharacter = GetComponent<Person>();
        myAudioSource = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
        animator.enabled = true;
        movementDelay = Random.Range(0.05f, 0.1f);
        timeSinceFree = 0.0f;
        hasClipToPlay = false;
        // A fastened belt takes priority over the seat-block check and plays the hurt sound; the
        // person stays seated afterwards.
        if (myCharacter.hasSeatBeltFastened == true)
        {
            animationName = "StandUpFastened";
            if (myAudioSource)
            {
                myAudioSource.loop = false; 
                // Gender-dependent sound files
                Passenger passenger = GetComponent<Passenger>();
                if (passenger)
                {
                    if (passenger.isFemale)
                    {
                        // Only a Passenger gets a clip; other people with an AudioSource play
                        // whatever clip it already holds.
                        myAudioSource.clip = Resources.Load<AudioClip>("Sounds/DaldaVo/Female/Hurt");
                    }
                    else
                    {
                        myAudioSource.clip = Resources.Load<AudioClip>("Sounds/DaldaVo/Male/Hurt");
                    }
                }
            }
        }
        else if (animator.GetBool("OnSeatBlock") == true)
        {
            animationName = "StandUpOnSeatBlock";
        }
        else
        {
            animationName = "StandUpOnAisle";
        }
    }

    // Update is called once per frame
    void Update()
    {
        timeSinceFree += Time.deltaTime;
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animationName) && !animator.IsInTransition(0))
        {
            if (completeAfterMoving)
            {
                // A fastened stand-up keeps isSeated true, so the person remains in the seat.
                if (!animationName.Equals("StandUpFastened"))
                {
                    myCharacter.isSeated = false;
                }
                if (myCharacter is Passenger)
                {
                    // Passengers are reset to their parent's origin.
                    transform.localPosition = Vector3.zero;
                    transform.localRotation = Quaternion.identity;
                }
                completed = true;
            }
            else
            {
                if (timeSinceFree >= movementDelay)
                {
                    if (animationName.Equals("StandUpFastened"))
                    {
                        animator.SetTrigger("StandUpFastened");
                        hasClipToPlay = true;
                    }
                    else
                    {
                        animator.SetBool("Seated", false);
                    }

                    completeAfterMoving = true;
                }
            }
        }
        else
        {
            // Request playing out loud.
            if (hasClipToPlay && timeSinceFree >= movementDelay + 0.25f)
            {
                hasClipToPlay = false;
                if (myAudioSource)
                {
                    myAudioSource.Play();
                }
            }
        }
    }

    public override void SafelyDestroy()
    {
        // If we got out of animation, that may have been because character got removed from the simulation.
        // Better check here that we clean up the animator.
        if (!completed)
        {
            // A fastened attempt leaves Seated and isSeated unchanged even on early removal.
            if (!animationName.Equals("StandUpFastened"))
            {
                animator.SetBool("Seated", false);
                myCharacter.isSeated = false;
            }
            if (myCharacter is Passenger)
            {
                transform.localPosition = Vector3.zero;
                transform.localRotation = Quaternion.identity;
            }
        }

        base.SafelyDestroy();
    }
}
