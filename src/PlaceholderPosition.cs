using UnityEngine;
using Schemas;

/// <summary>
/// Pose of a named placeholder under PlaneAndPlaceholders; with no placeholder it is the origin.
/// </summary>
public class PlaceholderPosition
{
    private Transform placeholder;

    public PlaceholderPosition(PlaceholderPositionType position)
    {
        if (position != null)
        {
            placeholder = ASUtility.RecursiveSearch(GameObject.Find("PlaneAndPlaceholders").transform, position.Placeholder);
        }
    }

    public Vector3 GetCoordinates()
    {
        return placeholder ? placeholder.position : Vector3.zero;
    }

    public Quaternion GetRotation()
    {
        return placeholder ? placeholder.rotation : Quaternion.identity;
    }
}
