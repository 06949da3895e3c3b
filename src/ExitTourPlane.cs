using UnityEngine;

/// <summary>
/// The root of an exits-tour aircraft (Resources/ExitsTour/...).
/// </summary>
public class ExitTourPlane : MonoBehaviour
{
    public static ExitTourPlane instance;

    /// <summary>
    /// A small cabin: the view is lowered.
    /// </summary>
    public bool reduced;

    void Awake()
    {
        instance = this;
    }
}
