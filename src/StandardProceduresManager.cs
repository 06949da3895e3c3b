using UnityEngine;
using System.Collections;
using System;
using Schemas;

public class StandardProceduresManager : ProceduresManager
{
    // When one interaction step is done, the animator parameter "NextInteractionStep" becomes true.
    // Script must wait until this parameter becomes false, or "NextInteractionStep" will be active to change the interacion step in the agent.
    // In the VirtualAssistantSM, the transition from InteractionStep A to B is with a branch transition (has exit time) of 1, and is conditioned when the parameter "NextInteractionStep" is true.
    private int _NextInteractionStep = Animator.StringToHash("NextInteractionStep");    // For better approach.

    #region Unity methods

    private void Awake()
    {
        // Registers this component as the shared ProceduresManager instance; done in Awake so
        // other scripts can reach it from their Start.
        ProceduresManager.instance = GetComponent<ProceduresManager>();
    }

    void Start()
    {
        if (Move3DObject.instance)
        {
            // Subscribes only when a Move3DObject exists at start; without it, user drags are
            // never reported to this manager.
            Move3DObject.OnChangeInteractionState += MonitorUserInteraction;
        }
        // Keeps coroutines and animator timing running while the app is not focused, so step waits
        // do not stall.
        Application.runInBackground = true;
    } // Start


    private void OnDestroy()
    {
        // Unsubscribes even when the Move3DObject went first on a scene change, so a destroyed
        // manager is not called by later interaction events.
        Move3DObject.OnChangeInteractionState -= MonitorUserInteraction;
    }

    #endregion

    #region Abstract memebers implementation

    /// <summary>
    /// Returns the agent, camera and step state to the start of the procedure, optionally hidden
    /// behind a fade out and fade in.
    /// </summary>
    public override IEnumerator ResetWholePositionAsync()
    {
        float fadeTime = 0.8f;
        if (resetWithFade)
        {
            Fade(FadeDirection.Out, fadeTime);
            // Waits for the fade out to finish so the reset itself is not visible.
            yield return new WaitForSeconds(fadeTime);
        }

        demonstrator.interactionManager.ResetLookMode();

        // The ResetPosition trigger is set before the other triggers are cleared, so a pending
        // step change, demonstration or explanation cannot fire after the reset.
        demonstrator.animator.SetTrigger("ResetPosition");
        demonstrator.animator.ResetTrigger(_NextInteractionStep); // It cannot be disabled due to the previus trigger "ResetPosition".
        demonstrator.animator.ResetTrigger("Demonstrate");
        demonstrator.animator.ResetTrigger("Explain");

        demonstrator.interactionManager.Reset();

        demonstrator.communicationManager.allowGesture = true;
        // After a reset the next trial starts again from the first step; the reset is acknowledged below.
        ackRequired = AckRequired.InitProcedureTrial;
        CameraController.instance.SetCamera(defaultCamera, resetWithFade);
        demonstrationStarted = false;

        demonstrator.sightManager.lookAtTarget = false;

        // Step numbering restarts at 0; MonitorUserInteraction looks at actualStep + 1 as the next
        // step.
        actualStep = 0;

        if (resetWithFade)
            Fade(FadeDirection.In, fadeTime);

        ConsequenceCompleted();
        yield return null;
    } // ResetWholePositionAsync


    /// <summary>
    /// Undoes the current step without changing the step number, then reactivates it after a short
    /// delay.
    /// </summary>
    public override void ResetStepPosition()
    {
        demonstrator.interactionManager.ResetActual(false);
        StartCoroutine(ReactivateAfterParticularAction());
    } // ResetStepPosition


    IEnumerator ReactivateAfterParticularAction()
    {
        // The half-second delay gives the reset pose time to apply before the step can be used
        // again.
        yield return new WaitForSeconds (0.5f);
        demonstrator.interactionManager.ActivateActual();
        ConsequenceCompleted();
    } // ReactivateAfterParticularAction


    public void ChangeCam(string camera)
    {
        CameraController.instance.SetCamera(camera, false);
    }


    /// <summary>
    /// Moves the agent to a new interaction step; ConsequenceCompleted runs only once the animator
    /// has consumed the trigger.
    /// </summary>
    public override void ChangeInteractionStep(Schemas.ProcedureType procedureType, int step, string camera)
    {
        ackRequired = AckRequired.ChangeStep;

        // This statement activates the trigger NextInteractionStep that is used in the animator graph, and is in charge of executing the new interaction step required.
        demonstrator.animator.SetTrigger(_NextInteractionStep);

        // When the transition to the new interaction step has been done, the trigger is activated and "ChangeInteractionStep" will be executed.
        // Not reseting the trigger sometimes ocurred that the rest of the procedure could not continue.
        // "Explain" and "Demonstrate" was executed before the interaction step started.
        StartCoroutine(CheckNextInteractionStep());

        demonstrator.interactionManager.SetLookMode(step);

        CameraController.instance.SetCamera(camera, false);

        // Stored after the look mode and camera are set; MonitorUserInteraction reads it to choose
        // where the agent looks.
        actualStep = step;
    } // ChangeInteractionStep


    /// <summary>
    /// Polls every frame until the animator transition clears NextInteractionStep; if the trigger
    /// is never consumed, ConsequenceCompleted is never called.
    /// </summary>
    IEnumerator CheckNextInteractionStep()
    {
        while (demonstrator.animator.GetBool(_NextInteractionStep))
            yield return null;
        ConsequenceCompleted();
    } // CheckNextInteractionStep


    /// <summary>
    /// Starts or continues a demonstration: the agent speaks first, then the Demonstrate trigger
    /// fires when the sentence ends.
    /// </summary>
    public override void Demonstrate(ProcedureType procedureType, int step, VirtualAgentRoleType speaker, string sentenceAnimation, string sentenceText, EmotionType[] emotions, string demonstrationAnimation, string camera = "", AdditionalExplanationType[] additionalExplanation = null)
    {
        // A null or empty list keeps the previous additional explanations and their index.
        if (additionalExplanation != null && additionalExplanation.Length > 0)
        {
            additionalDemonstratorExplanation = additionalExplanation;
            additionalExplanationIndex = 0;
        }
        
        // StartDemonstration and disabling gestures happen only for the first demonstration after
        // a reset.
        if (!demonstrationStarted)
        {
            demonstrationStarted = true;

            demonstrator.animator.SetTrigger("StartDemonstration");

            demonstrator.communicationManager.allowGesture = false;
        }
        demonstrator.interactionManager.SetLookMode(step);

        // The sentence done by the demonstrator to explain what he is going to do.
        float sentenceLength = Say(speaker, sentenceAnimation, sentenceText, emotions, null);
        // In debug mode the demonstration starts after 0.5 s instead of the full sentence length.
        StartCoroutine(SetTriggerDelayed(speaker, debugMode ? 0.5f : sentenceLength, "Demonstrate"));

        ackRequired = AckRequired.Demonstrate;

        CameraController.instance.SetCamera(camera);
    } // Demonstrate


    /// <summary>
    /// True means the user started dragging an object; false means the drag ended and the result is
    /// judged.
    /// </summary>
    public override void MonitorUserInteraction(bool state)
    {
        if (state)
        {
            if (RuleEngineAI.instance)
            {
                RuleEngineAI.instance.UserStartedInteraction();
            }

            // The first time doesn't have the spring activated.
            // When user interacts, it is deactivated,
            // And if interaction ends with a wrong state, the spring is activated in commit,
            // returning to wrong position. The next time the interaction starts. It is activated again.
            demonstrator.interactionManager.ActiveController().slider.activateSpring = false;

            demonstrator.communicationManager.ResetFace();

            // look at the next interaction step.
            demonstrator.interactionManager.SetLookMode(actualStep + 1);
        }
        else
        {
            // True here means the step is not correct, so the spring pulls the object back to its
            // wrong position.
            bool lastControlerStatus = !demonstrator.interactionManager.IsStepCorrect();
            if (RuleEngineAI.instance)
                RuleEngineAI.instance.UserCompletedInteraction(lastControlerStatus);
            
            // Set spring activated or not depending if the user fits in the place he has to be.
            demonstrator.interactionManager.ActiveController().slider.activateSpring = lastControlerStatus;

            // If the step changed make the eye contact to the virutal agent.
            if (!lastControlerStatus)
                demonstrator.interactionManager.SetLookMode(actualStep + 1);
            else
                demonstrator.interactionManager.SetLookMode(actualStep);
        }
    } // MonitorUserInteraction


    public override void StopUserInteraction()
    {
        if (demonstrator.interactionManager.ActiveController())
            demonstrator.interactionManager.ActiveController().StopUserInteraction();
    } // StopUserInteraction


    public override void ExplainProcedure(Schemas.ProcedureType procedureType, int step, VirtualAgentRoleType speaker, string sentenceAnimation, string sentenceText, EmotionType[] emotions, string demonstrationAnimation, string camera = "")
    { 
        // Without a demonstration animation the agent only speaks, and the acknowledgement is
        // handled by Say.
        if (!string.IsNullOrEmpty(demonstrationAnimation))
        {
            demonstrator.interactionManager.SetLookMode(step);
            demonstrator.animator.SetTrigger("Explain");
            float sentenceLength = Say(speaker, sentenceAnimation, sentenceText, emotions, null);
            StartCoroutine(SetTriggerDelayed(speaker, sentenceLength, "Demonstrate"));
            // Deactivate actual step.
            demonstrator.interactionManager.DeactivateActualStepInteracion(sentenceLength);
            ackRequired = AckRequired.ExplainProcedure;
            CameraController.instance.SetCamera(camera);

            if (Move3DObject.instance)
            {
                // Drops any object the user is holding so it cannot be moved while the explanation
                // plays.
                Move3DObject.instance.ReleaseTarget();
            }
        }
        else
            Say(speaker, sentenceAnimation, sentenceText, emotions, null, AckRequired.ExplainProcedure);
    } // ExplainProcedure

    #endregion

    /// <summary>
    /// Serializable so the procedure type and scene object can be paired in the inspector.
    /// </summary>
    [Serializable]
    public class Procedure
    {
        public ProcedureType procedureType;
        public GameObject gameObject;
    }
}
