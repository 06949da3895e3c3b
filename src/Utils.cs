using UnityEngine;

/// <summary>
/// Measures on the cabin floor, ignoring height.
/// </summary>
public static class Utils
{
    public static float FloorDistance(Vector3 a, Vector3 b)
    {
        return new Vector2(a.x - b.x, a.z - b.z).magnitude;
    }

    /// <summary>
    /// Signed heading change in degrees, -180..180, that turns from onto to about the up axis.
    /// </summary>
    public static float FloorAngle(Quaternion from, Quaternion to)
    {
        return ASUtility.SignedAngle(from, to);
    }
}
