/*
 * Colors a UI Image to show whether the camera view is at its recentered state. Enabling marks it
 * recentered, and the first view change afterwards switches it to the recenterable color.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecenterAppearance : MonoBehaviour {
    private Image recenter;
    public Color recenterable;
    public Color notRecenterable;
    private bool recentered;
    // Use this for initialization
    void Awake () {
        recenter = GetComponent<Image>();
	}

    public void Recentered()
    {
        recenter.color = notRecenterable;
        recentered = true;

    }

    public void ViewModified()
    {
        // The flag makes repeated calls within one touch set the color only once.
        if (recentered)
        {
            recentered = false;
            recenter.color = recenterable;
        }
    }

    private void OnEnable()
    {
        Recentered();
    }
}
