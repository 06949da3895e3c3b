using UnityEngine;

/// <summary>
/// Describes a passenger model, so a scenario can ask for a quality, gender and age.
/// </summary>
public class PassengerPersonalizationManager : MonoBehaviour
{
    public bool female;
    public bool highQuality;
    public bool child;
}
