/*
 * Moves a UI element each frame to the screen spot of a target object and draws debug lines to the
 * target from the main camera and from the element.
 */
using UnityEngine;

public class PositionImage : MonoBehaviour 
{
    private Transform transform;
    private RectTransform rectTransform;
    public Transform target;

	// Use this for initialization
	void Start () {
        transform = GetComponent<Transform>();
        rectTransform = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (target)
	    {
		    Vector3 targetPos = Camera.main.WorldToViewportPoint(target.position);
            // Viewport coordinates from 0 to 1 become pixel offsets from the screen center. For
            // example, x = 0.75 on a 1920-wide screen gives 1440 - 960 = 480.
            rectTransform.localPosition = new Vector3((Screen.width * targetPos.x) - (Screen.width * 0.5f), (Screen.height * targetPos.y) - (Screen.height * 0.5f));
            Debug.DrawLine(Camera.main.transform.position, target.position);
            Debug.DrawLine(transform.position, target.position);
	    }
    }
}
