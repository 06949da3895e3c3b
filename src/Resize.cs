/*
 * Scales an object by field of view. It maps the camera FoV through an eased curve, then
 * multiplies the scale captured in Start by that value and by the size slider's step.
 */
using UnityEngine;

public class Resize : MonoBehaviour {
    private Vector3 scale;
    private float minZoom;
    private float maxZoom;
    public float scaleScaler;
    public AnimationCurve scaleCurve;

    // Use this for initialization
    void Start ()
    {
        scale = transform.localScale;
        minZoom = TouchRotateCamera.instance.maxFieldOfView;
        maxZoom = TouchRotateCamera.instance.minFieldOfView;
        // The narrowest FoV maps to 1/scaleScaler and the widest to 1. With scaleScaler 4, full
        // zoom-in gives a quarter of the base scale.
        scaleCurve = AnimationCurve.EaseInOut(maxZoom, 1f/ scaleScaler, minZoom, 1f);
    }
	
	// Update is called once per frame
	void Update () {
        float currentZoom = AirTrafficControl.instance.currentCamera.fieldOfView;
        float zoomPercent = scaleCurve.Evaluate(currentZoom);
        transform.localScale = scale * zoomPercent * AirplaneSizeSlider.instance.sizeStep;
    }
}
