using UnityEngine;
using System.Collections;

/// <summary>
/// The exits practice's choice: it seats the user at a random place, stands at the user's spot and
/// sends the user's choice of the left or right exit to PracticeManager.
/// </summary>
public class ExitTourUI : MonoBehaviour
{
    public static ExitTourUI instance;

    void Awake()
    {
        instance = this;
    }

    IEnumerator Start()
    {
        // One frame later, once every PracticePlace has found its nearest door.
        yield return null;
        PracticeManager.instance.RandomPracticePlace(ExitTourPlane.instance.reduced);
    }

    /// <summary>
    /// Faces the way the seat faces; a reduced view tilts it as SwipeControl tilts the camera.
    /// </summary>
    public void SetTransform(Vector3 position, Quaternion rotation, bool reduced)
    {
        transform.position = position;
        transform.rotation = rotation * Quaternion.AngleAxis(reduced ? -10f : 0f, Vector3.right);
    }

    /// <summary>
    /// The left and right exit buttons.
    /// </summary>
    public void SelectExit(bool isLeft)
    {
        PracticeManager.instance.SelectExit(isLeft);
    }
}
