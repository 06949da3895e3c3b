using UnityEngine;

/// <summary>
/// Moves its target along a chain of camera paths, one after the other, each over its own duration.
/// actualCamIndex is the path being played.
/// </summary>
public class CameraPathPlayer : MonoBehaviour
{
    public static CameraPathPlayer instance;

    public CameraPath[] paths;
    public Transform target;

    /// <summary>
    /// Seconds the sequence is shown; the player of an animation may end it before the paths do.
    /// </summary>
    public float viewDuration;

    public bool isPlaying;
    public int actualCamIndex;

    private float time;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Starts from the first path; returns the seconds the whole chain takes.
    /// </summary>
    public float Play()
    {
        actualCamIndex = 0;
        time = 0f;
        isPlaying = true;
        float length = 0f;
        foreach (CameraPath path in paths)
        {
            length += path.duration;
        }
        return length;
    }

    public void Stop()
    {
        isPlaying = false;
    }

    void Update()
    {
        if (!isPlaying)
        {
            return;
        }
        time += Time.deltaTime;
        while (time > paths[actualCamIndex].duration && actualCamIndex < paths.Length - 1)
        {
            time -= paths[actualCamIndex].duration;
            actualCamIndex++;
        }
        paths[actualCamIndex].SetTransform(target, time / paths[actualCamIndex].duration);
        isPlaying = time < paths[actualCamIndex].duration;
    }
}
