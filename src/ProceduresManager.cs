/*
 * Base behaviour for running a training procedure with a virtual coach. InitProcedure picks the
 * male or female coach as demonstrator and sets the camera. Say loads lip-sync data, shows
 * subtitles and drives the coach's speech. When an acknowledgement kind is given, Say schedules
 * ConsequenceCompleted for the end of the clip, which reports to RuleEngineAI and clears
 * ackRequired. Additional explanations play one per AdditionalExplanationAck call and are
 * signalled to the coach's animator by a trigger. A full-screen black overlay drawn in OnGUI is
 * faded by a coroutine, and most procedure steps are virtual and do nothing here unless
 * overridden.
 */
using UnityEngine;
using System.Collections;
using RogoDigital.Lipsync;

public class ProceduresManager : MonoBehaviour
{
    public static ProceduresManager instance;

    [HideInInspector]
    public VirtualAgent demonstrator;

    public GameObject maleCoach;
    public GameObject femaleCoach;
    protected bool demonstrationStarted = false;    
    /// <summary>
    /// Kind of acknowledgement awaited; set by Say and InitProcedure and reset to None by
    /// ConsequenceCompleted.
    /// </summary>
    protected AckRequired ackRequired = AckRequired.None;
    protected bool procedureInitialized = false;
    public enum AckRequired
    {
        None,
        InitProcedure,
        InitProcedureTrial,
        Say,
        Demonstrate,
        ChangeStep,
        ExplainProcedure,
        ExplainInteraction,
        ShowRepeatRequest
    }
    public bool debugMode = false;

    protected Schemas.AdditionalExplanationType[] additionalDemonstratorExplanation;

    protected string defaultCamera = string.Empty;

    public enum FadeDirection
    {
        In,
        Out
    }

    public enum DomonstratorGender 
    {
        male,
        female
    }

    public bool resetWithFade = false;
    private Texture2D fadeTexture;
    /// <summary>
    /// Overlay opacity, where 0 hides it and 1 is fully black; FadeAsync writes it and OnGUI reads
    /// it.
    /// </summary>
    private float alphaFade;

    protected int actualStep = 0;

    /// <summary>
    /// -1 means no explanation is in progress; AdditionalExplanationAck advances it.
    /// </summary>
    protected int additionalExplanationIndex = -1;

    public enum ForcedDemonstratore
    {
        none,
        male,
        female
    }
    public ForcedDemonstratore forcedDemonstrator;

    private void OnGUI()
    {
        if (fadeTexture == null)
        {
            // Built lazily once and tinted through GUI.color rather than through its own pixels.
            fadeTexture = ASUtility.CreateColouredTexture(32, 32, new Color(0f, 0f, 0f, 1f));
        }

        if (alphaFade > 0.0f)
        {
            // SmoothStep eases the linear alphaFade at both ends before blending the two ASUtility
            // colours.
            GUI.color = Color.Lerp(ASUtility.blackTransp, ASUtility.black, Mathf.SmoothStep(0f, 1f, alphaFade));
            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), fadeTexture);
        }
    }

    protected void Fade(FadeDirection fadeDirection, float fadeTime = 0.5f)
    {
        StartCoroutine(FadeAsync(fadeDirection, fadeTime));
    }

    private IEnumerator FadeAsync(FadeDirection fadeDirection, float fadeTime = 0.5f)
    {
        float alpha = 0;

        while (alpha < 1.0f)
        {
            // Linear ramp over fadeTime seconds. At 0.5 s and 60 fps it adds about 0.033 a frame,
            // so it takes about 30 frames.
            alpha += Time.deltaTime / fadeTime;
            // Out darkens the screen from 0 to 1, and In clears it from 1 to 0.
            alphaFade = fadeDirection == FadeDirection.Out ? alpha : 1 - alpha;
            yield return null;
        }

        // The loop can overshoot 1; pinning alpha makes Out end fully black and In end fully
        // clear.
        alpha = 1;
        alphaFade = fadeDirection == FadeDirection.Out ? alpha : 1 - alpha;
    }

    public virtual void AdditionalExplanationAck()
    {
        // Each call speaks the next explanation and advances the index. Once the index is outside
        // the array, or still -1, the trigger fires at once and the sequence ends.
        if (additionalExplanationIndex >= 0 && additionalExplanationIndex < additionalDemonstratorExplanation.Length)
        {
            //Demonstrator explanation
            float demonstratorTime = Say(Schemas.VirtualAgentRoleType.Demonstrator, additionalDemonstratorExplanation[additionalExplanationIndex].SentenceAnimation, additionalDemonstratorExplanation[additionalExplanationIndex].SentenceText.Value, additionalDemonstratorExplanation[additionalExplanationIndex].Emotion, null, AckRequired.None);
            // Fires the trigger when the speech ends and leaves the face as it is; with
            // AckRequired.None above, explanations never call ConsequenceCompleted.
            StartCoroutine(SetTriggerDelayed(Schemas.VirtualAgentRoleType.Demonstrator, demonstratorTime, "AdditionalExplanationDone", false));

            additionalExplanationIndex++;
        }
        else
        {
            demonstrator.animator.SetTrigger("AdditionalExplanationDone");
        }
    }

    protected IEnumerator SetTriggerDelayed(Schemas.VirtualAgentRoleType speaker, float time, string trigger = null, bool resetFace = true)
    {
        yield return new WaitForSeconds(time);

        if (trigger != null)
            demonstrator.animator.SetTrigger(trigger);

        if (resetFace)
            demonstrator.communicationManager.ResetFace();
    }

    public virtual void InitProcedure(Schemas.ProcedureType procedureType, string camera = "Default", bool useMaleCoach = true, string aircraftModel = "") 
    {
        procedureInitialized = true;
        // Set and then cleared at once by ConsequenceCompleted, which still tells RuleEngineAI the
        // step is done.
        ackRequired = AckRequired.InitProcedure;
        ConsequenceCompleted();

        CameraController.instance.SetCamera(camera, true);

        defaultCamera = camera;

        //Coach gender control
        if (useMaleCoach || femaleCoach == null)
        {
            // The male coach is used when asked for or when no female coach is assigned, and the
            // other coach is deactivated.
            demonstrator = maleCoach.GetComponent<VirtualAgent>();
            maleCoach.gameObject.SetActive(true);
            if (femaleCoach)
                femaleCoach.gameObject.SetActive(false);
        }
        else
        {
            demonstrator = femaleCoach.GetComponent<VirtualAgent>();
            femaleCoach.gameObject.SetActive(true);
            maleCoach.gameObject.SetActive(false);
        }
    }

    public virtual void ResetWholePosition(Schemas.ProcedureType procedureType)
    {
        // Ignored until InitProcedure has run.
        if (procedureInitialized)
            StartCoroutine(ResetWholePositionAsync());
    }

    public virtual IEnumerator ResetWholePositionAsync() 
    {
        yield return null;
    }

    public virtual void ChangeInteractionStep(Schemas.ProcedureType procedureType, int step, string camera = "")
    {
    }

    public virtual void Demonstrate(Schemas.ProcedureType procedureType, int step, Schemas.VirtualAgentRoleType speaker, string sentenceAnimation, string sentenceText, Schemas.EmotionType[] emotions, string demonstrationAnimation, string camera = "", Schemas.AdditionalExplanationType[] additionalExplanation = null)
    {
    }

    public virtual void StopUserInteraction()
    {
    }

    public virtual void ExplainProcedure(Schemas.ProcedureType procedureType, int step, Schemas.VirtualAgentRoleType speaker, string sentenceAnimation, string sentenceText, Schemas.EmotionType[] emotions, string demonstrationAnimation, string camera = "")
    {
    }

    public virtual void ExplainInteraction(Schemas.ProcedureType procedureType, int step, Schemas.VirtualAgentRoleType speaker, string sentenceAnimation, string sentenceText, Schemas.EmotionType[] emotions, string demonstrationAnimation, string uiAnimation, string camera) 
    {   
        Say(speaker, sentenceAnimation, sentenceText, emotions, null, AckRequired.ExplainInteraction, 0f);
    }

    public virtual float Say(Schemas.VirtualAgentRoleType speaker, string sentenceAnimation, string sentenceText, Schemas.EmotionType[] emotions, Schemas.GestureType[] gestures, AckRequired ackRequired = AckRequired.Say, float resetTimeCustom = -1)
    {
        // The path is relative to a Resources folder; a missing asset falls back to the Empty
        // lip-sync file under LipSyncFiles/English.
        LipSyncData sentenceAnimationLSD = (LipSyncData) Resources.Load(sentenceAnimation);
        if (sentenceAnimationLSD == null)
            sentenceAnimationLSD = (LipSyncData)Resources.Load("LipSyncFiles/English/Empty");

        return Say(speaker, sentenceAnimationLSD, sentenceText, emotions, gestures, ackRequired, resetTimeCustom);
    }

    public virtual void MonitorUserInteraction(bool state) 
    {
    
    }

    public virtual float Say(Schemas.VirtualAgentRoleType speaker, LipSyncData lipSyncData, string sentenceText, Schemas.EmotionType[] emotions, Schemas.GestureType[] gestures, AckRequired ackRequired = AckRequired.Say, float resetTimeCustom = -1)
    {
        // The subtitle lasts the clip length plus 0.5 s when lip-sync data exists, and otherwise
        // uses StartNewSubtitle's own default.
        if (sentenceText != null && SubtitleManager.subtitleManagerInstance)
        {
            if (lipSyncData != null)
            {
                SubtitleManager.subtitleManagerInstance.StartNewSubtitle(sentenceText, lipSyncData.clip.length+0.5f);
            }
            else
            {
                SubtitleManager.subtitleManagerInstance.StartNewSubtitle(sentenceText);
            }
        }

        if (lipSyncData != null)
        {
            // The parameter shadows the field, hence this.ackRequired. For example, a 3 s clip
            // schedules the acknowledgement at 3.5 s and Say returns 3; in debugMode it comes
            // after 0.5 s.
            if (ackRequired != AckRequired.None)
            {
                this.ackRequired = ackRequired;
                StartCoroutine(DelayedAckAsync(debugMode ? 0.5f : lipSyncData.clip.length+0.5f));
            }

            demonstrator.communicationManager.Communicate(lipSyncData,true,emotions,gestures, resetTimeCustom);

            return lipSyncData.clip.length;
        }
        else
        {
            // With no lip-sync data the step completes immediately, whatever ackRequired was
            // passed, and 0 is returned.
            ConsequenceCompleted();
            return 0;
        }
    }

    public void DelayedAck(float time) 
    {
        StartCoroutine(DelayedAckAsync(time));
    }

    protected IEnumerator DelayedAckAsync(float time)
    {                 
        yield return new WaitForSeconds(time);

        // In debug mode the acknowledgement comes after 0.5 s, so the speech still running is cut
        // off here.
        if(debugMode)
            demonstrator.communicationManager.Stop();

        ConsequenceCompleted();
    }

    public virtual void ResetStepPosition() 
    {
        
    }

    public virtual void LookAtUser(Schemas.VirtualAgentRoleType speaker) 
    {
        demonstrator.communicationManager.EraseAutoResetLook();
    }

    public void ConsequenceCompleted()
    {
        // RuleEngineAI is optional; the acknowledgement state is cleared either way.
        if (RuleEngineAI.instance)
        {
            RuleEngineAI.instance.ConsequenceCompleted();
        }

        ackRequired = AckRequired.None;
    }
}
