using UnityEngine;

/// <summary>
/// The lesson chosen in the Terminal: procedure, aircraft and trainer. Created from
/// Resources/SafetyCoachLessonSettings and kept across scene loads, so the lesson builder finds
/// the choice.
/// </summary>
public class SafetyCoachLessonSettings : MonoBehaviour
{
    public static SafetyCoachLessonSettings instance;

    /// <summary>
    /// A Schemas.ProcedureType name, such as "LifeVest" or "Exits".
    /// </summary>
    public string procedure;

    /// <summary>
    /// The aircraft model for Exits and DoorOperations, such as "Airbus A330-200"; empty otherwise.
    /// </summary>
    public string aircraft;

    /// <summary>
    /// "Male" or "Female".
    /// </summary>
    public string demonstratorGender;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
