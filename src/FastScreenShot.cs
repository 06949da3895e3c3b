/*
 * Saves a screenshot named with a counter, starting at zero, whenever S is pressed.
 */
using UnityEngine;

public class FastScreenShot : MonoBehaviour 
{
    int i;

	void Update () 
	{
        if(Input.GetKeyDown(KeyCode.S))
        {
            Application.CaptureScreenshot("Screenshot_" + i + ".png");
            i++;
        }
	}
}
