using UnityEngine;

public class IdleWithLifeVestBehavior : ElevaidBehavior
{
	private Animator animator;

	// Use this for initialization
	void Start ()
	{
		animator = GetComponent<Animator> ();
		animator.enabled = true;
		// The pose stays on indefinitely; this behavior never sets completed and ends only through
		// SafelyDestroy.
		animator.SetBool ("IdleWithLifeVest", true);
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public override void SafelyDestroy()
	{
		animator.SetBool ("IdleWithLifeVest", false);
		base.SafelyDestroy();
	}
}
