using UnityEngine;


// This class is in charge of implementing the interactions that the user can do with the virtual agent.
// Actually, it extends the class from GenericController 
public class TouchController : GenericController
{
	private Animator animator;
	private string animatorParameter = "DoAction";
    public AudioClip clip;
	
	private Vector3 startPosition;
    
	/// <summary>
	/// Replaces the base Awake, so base setup does not run here.
	/// </summary>
	new void Awake()
	{
		Activated = false;
		animator = GetComponent<Animator> ();
        target = this.connectedObject.GetComponent<Transform>();
	} // Awake

	void Start () {
       startPosition = target.position;
	} // Start
	
	new void Update () {
        base.Update();
		Check();
	} // Update

	void LateUpdate()
	{
		// Resets the target to its start position after each frame, so the touched object never
		// moves; only slider progress counts.
		target.position = startPosition;
	}


	private void Check()
	{
		// Fires once: Activated is set to false, so the action does not repeat until the step is
		// reactivated.
		if (activated && slider.alpha>=1)
		{
			Activated = false;
			animator.SetTrigger(animatorParameter);
			isCorrect = true;

            if(clip)
            {
				PlayAudio(clip);
			}
			
			if(Move3DObject.instance)
			{
				Move3DObject.instance.ReleaseTarget();
			}
		}
	}

    public override bool IsCorrect()
    {
		// Checks again first so a completed slider counts even before the next Update.
		Check();
        return isCorrect;
    } // IsCorrect

	void PlayAudio(AudioClip audioClip)
	{
		AudioSource audioSource = animator.GetComponent <VirtualAgent>().audioObjects;
		// Stops any clip already playing so the two sounds do not overlap on the agent's audio
		// source.
		if (audioSource.isPlaying)
			audioSource.Stop ();
		audioSource.clip = audioClip;
		audioSource.Play ();
	}
}
