/*
 * Counts frames over roughly one-second windows and publishes the count in the static lastFPS,
 * optionally writing it to the Text on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Show the framerate on a ui text canvas
/// </summary>
public class ASShowFramerate : MonoBehaviour
{
    public static int lastFPS = 60;
    float timeA;
    public int fps;
    public bool displayOnGUI;
    private Text myText;


    void Start()
    {
        timeA = Time.timeSinceLevelLoad;


        myText = GetComponent<Text>();
    }
    void Update()
    {
        if (Time.timeSinceLevelLoad - timeA <= 1)
        {
            fps++;
        }
        else
        {
            // The +1 counts the current frame, which ends the window without being added to fps.
            lastFPS = fps + 1;
            timeA = Time.timeSinceLevelLoad;
            fps = 0;
        }



        if (displayOnGUI)
        {

            myText.text = lastFPS.ToString();
        }
    }

}
