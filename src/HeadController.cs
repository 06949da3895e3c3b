/*
 * Feeds the slider position, inverted, to the Animator's PositionHead parameter after each frame's
 * updates.
 */
using UnityEngine;

public class HeadController : GenericController
{
	Animator animator;
	Slider1D slider1D;

	void Awake()
	{
		Activated = false;
		animator = GetComponent<Animator>();
		slider1D = (Slider1D)slider;
	}
	
	void LateUpdate()
	{
		animator.SetFloat("PositionHead", 1-slider1D.alpha);
	}
}
