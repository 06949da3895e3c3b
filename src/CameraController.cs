using UnityEngine;

/// <summary>
/// Moves the main camera between the scene's named camera places (CameraPlace objects): at once,
/// or gliding there over motionTime seconds.
/// </summary>
public class CameraController : MonoBehaviour
{
    public static CameraController instance;

    public float motionTime = 1f;

    private CameraPlace target;
    private Vector3 startPosition;
    private Quaternion startRotation;
    private float motion = 1f;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The active camera place of that name, or null.
    /// </summary>
    public CameraPlace GetCamPlace(string place)
    {
        foreach (CameraPlace p in FindObjectsOfType<CameraPlace>())
        {
            if (p.name == place)
            {
                return p;
            }
        }
        return null;
    }

    public void SetCamera(string place, bool immediate = false)
    {
        target = GetCamPlace(place);
        startPosition = Camera.main.transform.position;
        startRotation = Camera.main.transform.rotation;
        motion = immediate ? 1f : 0f;
        Apply();
    }

    void Update()
    {
        if (motion < 1f)
        {
            motion = Mathf.Min(1f, motion + Time.deltaTime / motionTime);
            Apply();
        }
    }

    void Apply()
    {
        if (!target)
        {
            return;
        }
        float t = Mathf.SmoothStep(0f, 1f, motion);
        Transform place = target.gameObject.transform;
        Camera.main.transform.position = Vector3.Lerp(startPosition, place.position, t);
        Camera.main.transform.rotation = Quaternion.Lerp(startRotation, place.rotation, t);
    }
}
