using System.Collections;
using UnityEngine;

/// <summary>
/// An error cross that flies from a screen point to its target on the UI in duration seconds,
/// then is destroyed.
/// </summary>
public class ShowErrorCross : MonoBehaviour
{
    public RectTransform target;
    public float duration = 1f;

    public void ShowError(Vector3 screenStart)
    {
        StartCoroutine(Fly(screenStart));
    }

    IEnumerator Fly(Vector3 screenStart)
    {
        for (float t = 0f; t < duration; t += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(screenStart, target.position, t / duration);
            yield return null;
        }
        Destroy(gameObject);
    }
}
