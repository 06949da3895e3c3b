using UnityEngine;
using System.Collections;
using RogoDigital.Lipsync;
using Schemas;

/// <summary>
/// The coach's voice and face: plays a lip-synced sentence on the coach's own AudioSource, with its
/// emotions (FacialExpressions) and gestures (animator triggers), then resets the face and the look.
/// </summary>
public class CommunicationManager : MonoBehaviour
{
    /// <summary>
    /// Gestures are played only while this is set; a demonstration clears it.
    /// </summary>
    public bool allowGesture = true;

    /// <summary>
    /// Seconds after a sentence before the face and the look reset, when the caller gives -1.
    /// </summary>
    public float resetTime = 1f;

    private VirtualAgent agent;
    private FacialExpressions face;
    private AudioSource voice;
    private bool autoResetLook;

    void Awake()
    {
        agent = GetComponent<VirtualAgent>();
        face = GetComponent<FacialExpressions>();
        voice = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Says the sentence; with lookAtUser the coach looks at the user while speaking, and stops after
    /// it unless it was already looking.
    /// </summary>
    public void Communicate(LipSyncData lipSyncData, bool lookAtUser, EmotionType[] emotions, GestureType[] gestures, float resetTimeCustom)
    {
        StopAllCoroutines();
        voice.clip = lipSyncData.clip;
        voice.Play();

        if (lookAtUser && !agent.sightManager.lookAtTarget)
        {
            agent.sightManager.lookAtTarget = true;
            autoResetLook = true;
        }

        if (emotions != null)
        {
            foreach (EmotionType emotion in emotions)
                StartCoroutine(Delayed(emotion.Delay, () => face.SetEmotion(emotion.KindOfEmotion, emotion.Intensity)));
        }

        if (gestures != null && allowGesture)
        {
            foreach (GestureType gesture in gestures)
                StartCoroutine(Delayed(gesture.Delay, () => agent.animator.SetTrigger(gesture.SpecificGesture != string.Empty ? gesture.SpecificGesture : gesture.KindOfGesture.ToString())));
        }

        StartCoroutine(Delayed(lipSyncData.clip.length + (resetTimeCustom < 0 ? resetTime : resetTimeCustom), EndSentence));
    }

    IEnumerator Delayed(float delay, System.Action action)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    void EndSentence()
    {
        ResetFace();
        if (autoResetLook)
            agent.sightManager.lookAtTarget = false;
        autoResetLook = false;
    }

    public void ResetFace()
    {
        face.SetEmotion(KindOfEmotionType.Neutral);
    }

    /// <summary>
    /// Cuts the sentence short.
    /// </summary>
    public void Stop()
    {
        StopAllCoroutines();
        voice.Stop();
        EndSentence();
    }

    /// <summary>
    /// Looks at the user and keeps looking after the sentence.
    /// </summary>
    public void EraseAutoResetLook()
    {
        agent.sightManager.lookAtTarget = true;
        autoResetLook = false;
    }

    public void PauseLipSync()
    {
        voice.Pause();
    }

    public void ResumeLipSync()
    {
        voice.UnPause();
    }
}
