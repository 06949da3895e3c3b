/*
 * Keeps a person standing still in the HesitatingAtExit pose while a looped mumbling clip plays.
 * Passengers get a female or male clip loaded from Resources. Other people keep whatever clip
 * their AudioSource already has. Update restarts playback whenever it stops. SafelyDestroy turns
 * the Animator back on, clears the pose flag and stops the audio.
 */
using UnityEngine;

public class IdleHesitatingBehavior : ElevaidBehavior
{


    // +++ Animator +++
    private Animator animator;
    private ASLocomotion locomotion; // animation control
    private float timeFromStart;
    private AudioSource myAudioSource;
    private Person myPerson;

    void Start()
    {
        completed = false;
        animator = GetComponent<Animator>();
        animator.enabled = true;
        locomotion = new ASLocomotion(animator);
        timeFromStart = 0f;
        myAudioSource = GetComponent<AudioSource>();
        // Without a Passenger component, the clip is left unchanged but is still set to loop and
        // played.
        Passenger pass = GetComponent<Passenger>();
        if (pass)
        {
            if (pass.isFemale)
            {
                myAudioSource.clip = Resources.Load<AudioClip>("Sounds/DaldaVo/Female/Mumbling");
            }
            else
            {
                myAudioSource.clip = Resources.Load<AudioClip>("Sounds/DaldaVo/Male/Mumbling");
            }
        }
        myAudioSource.loop = true;
        myPerson = GetComponent<Person>();

    }

    void Update()
    {
		locomotion.Do(0f, 0f);
        animator.SetBool("HesitatingAtExit", true);

        // Playback is restarted whenever isPlaying is false, so anything that stops the clip is
        // undone on the next frame.
        if (!myAudioSource.isPlaying)
        {
            myAudioSource.Play();
        }


    }

    override public void SafelyDestroy()
    {
        animator.enabled = true;
        // The Animator is enabled before the flag is cleared, since another behaviour may have
        // disabled it.
        animator.SetBool("HesitatingAtExit", false);

        myAudioSource.Stop();
        base.SafelyDestroy();
    }
}
