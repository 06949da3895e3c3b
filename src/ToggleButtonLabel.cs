/*
 * Swaps an Image's sprite to hideCode on the first ToggleLabel call. isShowing then stays false,
 * so later calls change nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButtonLabel : MonoBehaviour
{

    private Image frame;
    public Sprite showCode, hideCode;
    bool isShowing = true;

	// Use this for initialization
	void Awake ()
    {
        frame = GetComponent<Image>(); 
	}

    public void ToggleLabel()
    {
        if(isShowing)
        {
            frame.sprite = hideCode;
            isShowing = false;
        }
    }
}
