using UnityEngine;

/// <summary>
/// Rotates the virtual agent head in respect of the possible sound input, moving also its eyes to get a constant point of view.
/// </summary>
public class TalkingBone : MonoBehaviour
{
    /// <summary>
    /// The head.
    /// </summary>
    public Transform headBone;

    /// <summary>
    /// Left eyes.
    /// </summary>
    public Transform leftEyes;

    /// <summary>
    /// Right eyes.
    /// </summary>
    public Transform rightEyes;

    /// <summary>
    /// Total angle deviation.
    /// </summary>
    public Vector2 angles;

    /// <summary>
    /// The SoundAnalizer attached to agent.
    /// </summary>
    SoundAnalyzer soundAnalyzer;

    /// <summary>
    /// 100 amplified volume.
    /// </summary>
    public float soundEnhancer = 1f;

    /// <summary>
    /// Speed of the angle smooth.
    /// </summary>
    public float smoothSpeed = 1f;

    /// <summary>
    /// The final perctentatge form SoundAnalyzer.RmsValue
    /// </summary>
    public float alpha;

    #region unity events

    void Awake(){
        soundAnalyzer = GetComponent<SoundAnalyzer> ();
    }

    // Use late to be able to change rotation of bones.
    void LateUpdate()
    {
        // Louder audio moves alpha toward 1 at smoothSpeed; the clamp keeps the enhanced RMS value
        // inside 0..1.
        alpha = Mathf.Clamp01(Mathf.Lerp(alpha, soundAnalyzer.RmsValue * soundEnhancer, Time.deltaTime * smoothSpeed));

        if (headBone)
        {
            // Multiply by alpha to to range between 0 and 1.
            Quaternion newRotation = 
                Quaternion.AngleAxis(angles.x * Mathf.SmoothStep(0f, 1f, alpha) , transform.right) * 
                Quaternion.AngleAxis(angles.y * Mathf.SmoothStep(0f, 1f, alpha), transform.up);

            // Runs in LateUpdate after animation, so the offset is added to the animated pose each
            // frame.
            headBone.rotation = newRotation * headBone.rotation;
            // The eyes get the inverse rotation so the gaze stays in place while the head moves.
            leftEyes.rotation = Quaternion.Inverse(newRotation) * leftEyes.rotation;
            rightEyes.rotation = Quaternion.Inverse(newRotation) * rightEyes.rotation;
        }
    }
    #endregion
}
