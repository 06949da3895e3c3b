/*
 * Resizes a flight path line, an airport label or any object every frame and on enable, so it
 * keeps a steady size on screen as the camera zooms. The zoom comes from TouchRotateCamera. In FoV
 * mode it is the current FoV against the widest FoV. Otherwise it is the normalized pinch zoom,
 * zoomLallero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResizeByFoV : MonoBehaviour
{

    public enum Type { FlightPath, AirportCode, GenericObject}
    public Type objectToResize;

    private LineRenderer line;
    private float startLineWidth;
    private CanvasGroup canvasGroup;
    private Text code;
    private Vector3 transformLocalScale;
    private float minZoom;
    private float maxZoom;
    private float oldZoom, currentZoom;

    // Use this for initialization
    void Awake ()
    {
        line = GetComponent<LineRenderer>();
        // The CanvasGroup is read from the parent, so this object needs a parent transform.
        canvasGroup = transform.parent.GetComponent<CanvasGroup>();
        code = GetComponent<Text>();
        transformLocalScale = transform.localScale;
    }

    void Start ()
    {
        // The base width is taken once in Start, so later changes to it are treated as the
        // baseline no longer.
        if (line)
            startLineWidth = line.widthMultiplier;
    }

    private void OnEnable()
    {
        Resize();
    }

    // Update is called once per frame
    void Update ()
    {
        Resize();
    }

    void Resize()
    {
        // Nothing changes until the camera controller has registered its instance.
        if (TouchRotateCamera.instance != null)
        {
            if (TouchRotateCamera.instance.zoomByFoV)
            {
                // minZoom holds the widest FoV, so currentZoom / minZoom is 1 when fully zoomed
                // out.
                minZoom = TouchRotateCamera.instance.maxFieldOfView;
                maxZoom = TouchRotateCamera.instance.minFieldOfView;
                currentZoom = AirTrafficControl.instance.currentCamera.fieldOfView;
            }
            else
            {
                // In pinch mode zoomLallero is clamped to 0–1 by the camera controller.
                minZoom = 0;
                maxZoom = 1;
                currentZoom = TouchRotateCamera.instance.zoomLallero;
            }

            if (objectToResize == Type.FlightPath && line != null)
            {
                if (TouchRotateCamera.instance.zoomByFoV)
                {
                    // Width = 0.3 × FoV / widest FoV. For example, with a widest FoV of 60 and a
                    // current FoV of 30, the width is 0.15.
                    line.widthMultiplier = 0.3f / minZoom * currentZoom;
                }
                else
                {
                    // The factor 1 − zoom/1.1 runs from 1 down to about 0.09 at full zoom.
                    line.widthMultiplier = 0.3f * (1 - currentZoom / 1.1f);
                }
            }
            else if (objectToResize == Type.AirportCode && code != null && canvasGroup != null && canvasGroup.alpha > 0)
            {
                if (TouchRotateCamera.instance.zoomByFoV)
                {
                    transform.localScale = transformLocalScale * 3 / minZoom * currentZoom;
                }
                else
                {
                    transform.localScale = transformLocalScale * 3 * (1 - currentZoom / 1.1f);
                }
            }
            else
            {
                // Anything not matched above lands here with factor 1. That includes an airport
                // code whose group has alpha 0, or a flight path without a LineRenderer.
                if (TouchRotateCamera.instance.zoomByFoV)
                {
                    transform.localScale = transformLocalScale * 1 / minZoom * currentZoom;
                }
                else
                {
                    transform.localScale = transformLocalScale * 1 * (1 - currentZoom / 1.1f);
                }
            }
        }
    }
}
