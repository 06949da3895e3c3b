/*
 * Measures how hard a slider handle is being worked, to flag burnout.
 */
using UnityEngine;

public class GenericSlider : MonoBehaviour
{
	public Transform handle;
	public float oldAlpha;
	public float sumAlpha;
	
	[Range(0, 1)]
	public float alpha;

	public bool springEffect = false;
	[HideInInspector] public bool pauseSpringEffect = false; 
	[HideInInspector] public bool burnout;
	public float springSpeed = 5.0f;
	[HideInInspector] public bool activateSpring = false;
	/// <summary>
	/// Springing needs all three: enabled, activated and not paused.
	/// </summary>
	public bool SpringEffect
	{
		get
		{
            return springEffect && activateSpring && !pauseSpringEffect;
            
        }
    }
    /// <summary>
    /// Adds the absolute change of alpha on each call and drains 3 per second. Burnout latches once
    /// the sum passes 1.8, for example after sweeping the full 0 to 1 range twice quickly. It
    /// clears on left mouse release.
    /// </summary>
    public void CheckBurnout()
    {
        if (Input.GetMouseButtonUp(0))
        {
            sumAlpha = 0;
            burnout = false;
        }

        sumAlpha += Mathf.Abs(alpha - oldAlpha);
        oldAlpha = alpha;


        sumAlpha -= Time.deltaTime * 3;
        if (sumAlpha < 0)
        {
            sumAlpha = 0;
        }
        else if (!burnout && sumAlpha > 1.8f)
        {
            burnout = true;

        }
        
    }
}
