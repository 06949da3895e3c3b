using UnityEngine;

/// <summary>
/// Shows or hides an object's renderers, and destroys the object once the main camera has passed
/// it when that is allowed.
/// </summary>
public class Visibility : MonoBehaviour
{
    bool destroyBehindCamera;

    public void AllowDestroyBehindCamera()
    {
        destroyBehindCamera = true;
    }

    void Update()
    {
        if (destroyBehindCamera && Camera.main.WorldToViewportPoint(transform.position).z < 0f)
            Destroy(gameObject);
    }

    public void Hide()
    {
        SetRenderers(false);
    }

    public void Show()
    {
        SetRenderers(true);
    }

    void SetRenderers(bool visible)
    {
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
            r.enabled = visible;
    }
}
