/*
 * Places a marker on a sphere of radius earth.radius from its latitude and longitude, and can
 * spawn a colored pin whose text label shows a code. Awake builds the pin and sets the local
 * position. Update keeps the label on the chosen side. The public methods pass show, hide and
 * select requests to the label's LabelVisibility.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocateOnEarth : MonoBehaviour
{
    public EarthData earth;
    public string code;
    public float traffic;
    public bool reserveLowAltitude;
    public float longitude = 0.1275f;
    public float latitude = 51.5072f; 
    public GameObject pinPrefab;
    GameObject pin;
    Transform codeTransform;
    public LabelVisibility codeVisibility;
    public Color pinColor, codeColor;
    public Position codePosition;
    public enum Position { Top, Bottom, Left, Right};

    void Awake()
    {
        if (pinPrefab != null)
        {
            // A color left at its default has alpha 0, so it is treated as unset and becomes
            // white.
            if (pinColor.a == 0)
                pinColor = Color.white;

            if (codeColor.a == 0)
                codeColor = Color.white;

            // An empty code falls back to the first three characters of the GameObject name, so
            // that name needs at least three characters.
            if (code == string.Empty)
                code = name.Substring(0, 3);

			pin = Instantiate(pinPrefab, transform.position, transform.rotation) as GameObject;
			// The pin is parented before the position is set below, so it follows the marker.
			pin.transform.parent = transform;
			pin.transform.Find("Pin").GetComponent<Renderer>().material.color = pinColor;
			codeTransform = pin.transform.Find("Airport code/Text");
			codeTransform.GetComponent<Text>().text = code;
			codeTransform.GetComponent<Text>().color = codeColor;
			// Any codeVisibility assigned in the inspector is replaced by the one on the pin's
			// label.
			codeVisibility = codeTransform.parent.GetComponent<LabelVisibility>();
        }

        if (earth == null)
            earth = GameObject.FindWithTag("Earth").GetComponent<EarthData>();

        float latitudeRad = Mathf.PI * latitude / 180;
        float longitudeRad = Mathf.PI * longitude / 180;
        // After this shift y = r·sin(lat), x = -r·cos(lat)·cos(lon) and z = -r·cos(lat)·sin(lon).
        // For example, latitude 90 gives (0, r, 0).
        latitudeRad -= (Mathf.PI / 2);

        float x = earth.radius * Mathf.Sin(latitudeRad) * Mathf.Cos(longitudeRad);
        float z = earth.radius * Mathf.Sin(latitudeRad) * Mathf.Sin(longitudeRad);
        float y = earth.radius * Mathf.Cos(latitudeRad);

       transform.localPosition = new Vector3(x, y, z);
    }

    void Update()
    {
        // Without a pin there is no label to place.
        if (codeTransform == null)
            return;

        // Offsets grow with the label's y scale; at scale 0.5, Left gives (-60, 0, 0).
        switch (codePosition)
        {
            case Position.Top:
                codeTransform.localPosition = Vector3.up * 50 * codeTransform.localScale.y;
                break;
            case Position.Bottom:
                codeTransform.localPosition = -Vector3.up * 60 * codeTransform.localScale.y;
                break;
            case Position.Left:
                codeTransform.localPosition = -Vector3.right * 120 * codeTransform.localScale.y;
                break;
            case Position.Right:
                codeTransform.localPosition = Vector3.right * 120 * codeTransform.localScale.y;
                break;
		}

	}

    public void HideCodes(string[] selectedAirports)
    {
        Debug.Log("CHECKPOINT");
        // The label stays visible only when the name matches one of the first two entries, so the
        // array needs at least two.
        if (name != selectedAirports[0] && name != selectedAirports[1])
        {
            codeVisibility.Hidden(true);
        }
    }

    public void ShowCodes()
    {
            codeVisibility.Hidden(false);
    }

    public void ShowAirportCode(bool doShow)
    {
        if (codeVisibility != null)
            codeVisibility.Hidden(!doShow);
    }

    public void SelectAirport(bool doSelect)
    {
        if (codeVisibility != null)
            codeVisibility.Selected(doSelect);
    }
}
