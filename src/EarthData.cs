using UnityEngine;

/// <summary>
/// The globe (tagged "Earth"): its radius in world units.
/// </summary>
public class EarthData : MonoBehaviour
{
    public float radius = 1f;
}
