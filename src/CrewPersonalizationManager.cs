using UnityEngine;

/// <summary>
/// Describes a crew model, so a scenario can ask for a gender.
/// </summary>
public class CrewPersonalizationManager : MonoBehaviour
{
    public bool female;
}
