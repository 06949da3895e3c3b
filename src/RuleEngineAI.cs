/*
 * Runs a forward-chaining rule engine that coaches a user through one safety procedure. Awake
 * reads optional settings, Start loads an XML database and an XML rule repository, and then
 * MatchResolveActLoop begins. Each pass evaluates every rule's condition against the
 * working-memory fields, sorts the fired rules by descending salience and runs their consequences
 * one at a time, waiting after each until consequenceCompleted is set. Consequences either finish
 * at once or hand work to ProceduresManager or SafetyTourMenuManager and wait for
 * ConsequenceCompleted or a User* callback. Those callbacks write working memory and set
 * changedWorkingMemory, which forces a new match, while strategy conditions are drawn at random
 * and steered by a chi-squared test.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Schemas;
using System.Xml.Serialization;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class RuleEngineAI : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so when several instances awake the last one wins; other components reach
    /// the public callbacks below through it.
    /// </summary>
    public static RuleEngineAI instance;

    // The following strategy percentages are set at the beginning, and can
    // be altered by rules by 'AdjustStrategyFrequency'.
    private float[] currentStrategyPercentages;

    // Data of procedure, aircraft and door lesson (if this is a door procedure and it corresponds to a lesson)
    private ProcedureType currentProcedure;
    /// <summary>
    /// Compared with the AircraftModels arrays of database entries to prefer model-specific
    /// sentences, demonstrations and explanations, and also built into the per-model PlayerPrefs
    /// keys of the reward screen.
    /// </summary>
    private string currentAircraftModel;
    /// <summary>
    /// When both values are -1 they are equal, so every check of the form currentDoorLesson ==
    /// totalDoorLessons also passes for non-door procedures.
    /// </summary>
    private int currentDoorLesson; // This is -1 if the procedure in progress is not a door procedure or it doesn't correspond to a lesson
    private int totalDoorLessons;  // This is -1 if the procedure in progress is not a door procedure or it doesn't correspond to a lesson

    // These variables are part of the working memory
    private PhaseType currentPhase;
    /// <summary>
    /// Zero-based step index, used directly as the index into the five per-step counter arrays, so
    /// it must stay below the procedure's TotalSteps whenever those counters are read or
    /// incremented.
    /// </summary>
    private int currentStep;
    /// <summary>
    /// Flags read by rules through EvaluateBooleanVariable; they are set either by the public User*
    /// callbacks or by the Show* consequences, and cleared by consequences.
    /// </summary>
    private bool repeatWhyOrTryRequestShown;
    private bool userAskedToRepeat;
    private bool userAskedWhy;
    private bool userDecidedToTry;
    private bool userRequestedHint;
    private bool userStartedInteraction;
    private bool userCompletedInteraction;
    private bool userHasMadeErrorInCurrentStep;
    private bool retryRequestShown;
    private bool rewardScreenShown;
    private bool userAcceptedToRetry;
    private bool userAckowledgeRewardScreen;
    /// <summary>
    /// Set to -1 when no action is in progress; the TimeSince expressions return 0 instead of using
    /// them while the matching started or completed flag is false.
    /// </summary>
    private float timeWhenUserStartedInteraction;
    private float timeWhenUserCompletedInteraction;
    private float timeWhenCurrentStepStarted;
    private float timeWhenCurrentTrialStarted;
    /// <summary>
    /// Set only by the SaveTrial consequence, so DurationOfCurrentTrial is meaningful only after
    /// that consequence has run in the current trial.
    /// </summary>
    private float timeWhenCurrentTrialEnded;
    /// <summary>
    /// Per-step counters, each sized to the procedure's TotalSteps and reallocated as zeros at the
    /// start of every trial; index i holds the count for step i.
    /// </summary>
    private int[] hintsOfferedInCurrentTrial;
    private int[] hintsGivenInCurrentTrial;
    private int[] userErrorsInCurrentTrial;
    private int[] interactionExplanationsInCurrentTrial;
    private int[] procedureExplanationsInCurrentTrial;
    /// <summary>
    /// Only the IncreaseTrialRepetitions consequence changes it, and no trial reset clears it, so
    /// it counts across every trial of this component's lifetime.
    /// </summary>
    private int trialRepetitions;
    /// <summary>
    /// Speaker passed to every Say, Demonstrate, Explain and LookAtUser call; it starts as
    /// Demonstrator in Start and changes only through the SetSentenceSpeaker consequence.
    /// </summary>
    private VirtualAgentRoleType sentenceSpeaker;
    /// <summary>
    /// Last special interaction reported by UserPerformedParticularInteraction; the ResetUserAction
    /// consequence sets it back to None, and IsParticularInteraction conditions compare against it.
    /// </summary>
    private ParticularInteractionType particularInteraction;
    /// <summary>
    /// Taken from AIInitialSettings when that object exists, otherwise left at 0; rules read it as
    /// the FearSensitivity numeric variable.
    /// </summary>
    private int fearSensitivity;
    private SupportedLanguageType languageToUse;
    /// <summary>
    /// Resource names looked up under the Rule Engine resources folder, each replaceable by a
    /// non-empty custom path from AIInitialSettings.
    /// </summary>
    private string permanentDatabasePath;
    /// <summary>
    /// Either empty or a custom folder name ending in a slash, inserted between the gender folder
    /// and the procedure folder of every lip-sync path.
    /// </summary>
    private string sentenceAnimationFolder;
    private string ruleRepositoryPath;

    // Database and rules
    private SafetyTourPermanentDatabaseType permanentDatabase;
    /// <summary>
    /// Deserialized once in Start; its SafetyTourRule array is scanned in order on every match
    /// phase.
    /// </summary>
    private SafetyTourRuleRepositoryType ruleRepository;

    // This determines whether the rule engine has started or not
    private bool ruleEngineStarted;

    // This determines whether the consequence of the rule in the current match-resolve-act loop has been completed
    private bool consequenceCompleted;

    // This determines whether the working memory has changed in the current match-resolve-act loop
    private bool changedWorkingMemory;

    // These lists contain the database elements of the current procedure
    private List<AnimatedSentenceType> animatedSentenceList;
    /// <summary>
    /// One entry per procedure is looked up here; its TotalSteps sizes the per-step counters and
    /// feeds the TotalSteps variable.
    /// </summary>
    private List<TotalStepType> totalStepList;
    private List<DemonstrationType> demonstrationList;
    private List<InteractionExplanationType> interactionExplanationList;
    private List<ProcedureExplanationType> procedureExplanationList;
    private List<RecommendedMaxTrialTimeType> recommendedMaxTrialTimeList;
    private List<InteractionCameraType> interactionCameraList;

    /// <summary>
    /// One two-element row per StrategyType: index 0 holds the expected share of non-activations
    /// and index 1 the share of activations, so each row sums to 1. Rebuilt in Start and updated by
    /// AdjustStrategyFrequency.
    /// </summary>
    private float[][] strategyAttivationExpectedFrequencies;
    /// <summary>
    /// Past counts of non-activations (index 0) and activations (index 1) per strategy. Being
    /// static, it is shared by every instance and keeps its counts across scene loads, while the
    /// expected shares are rebuilt by each instance.
    /// </summary>
    private static int[][] strategyAttivationObservedFrequencies;
    // Threshold value used for the hypothesis test after which randomness is
    // chosen again.
    private const float chisquareRandomThreshold = 0.5F;


    /// <summary>
    /// Number of InitDemonstration consequences run in this session, reported when the session is
    /// logged as stopped.
    /// </summary>
    private int demonstrations;
    /// <summary>
    /// Incremented only by UserAskedWhy and reported with the demonstration count.
    /// </summary>
    private int additionalExplanations;
    /// <summary>
    /// Used both as a lip-sync folder name and, in Start, to choose the flag passed to
    /// InitProcedure; defaults to Male.
    /// </summary>
    private string demonstratorGender;

    // Variable to check if all previous door lessons were successful.
    public static bool previousLessonsSuccess;
    // Indicates when at least one lesson was successful in the current lesson sequence.
    private bool atLeastATrialWasSuccessful;

    /// <summary>
    /// Read in Awake only to fill the default percentages; an AIInitialSettings object found
    /// afterwards replaces them entirely.
    /// </summary>
    public bool forceAllStrategiesAtMax;
    /// <summary>
    /// Checked at the top of every loop pass, so toggling it while running switches between random
    /// sentence playback and rule evaluation from the next pass.
    /// </summary>
    public bool debugMode;

    public RuleEngineAI()
    {
    }

    /// <summary>
    /// Read-only view of the procedure chosen in Awake; nothing in this class changes it
    /// afterwards.
    /// </summary>
    public ProcedureType CurrentProcedure
    {
        get
        {
            return currentProcedure;
        }
    }

	// Initialize elements that need to be initialized before procedures systems
	void Awake ()
	{
		// The defaults below, including the BracePosition procedure, apply when no
		// AIInitialSettings object exists in the scene.
		instance = this;
		currentProcedure = ProcedureType.BracePosition;
        currentDoorLesson = -1;
        totalDoorLessons = -1;
        currentAircraftModel = string.Empty;
        demonstratorGender = "Male";
        // The system language is used only when its enum name is also a SupportedLanguageType
        // member name; any other language falls back to English.
        if (System.Enum.IsDefined (typeof(SupportedLanguageType), Application.systemLanguage.ToString()))
            languageToUse = (SupportedLanguageType)System.Enum.Parse(typeof(SupportedLanguageType), Application.systemLanguage.ToString());
        else
            languageToUse = SupportedLanguageType.English;

        // Every strategy starts with a 0.5 chance of activation, or 1 when forceAllStrategiesAtMax
        // is set.
        currentStrategyPercentages = new float[System.Enum.GetNames(typeof(StrategyType)).Length];
        for (int i = 0; i < currentStrategyPercentages.Length; i++)
        {
            if(forceAllStrategiesAtMax)
                currentStrategyPercentages[i] = 1;
            else
                currentStrategyPercentages[i] = 0.5F;
        }

        permanentDatabasePath = "PermanentDatabase";
        ruleRepositoryPath = "RuleRepository";
        sentenceAnimationFolder = string.Empty;
        // GameObject.Find returns null when no active object has this name; the block is then
        // skipped and the defaults stay.
        GameObject aiInitialSettings = GameObject.Find("AIInitialSettings");
        if(aiInitialSettings)
        {
            AIInitialSettings settings = aiInitialSettings.GetComponent<AIInitialSettings>();
            // Assigns the settings array itself, not a copy, so writes through
            // currentStrategyPercentages, including the next line and later
            // AdjustStrategyFrequency consequences, also change settings.strategyPercentages.
            currentStrategyPercentages = settings.strategyPercentages;
            currentStrategyPercentages[0] = 1; // Explanations will always be given when first performing a procedure
            fearSensitivity = settings.fearSensitivity;
            currentProcedure = settings.selectedProcedure;
            currentDoorLesson = settings.currentDoorLesson;
            totalDoorLessons = settings.totalDoorLessons;
            currentAircraftModel = settings.aircraftModel;
            if (settings.forceLanguage)
                languageToUse = settings.languageToForce;
            if (settings.customPermanentDatabasePath != string.Empty)
                permanentDatabasePath = settings.customPermanentDatabasePath;
            if (settings.customRuleRepositoryPath != string.Empty)
                ruleRepositoryPath = settings.customRuleRepositoryPath;
            if (settings.customSentenceAnimationFolder != string.Empty)
                sentenceAnimationFolder = settings.customSentenceAnimationFolder + "/";
            if (settings.demonstratorGender != string.Empty)
                demonstratorGender = settings.demonstratorGender;
        }
	}

    // Use this for initialization
    void Start ()
    {
        // Get the lists of the whole database where the lessons parameters are
        TextAsset asset = (TextAsset)Resources.Load("Rule Engine/" + permanentDatabasePath);
        // The database asset must exist at Rule Engine/ plus permanentDatabasePath; its whole text
        // is deserialized into the schema root type.
        XmlSerializer deserializer = new XmlSerializer(typeof(SafetyTourPermanentDatabaseType));
        using (StringReader reader = new StringReader(asset.text))
        {
            permanentDatabase = (SafetyTourPermanentDatabaseType)deserializer.Deserialize(reader);
            // Each database array is copied into a List so the consequences can filter it with
            // Find and FindAll.
            animatedSentenceList = new List<AnimatedSentenceType>(permanentDatabase.AnimatedSentences);
            totalStepList = new List<TotalStepType>(permanentDatabase.TotalSteps);
            demonstrationList = new List<DemonstrationType>(permanentDatabase.Demonstrations);
            interactionExplanationList = new List<InteractionExplanationType>(permanentDatabase.InteractionExplanations);
            procedureExplanationList = new List<ProcedureExplanationType>(permanentDatabase.ProcedureExplanations);
            recommendedMaxTrialTimeList = new List<RecommendedMaxTrialTimeType>(permanentDatabase.RecommendedMaxTrialTimes);
            interactionCameraList = new List<InteractionCameraType>(permanentDatabase.InteractionCameras);
        }

        // Get the lists of the rule repository
        TextAsset ruleRepositoryAsset = (TextAsset)Resources.Load("Rule Engine/" + ruleRepositoryPath);
        XmlSerializer ruleRepositoryDeserializer = new XmlSerializer(typeof(SafetyTourRuleRepositoryType));
        using (StringReader reader = new StringReader(ruleRepositoryAsset.text))
        {
            ruleRepository = (SafetyTourRuleRepositoryType)ruleRepositoryDeserializer.Deserialize(reader);
        }

        // Built after Awake so the expected shares reflect the final percentages; a percentage of
        // 0.7 gives the row [0.3, 0.7].
        strategyAttivationExpectedFrequencies = new float[System.Enum.GetNames(typeof(StrategyType)).Length][];
        for (int i = 0; i < strategyAttivationExpectedFrequencies.Length; i++)
        {
            strategyAttivationExpectedFrequencies[i] = new float[2];
            strategyAttivationExpectedFrequencies[i][0] = 1 - currentStrategyPercentages[i]; // Non attivation
            strategyAttivationExpectedFrequencies[i][1] = currentStrategyPercentages[i];  // Attivation
        } // Values of expected frequencies for averall and per situation.

        // Observed frequencies are created only once and kept across procedures.
        if(strategyAttivationObservedFrequencies == null)
        {
            // The row count comes from StrategyType, the same count as the expected-frequency
            // array used as the loop bound.
            strategyAttivationObservedFrequencies = new int[System.Enum.GetNames(typeof(StrategyType)).Length][];
            for (int i = 0; i < strategyAttivationExpectedFrequencies.Length; i++)
            {
                strategyAttivationObservedFrequencies[i] = new int[2];
            }
        }

        // Initialize the variables that are part of the working memory
        currentPhase = PhaseType.ProcedureIntroduction;
        // Start leaves timeWhenCurrentStepStarted and timeWhenCurrentTrialStarted at 0; GoToTrial
        // and the InitProcedureTrial consequence set them.
        currentStep = 0;
        userStartedInteraction = false;
        userCompletedInteraction = false;
        timeWhenUserCompletedInteraction = -1;
        timeWhenUserStartedInteraction = -1;
        // Each Find returns the same TotalSteps entry; a procedure with 4 steps gets five arrays
        // of 4 zeros.
        hintsOfferedInCurrentTrial = new int[totalStepList.Find(t => t.Procedure == currentProcedure).TotalSteps];
        hintsGivenInCurrentTrial = new int[totalStepList.Find(t => t.Procedure == currentProcedure).TotalSteps];
        userErrorsInCurrentTrial = new int[totalStepList.Find(t => t.Procedure == currentProcedure).TotalSteps];
        interactionExplanationsInCurrentTrial = new int[totalStepList.Find(t => t.Procedure == currentProcedure).TotalSteps];
        procedureExplanationsInCurrentTrial = new int[totalStepList.Find(t => t.Procedure == currentProcedure).TotalSteps];

        // Assign the speaker for all next explanations and demonstrations
        sentenceSpeaker = VirtualAgentRoleType.Demonstrator;

        // InitProcedure receives false only for the Female demonstrator and true for any other
        // value.
        if(demonstratorGender.Equals("Female"))
            ProceduresManager.instance.InitProcedure(currentProcedure, "Default", false, currentAircraftModel);
        else
            ProceduresManager.instance.InitProcedure(currentProcedure, "Default", true, currentAircraftModel);

        demonstrations = 0;
        additionalExplanations = 0;
        atLeastATrialWasSuccessful = false;
        
        // A logger prefab is spawned only when none exists, because later consequences call
        // AirSafetyWorldLogger.instance directly.
        if(AirSafetyWorldLogger.instance == null)
            Instantiate(Resources.Load("ASWLogger"));
		// StartCoroutine runs the loop up to its first WaitUntil, which the assignment just below
		// releases.
		StartCoroutine (MatchResolveActLoop ());
        ruleEngineStarted = true;
    }

    /// <summary>
    /// Resets the trial's working memory the way the InitProcedureTrial consequence does, then
    /// forces the Monitoring phase and shows the hint button. It leaves consequenceCompleted alone
    /// and sets changedWorkingMemory, so a loop that is partway through the fired rules re-matches
    /// against the new phase.
    /// </summary>
    public void GoToTrial()
    {
        // Initialize the variables that are part of the working memory
        currentStep = 0;
        userStartedInteraction = false;
        userCompletedInteraction = false;
        timeWhenUserCompletedInteraction = -1;
        timeWhenUserStartedInteraction = -1;
        timeWhenCurrentStepStarted = Time.time;
        timeWhenCurrentTrialStarted = Time.time;
        hintsOfferedInCurrentTrial = new int[totalStepList.Find(t => t.Procedure == currentProcedure).TotalSteps];
        hintsGivenInCurrentTrial = new int[totalStepList.Find(t => t.Procedure == currentProcedure).TotalSteps];
        userErrorsInCurrentTrial = new int[totalStepList.Find(t => t.Procedure == currentProcedure).TotalSteps];
        interactionExplanationsInCurrentTrial = new int[totalStepList.Find(t => t.Procedure == currentProcedure).TotalSteps];
        procedureExplanationsInCurrentTrial = new int[totalStepList.Find(t => t.Procedure == currentProcedure).TotalSteps];
        retryRequestShown = false;
        rewardScreenShown = false;
        userAcceptedToRetry = false;

        // Set the camera of the interactable agent for the first step
        ProceduresManager.instance.ChangeInteractionStep(currentProcedure, currentStep, interactionCameraList.Find(c => c.Procedure == currentProcedure && c.Step == currentStep).Camera);

        // Start a new record in the trial in the Air Safety World's log
        AirSafetyWorldLogger.instance.SafetyCoachStartTrial();

        // The hint button is shown at the start of every trial begun through this method.
        SafetyTourMenuManager.instance.ShowHintButton();

        currentPhase = PhaseType.Monitoring;
        changedWorkingMemory = true;
    }

    /// <summary>
    /// Sets the flag that MatchResolveActLoop waits on; Start already sets it, and this method
    /// loads no data.
    /// </summary>
    public void InitRuleEngine()
    {
        ruleEngineStarted = true;
    }
    
	/// <summary>
	/// Runs for the component's lifetime. Each pass either plays one random sentence in debug mode
	/// or performs one match, then runs the fired rules in salience order, yielding after every
	/// consequence until consequenceCompleted is set, and finally sleeps 0.2 s before matching
	/// again.
	/// </summary>
	private IEnumerator MatchResolveActLoop ()
    {
        // Holds the loop until Start or InitRuleEngine marks the engine as started, so no rule
        // runs before the database and repository are loaded.
        yield return new WaitUntil(() => ruleEngineStarted);

        while (true)
        {
            // The first loop code is for debug purposes only: it plays all lip syncs randomly.
            if (debugMode)
            {
                // Cleared before Say so that only the completion signal for this sentence releases
                // the wait.
                consequenceCompleted = false;                

                List<AnimatedSentenceType> currentAnimatedSentenceList = this.animatedSentenceList;

                if (currentAnimatedSentenceList.Count > 0)
                {
                    // Random.Range with int bounds excludes the upper bound, so any index from 0
                    // to Count-1 can be chosen.
                    int sentenceIndex = Random.Range(0, currentAnimatedSentenceList.Count);

                    string sentenceToSay = string.Empty;
                    // Takes the first text whose lang matches; with no match the animation still
                    // plays with an empty text.
                    for (int i = 0; i < currentAnimatedSentenceList[sentenceIndex].SentenceText.Length; i++)
                    {
                        if (currentAnimatedSentenceList[sentenceIndex].SentenceText[i].lang == languageToUse)
                        {
                            sentenceToSay = currentAnimatedSentenceList[sentenceIndex].SentenceText[i].Value;
                            break;
                        }
                    }
                    
                    ProceduresManager.instance.Say(sentenceSpeaker,
                                                   "LipSyncFiles/" + languageToUse.ToString() + "/" + demonstratorGender + "/" + sentenceAnimationFolder + currentAnimatedSentenceList[sentenceIndex].Procedure.ToString() + "/" + currentAnimatedSentenceList[sentenceIndex].SentenceAnimation,
                                                   sentenceToSay,
                                                   currentAnimatedSentenceList[sentenceIndex].Emotion,
                                                   currentAnimatedSentenceList[sentenceIndex].Gesture,
                                                   ProceduresManager.AckRequired.Say,
                                                   -1);
                }
                // Demo mode only: plays random sentences with no rule evaluation, each from its own
                // procedure's folder.
                yield return new WaitUntil(() => consequenceCompleted);
            }
            // This is the real AI code: analyzes rules an execute them sequentially in a match-resolve-act loop.
            else
            {
                // "Match" phase                
                List<SafetyTourRuleType> firedRulesList = new List<SafetyTourRuleType>();
                // Evaluate each rule and see if it fired
                for (int i = 0; i < ruleRepository.SafetyTourRules.SafetyTourRule.Length; i++)
                {
                    // Every rule is evaluated against the same working memory before any
                    // consequence runs. A ShouldUseStrategy condition records its random outcome
                    // during this evaluation even if its rule is later skipped, and And and Or
                    // stop at the first deciding clause, so strategy clauses after it are not
                    // drawn.
                    if (EvaluateRuleCondition(ruleRepository.SafetyTourRules.SafetyTourRule[i].Condition))
                        firedRulesList.Add(ruleRepository.SafetyTourRules.SafetyTourRule[i]);
                }

                // Cleared after matching, so only changes made while acting, by consequences or by
                // User* callbacks during the waits, cause an early re-match.
                changedWorkingMemory = false;

                // "Resolve" phase: Choose the rule to execute
                firedRulesList.Sort(delegate (SafetyTourRuleType r1, SafetyTourRuleType r2) { return r2.Salience.CompareTo(r1.Salience); });
                // Comparing r2 to r1 sorts by descending salience, so saliences 1, 5, 3 run as 5,
                // 3, 1; List.Sort is not stable, so the order among equal saliences is not
                // guaranteed.
                SafetyTourRuleType[] firedRulesArray = firedRulesList.ToArray();
                for (int i = 0; i < firedRulesArray.Length; i++)
                {
                    // "Act" phase: Execute the consequence
                    for (int j = 0; j < firedRulesArray[i].Consequence.Length; j++)
                    {
                        // Reset before each consequence so the wait belongs to this consequence
                        // alone; consequences that finish synchronously set it back to true inside
                        // ExecuteConsequence, which releases the wait without outside help.
                        consequenceCompleted = false;

                        ExecuteConsequence(firedRulesArray[i].Consequence[j]);
                        // Consequences that hand off work, such as Say, Demonstrate, the
                        // explanations, the Show* requests and the fades, leave the flag false
                        // until ConsequenceCompleted or one of the User* decision callbacks sets
                        // it.
                        yield return new WaitUntil(() => consequenceCompleted);
                    }

                    // If the working memory was changed, a new Match phase is needed
                    if (changedWorkingMemory)
                        break;
                }
            }

            // The pause follows every pass, including passes in which no rule fired, so matching
            // is polled at most five times per second.
            yield return new WaitForSeconds(0.2F);
        }
	}

    /// <summary>
    /// Evaluates the condition on each rule recursively.
    /// </summary>
    /// <returns><c>true</c>, if the condition is true, <c>false</c> otherwise.</returns>
    /// <param name="condition">Condition.</param>
    private bool EvaluateRuleCondition(ConditionType condition)
    {
        // Each 'as' cast yields null unless the condition is of that schema type; the if-chain
        // below dispatches on the first non-null one, and an unrecognized type evaluates to false.
        IsPhaseConditionType isPhaseCondition = condition as IsPhaseConditionType;
        IsProcedureConditionType isProcedureCondition = condition as IsProcedureConditionType;
        ShouldUseStrategyConditionType shouldUseStrategyCondition = condition as ShouldUseStrategyConditionType;
        NotConditionType notCondition = condition as NotConditionType; 
        AndConditionType andCondition = condition as AndConditionType;
        OrConditionType orCondition = condition as OrConditionType;
        LessConditionType lessCondition = condition as LessConditionType;
        EqualConditionType equalCondition = condition as EqualConditionType;
        GreaterConditionType greaterCondition = condition as GreaterConditionType;
        BooleanVariableConditionType booleanVariableCondition = condition as BooleanVariableConditionType;
        IsParticularInteractionConditionType particularInteractionCondition = condition as IsParticularInteractionConditionType;

        if (isPhaseCondition != null)
        {
            return isPhaseCondition.Phase == currentPhase;
        }
        else if (isProcedureCondition != null)
        {
            return isProcedureCondition.Procedure == currentProcedure;
        }
        else if (particularInteractionCondition != null)
        {
            return particularInteractionCondition.ParticularInteraction == particularInteraction;
        }
        else if (shouldUseStrategyCondition != null)
        {
            // Not a pure read: every evaluation draws a random number and adds one to the
            // strategy's observed counts.
            return ShouldUseStrategy(shouldUseStrategyCondition.Strategy);
        }
        else if (notCondition != null)
        {
            return !EvaluateRuleCondition(notCondition.Condition);
        }
        else  if (andCondition != null)
        {
            // An And with no children is true; otherwise it returns false at the first false child
            // without evaluating the rest.
            bool result = true;
            for (int i = 0; i < andCondition.Condition.Length; i++)
            {
                if (!EvaluateRuleCondition(andCondition.Condition[i]))
                {
                    result = false;
                    break;
                }
            }
            return result;
        }
        else if (orCondition != null)
        {
            // An Or with no children is false; otherwise it returns true at the first true child
            // without evaluating the rest.
            bool result = false;
            for (int i = 0; i < orCondition.Condition.Length; i++)
            {
                if (EvaluateRuleCondition(orCondition.Condition[i]))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
        else if (lessCondition != null)
        {
            double expression1 = EvaluateExpression(lessCondition.Expression1);
            double expression2 = EvaluateExpression(lessCondition.Expression2);
            return expression1 < expression2;
        }
        else if (equalCondition != null)
        {
            double expression1 = EvaluateExpression(equalCondition.Expression1);
            double expression2 = EvaluateExpression(equalCondition.Expression2);
            // Compares the two doubles exactly, so it fits whole-number variables such as
            // CurrentStep and the counters better than time-based values.
            return expression1 == expression2;
        }
        else if (greaterCondition != null)
        {
            double expression1 = EvaluateExpression(greaterCondition.Expression1);
            double expression2 = EvaluateExpression(greaterCondition.Expression2);
            return expression1 > expression2;
        }
        else  if (booleanVariableCondition != null)
        {
            // Flags are read through EvaluateBooleanVariable, which has no case for
            // userStartedInteraction or userCompletedInteraction; rules see those only through the
            // TimeSince variables.
            return EvaluateBooleanVariable(booleanVariableCondition.BooleanVariable);
        }
        return false;
    }

    /// <summary>
    /// Evaluate the boolean variable through the boolean variable type
    /// </summary>
    /// <returns><c>true</c>, if the boolean variable is true, <c>false</c> otherwise.</returns>
    /// <param name="booleanVariable">Condition.</param>
    private bool EvaluateBooleanVariable(BooleanVariableType booleanVariable)
    {
        // Any BooleanVariableType value without a case below reads as false.
        switch(booleanVariable)
        {
            case BooleanVariableType.RepeatWhyOrTryRequestShown:
                return repeatWhyOrTryRequestShown;
            case BooleanVariableType.UserAskedToRepeat:
                return userAskedToRepeat;
            case BooleanVariableType.UserAskedWhy:
                return userAskedWhy;
            case BooleanVariableType.UserDecidedToTry:
                return userDecidedToTry;
            case BooleanVariableType.UserRequestedHint:
                return userRequestedHint;
            case BooleanVariableType.UserHasMadeErrorInCurrentStep:
                return userHasMadeErrorInCurrentStep;
            case BooleanVariableType.RetryRequestShown:
                return retryRequestShown;
            case BooleanVariableType.UserAcceptedToRetry:
                return userAcceptedToRetry;
            case BooleanVariableType.RewardScreenShown:
                return rewardScreenShown;
            case BooleanVariableType.UserAcknowledgedRewardScreen:
                return userAckowledgeRewardScreen;
            default:
                return false;
        }
    }

    /// <summary>
    /// Evaluates the expression recursively.
    /// </summary>
    /// <returns>The value of the expression.</returns>
    /// <param name="expression">Expression.</param>
    private double EvaluateExpression(ExpressionType expression)
    {
        // Constants, variables and sums are the only expression kinds handled; anything else
        // evaluates to 0.
        NumericConstantExpressionType constantExpression = expression as NumericConstantExpressionType;
        NumericVariableExpressionType variableExpression = expression as NumericVariableExpressionType;
        SumExpressionType sumExpression = expression as SumExpressionType;

        if (constantExpression != null)
        {
            return constantExpression.NumericConstant;
        }
        else if (variableExpression != null)
        {
            NumericVariableType numericVariable = variableExpression.NumericVariable;
            switch(numericVariable)
            {
                case NumericVariableType.CurrentStep:
                    return currentStep;
                case NumericVariableType.TotalSteps:
                    // Looked up again on every evaluation; a procedure with 6 steps yields 6, one
                    // more than the highest valid currentStep.
                    return totalStepList.Find(t => t.Procedure == currentProcedure).TotalSteps;
                case NumericVariableType.CurrentDoorLesson:
                    return currentDoorLesson;
                case NumericVariableType.TotalDoorLessons:
                    return totalDoorLessons;
                case NumericVariableType.TimeSinceUserCompletedAction:
                    // Reads 0 until UserCompletedInteraction or a decision callback sets the flag,
                    // and each of those also sets the timestamp, so the -1 sentinel is never
                    // subtracted here.
                    if (userCompletedInteraction)
                        return Time.time - timeWhenUserCompletedInteraction;
                    else
                        return 0;
                case NumericVariableType.TimeSinceUserStartedAction:
                    // Likewise 0 until UserStartedInteraction; the ResetTimeSinceUserStartedAction
                    // consequence moves the start time to now without touching the flag.
                    if (userStartedInteraction)
                        return Time.time - timeWhenUserStartedInteraction;
                    else
                        return 0;
                case NumericVariableType.TimeSinceCurrentStepStarted:
                    // Reset on step changes, on trial starts and by the ResetCurrentStepTime
                    // consequence; before the first trial it is still 0, so this returns the time
                    // since startup.
                    return Time.time - timeWhenCurrentStepStarted;
                case NumericVariableType.HintsGivenInCurrentStep:
                    // These per-step reads index by currentStep, so they need currentStep below
                    // the procedure's TotalSteps.
                    return hintsGivenInCurrentTrial[currentStep];
                case NumericVariableType.HintsOfferedInCurrentStep:
                    return hintsOfferedInCurrentTrial[currentStep];
                case NumericVariableType.ProcedureExplanationsInCurrentStep:
                    return procedureExplanationsInCurrentTrial[currentStep];
                case NumericVariableType.InteractionExplanationsInCurrentStep:
                    return interactionExplanationsInCurrentTrial[currentStep];
                case NumericVariableType.FearSensitivity:
                    return fearSensitivity;
                case NumericVariableType.DurationOfCurrentTrial:
                    // Uses the end time stored by the last SaveTrial consequence; a start of 12.0
                    // and an end of 47.5 give 35.5.
                    return timeWhenCurrentTrialEnded - timeWhenCurrentTrialStarted;
                case NumericVariableType.ErrorsInCurrentTrial:
                    // Sums every step's error count in the current trial; per-step counts [0, 2,
                    // 1] give 3.
                    int errors = 0;
                    for (int i = 0; i < userErrorsInCurrentTrial.Length; i++)
                    {
                        errors += userErrorsInCurrentTrial[i];
                    }
                    return errors;
                case NumericVariableType.HintsGivenInCurrentTrial:
                        // Same summation over the hints given; counts [1, 0, 2] give 3.
                        int hintsGiven = 0;
                        for (int i = 0; i < hintsGivenInCurrentTrial.Length; i++)
                        {
                            hintsGiven += hintsGivenInCurrentTrial[i];
                        }
                        return hintsGiven;
                case NumericVariableType.MaxTrialTime:
                    // Read from the recommended-max-time entry of the current procedure on every
                    // evaluation.
                    return recommendedMaxTrialTimeList.Find(r => r.Procedure == currentProcedure).RecommendedMaxTime;
                case NumericVariableType.TrialRepetitions:
                    return trialRepetitions;
                default:
                    return 0;
            }
        }
        else if (sumExpression != null)
        {
            // Sums nest, so a + b + c is a sum whose first operand is itself a sum; both sides are
            // evaluated recursively.
            double sumExpression1 = EvaluateExpression(sumExpression.Expression1);
            double sumExpression2 = EvaluateExpression(sumExpression.Expression2);
            return sumExpression1 + sumExpression2;
        }

        return 0;
	}

    /// <summary>
    /// Executes the consequence.
    /// </summary>
    /// <param name="consequence">Consequence.</param>
    private void ExecuteConsequence(ConsequenceType consequence)
    {
        // As in EvaluateRuleCondition, every cast is tried and the first non-null branch of the
        // chain runs. Each branch either sets consequenceCompleted itself or leaves it for an
        // outside call, and a type with no branch completes at once through the final else.
        SayConsequenceType sayConsequence = consequence as SayConsequenceType;
        ChangePhaseConsequenceType changePhaseConsequence = consequence as ChangePhaseConsequenceType;
        DemonstrateConsequenceType demonstrateConsequence = consequence as DemonstrateConsequenceType;
        IncreaseInteractionStepConsequenceType increaseInteractionStepConsequence = consequence as IncreaseInteractionStepConsequenceType;
        IncreaseDemonstrationStepConsequenceType increaseDemonstrationStepConsequence = consequence as IncreaseDemonstrationStepConsequenceType;
        ResetCurrentStepTimeConsequenceType resetCurrentStepTimeConsequence = consequence as ResetCurrentStepTimeConsequenceType;
        ResetOfferedHintsConsequenceType resetOfferedHintsConsequence = consequence as ResetOfferedHintsConsequenceType;
        IncreaseHintsGivenInCurrentStepConsequenceType increaseHintsGivenInCurrentStepConsequence = consequence as IncreaseHintsGivenInCurrentStepConsequenceType;
        IncreaseHintsOfferedInCurrentStepConsequenceType increaseHintsOfferedInCurrentStepConsequence = consequence as IncreaseHintsOfferedInCurrentStepConsequenceType;
        IncreaseInteractionExplanationsInCurrentStepConsequenceType increaseInteractionExplanationsInCurrentStepConsequence = consequence as IncreaseInteractionExplanationsInCurrentStepConsequenceType;
        IncreaseProcedureExplanationsInCurrentStepConsequenceType increaseProcedureExplanationsInCurrentStepConsequence = consequence as IncreaseProcedureExplanationsInCurrentStepConsequenceType;
        IncreaseUserErrorsInCurrentStepConsequenceType increaseUserErrorsInCurrentStepConsequence = consequence as IncreaseUserErrorsInCurrentStepConsequenceType;
        ExplainInteractionConsequenceType explainInteractionConsequence = consequence as ExplainInteractionConsequenceType;
        ExplainProcedureConsequenceType explainProcedureConsequence = consequence as ExplainProcedureConsequenceType;
        InitProcedureTrialConsequenceType initProcedureTrialConsequence = consequence as InitProcedureTrialConsequenceType;
        InitDemonstrationConsequenceType initDemonstrationConsequence = consequence as InitDemonstrationConsequenceType;
        SetSentenceSpeakerConsequenceType setSentenceSpeakerConsequence = consequence as SetSentenceSpeakerConsequenceType;
        SaveTrialConsequenceType saveTrialConsequence = consequence as SaveTrialConsequenceType;
        ShowRetryRequestConsequenceType showRetryConsequence = consequence as ShowRetryRequestConsequenceType;
        ShowRepeatWhyOrTryRequestConsequenceType showRepeatWnhyOrTryConsequence = consequence as ShowRepeatWhyOrTryRequestConsequenceType;
        ResetWholePositionConsequenceType resetWholePositionConsequence = consequence as ResetWholePositionConsequenceType;
        ResetStepPositionConsequenceType resetStepPositionConsequence = consequence as ResetStepPositionConsequenceType;
        ResetUserActionConsequenceType resetUserActionConsequence = consequence as ResetUserActionConsequenceType;
        ResetTimeSinceUserStartedActionConsequenceType resetTimeSinceUserStartedActionConsequence = consequence as ResetTimeSinceUserStartedActionConsequenceType;
        ShowHelpButtonConsequenceType showHelpButtonConsequence = consequence as ShowHelpButtonConsequenceType;
        HideHelpButtonConsequenceType hideHelpButtonConsequence = consequence as HideHelpButtonConsequenceType;
        LookAtUserConsequenceType lookAtUserConsequence = consequence as LookAtUserConsequenceType;
        AdjustStrategyFrequencyConsequenceType adjustStrategyFrequencyConsequence = consequence as AdjustStrategyFrequencyConsequenceType;
        IncreaseTrialRepetitionsConsequenceType increaseTrialRepetitionsConsequence = consequence as IncreaseTrialRepetitionsConsequenceType;
        FadeInScreenConsequenceType fadeInScreenConsequence = consequence as FadeInScreenConsequenceType;
        FadeOutScreenConsequenceType fadeOutScreenConsequence = consequence as FadeOutScreenConsequenceType;
        FinishLessonConsequenceType finishLessonConsequence = consequence as FinishLessonConsequenceType;
        ShowRewardScreenConsequenceType showRewardScreenConsequence = consequence as ShowRewardScreenConsequenceType;
        StopUserInteractionConsequenceType stopUserInteractionConsequenceType = consequence as StopUserInteractionConsequenceType;

        // The default lip-sync subfolder is the current procedure's name; the Say branch switches
        // it to the Any folder when it falls back to shared sentences.
        string predecessorFolder = currentProcedure.ToString() + "/";

        if (sayConsequence != null)
        {
            // First choice: sentences for this procedure, concept and strategy whose model list
            // contains the current aircraft model.
            List<AnimatedSentenceType> sentenceList = animatedSentenceList.FindAll(s => s.Procedure == currentProcedure && s.Concept == sayConsequence.Concept && s.Strategy == sayConsequence.Strategy && s.AircraftModels != null && System.Array.Exists(s.AircraftModels, a => a.Equals(currentAircraftModel)));

            // Second choice: the same match among sentences that carry no model list at all.
            if(sentenceList.Count == 0)
                sentenceList = animatedSentenceList.FindAll(s => s.Procedure == currentProcedure && s.Concept == sayConsequence.Concept && s.Strategy == sayConsequence.Strategy && s.AircraftModels == null);

            if(sentenceList.Count == 0)
            {
                // Last choice: shared sentences under ProcedureType.Any, taken whatever their
                // model lists, with the path pointed at the Any folder.
                predecessorFolder = ProcedureType.Any.ToString() + "/";
                sentenceList = animatedSentenceList.FindAll(s => s.Procedure == ProcedureType.Any && s.Concept == sayConsequence.Concept && s.Strategy == sayConsequence.Strategy);
            }
            // With no sentence found at any level, the consequence completes at once so the loop
            // is not held.
            if (sentenceList.Count > 0)
            {
                // One matching sentence is picked at random, so repeated Say consequences for the
                // same concept can vary.
                int sentenceIndex = Random.Range(0, sentenceList.Count);

                string sentenceToSay = string.Empty;
                for (int i = 0; i < sentenceList[sentenceIndex].SentenceText.Length; i++)
                {
                    if (sentenceList[sentenceIndex].SentenceText[i].lang == languageToUse)
                    {
                        sentenceToSay = sentenceList[sentenceIndex].SentenceText[i].Value;
                        break;
                    }
                }

                // The path has the form LipSyncFiles/language/gender/ followed by the custom
                // folder, the procedure or Any folder and the animation name; this branch leaves
                // consequenceCompleted false, so the loop waits for ConsequenceCompleted.
                ProceduresManager.instance.Say(sentenceSpeaker,
                                               "LipSyncFiles/" + languageToUse.ToString() + "/" + demonstratorGender + "/" + sentenceAnimationFolder + predecessorFolder + sentenceList[sentenceIndex].SentenceAnimation,
                                               sentenceToSay,
                                               sentenceList[sentenceIndex].Emotion,
                                               sentenceList[sentenceIndex].Gesture,
                                               ProceduresManager.AckRequired.Say,
                                               -1);
            }
            else
                consequenceCompleted = true;
        }
        else if (changePhaseConsequence != null)
        {
            // Sets changedWorkingMemory so that, after this rule's remaining consequences, the
            // loop re-matches against the new phase.
            currentPhase = changePhaseConsequence.Phase;
            changedWorkingMemory = true;
            consequenceCompleted = true;
        }
        else if (demonstrateConsequence != null)
        {
            // Same two-level model lookup as Say, keyed by procedure and current step;
            // demonstrations have no Any fallback.
            DemonstrationType demonstration = demonstrationList.Find(d => d.Procedure == currentProcedure && d.Step == currentStep && d.AircraftModels != null && System.Array.Exists(d.AircraftModels, a => a.Equals(currentAircraftModel)));
            if (demonstration == null)
                demonstration = demonstrationList.Find(d => d.Procedure == currentProcedure && d.Step == currentStep && d.AircraftModels == null);
            if (demonstration != null)
            {
                string sentenceToSay = string.Empty;
                for (int i = 0; i < demonstration.SentenceText.Length; i++)
                {
                    if (demonstration.SentenceText[i].lang == languageToUse)
                    {
                        sentenceToSay = demonstration.SentenceText[i].Value;
                        break;
                    }
                }

                if (demonstration.AdditionalExplanations != null)
                {
                    for (int i = 0; i < demonstration.AdditionalExplanations.Length; i++)
                    {
                        // The prefix is written into the shared database objects, and the
                        // StartsWith check keeps a second demonstration of the same step from
                        // prefixing the path twice.
                        if(!demonstration.AdditionalExplanations[i].SentenceAnimation.StartsWith("LipSyncFiles/"))
                            demonstration.AdditionalExplanations[i].SentenceAnimation = "LipSyncFiles/" + languageToUse.ToString() + "/" + demonstratorGender + "/" + sentenceAnimationFolder + predecessorFolder + demonstration.AdditionalExplanations[i].SentenceAnimation;
                    }
                }
                // Completion of the demonstration is left to ConsequenceCompleted; this branch
                // does not set the flag.
                ProceduresManager.instance.Demonstrate(demonstration.Procedure,
                                                       demonstration.Step,
                                                       sentenceSpeaker,
                                                       "LipSyncFiles/" + languageToUse.ToString() + "/" + demonstratorGender + "/" + sentenceAnimationFolder + predecessorFolder + demonstration.SentenceAnimation,
                                                       sentenceToSay,
                                                       demonstration.Emotion,
                                                       demonstration.DemonstrationAnimation,
                                                       demonstration.Camera,
                                                       demonstration.AdditionalExplanations);
            }
        }
        else if (increaseInteractionStepConsequence != null)
        {
            // Save the time taken and the hints given for the previous step in the log
            AirSafetyWorldLogger.instance.SafetyCoachStepChange(currentStep, Time.time - timeWhenCurrentStepStarted, hintsOfferedInCurrentTrial[currentStep], hintsGivenInCurrentTrial[currentStep], userErrorsInCurrentTrial[currentStep], interactionExplanationsInCurrentTrial[currentStep], procedureExplanationsInCurrentTrial[currentStep]);

            // The step's statistics are logged before the increment, so they describe the step
            // being left; moving on from step 2 sends the counters at index 2.
            currentStep++;
            userStartedInteraction = false;
            userCompletedInteraction = false;
            timeWhenUserCompletedInteraction = -1;
            timeWhenUserStartedInteraction = -1;
            timeWhenCurrentStepStarted = Time.time;
            changedWorkingMemory = true;

            string interactionCameraName = string.Empty;
            // If no camera entry exists for the new step, an empty camera name is passed on.
            InteractionCameraType interactionCameraType = interactionCameraList.Find(c => c.Procedure == currentProcedure && c.Step == currentStep);
            if (interactionCameraType != null)
                interactionCameraName = interactionCameraType.Camera;
            // Completion is not set here; the loop waits for ConsequenceCompleted.
            ProceduresManager.instance.ChangeInteractionStep(currentProcedure, currentStep, interactionCameraName);
        }
        else if (increaseDemonstrationStepConsequence != null)
        {
            // Advances without logging or changing the camera and completes at once, unlike the
            // interaction step increase.
            currentStep++;
            timeWhenCurrentStepStarted = Time.time;
            changedWorkingMemory = true;
            consequenceCompleted = true;
        }
        else if (resetCurrentStepTimeConsequence != null)
        {
            timeWhenCurrentStepStarted = Time.time;
            changedWorkingMemory = true;
            consequenceCompleted = true;
        }
        else if (resetOfferedHintsConsequence != null)
        {
            // Only the current step's offered count is cleared; the hints already given are kept.
            hintsOfferedInCurrentTrial[currentStep] = 0;
            changedWorkingMemory = true;
            consequenceCompleted = true;
        }
        else if (adjustStrategyFrequencyConsequence != null)
        {
            // The change is additive and clamped to [0, 1]: 0.5 + 0.3 gives 0.8, and 0.9 + 0.3
            // gives 1.
            float newPercentage = Mathf.Clamp(currentStrategyPercentages[(int)adjustStrategyFrequencyConsequence.Strategy] + adjustStrategyFrequencyConsequence.Amount, 0, 1);
            currentStrategyPercentages[(int)adjustStrategyFrequencyConsequence.Strategy] = newPercentage;

            // The expected row follows the new percentage, so 0.8 becomes [0.2, 0.8]; the observed
            // counts are kept, so later chi-squared tests push the history toward the new ratio.
            strategyAttivationExpectedFrequencies[(int)adjustStrategyFrequencyConsequence.Strategy][0] = 1 - newPercentage; // Non attivation
            strategyAttivationExpectedFrequencies[(int)adjustStrategyFrequencyConsequence.Strategy][1] = newPercentage; // Attivation

            changedWorkingMemory = true;
            consequenceCompleted = true;
        }
        else if (resetUserActionConsequence != null)
        {
            // Clears every user-action flag and timestamp but keeps the per-step counters and the
            // request and answer flags.
            userRequestedHint = false;
            userStartedInteraction = false;
            userCompletedInteraction = false;
            particularInteraction = ParticularInteractionType.None;
            timeWhenUserCompletedInteraction = -1;
            timeWhenUserStartedInteraction = -1;
            changedWorkingMemory = true;
            consequenceCompleted = true;
        }
        else if (resetTimeSinceUserStartedActionConsequence != null)
        {
            // Restarts the started-action timer without touching userStartedInteraction, so
            // TimeSinceUserStartedAction counts from 0 again only while that flag is true.
            timeWhenUserStartedInteraction = Time.time;
            changedWorkingMemory = true;
            consequenceCompleted = true;
        }
        else if (increaseHintsGivenInCurrentStepConsequence != null)
        {
            // The counter branches below index by currentStep, which must be below the procedure's
            // TotalSteps.
            hintsGivenInCurrentTrial[currentStep]++;
            changedWorkingMemory = true;
            consequenceCompleted = true;
        }
        else if (increaseHintsOfferedInCurrentStepConsequence != null)
        {
            hintsOfferedInCurrentTrial[currentStep]++;
            changedWorkingMemory = true;
            consequenceCompleted = true;
        }
        else if (increaseUserErrorsInCurrentStepConsequence != null)
        {
            userErrorsInCurrentTrial[currentStep]++;
            changedWorkingMemory = true;
            consequenceCompleted = true;
        }
        else if (increaseInteractionExplanationsInCurrentStepConsequence != null)
        {
            interactionExplanationsInCurrentTrial[currentStep]++;
            changedWorkingMemory = true;
            consequenceCompleted = true;
        }
        else if (increaseTrialRepetitionsConsequence != null)
        {
            // Not tied to a step, so this counter also survives trial resets.
            trialRepetitions++;
            changedWorkingMemory = true;
            consequenceCompleted = true;
        }
        else if (increaseProcedureExplanationsInCurrentStepConsequence != null)
        {
            procedureExplanationsInCurrentTrial[currentStep]++;
            changedWorkingMemory = true;
            consequenceCompleted = true;
        }
        else if (explainInteractionConsequence != null)
        {
            // Matches procedure, current step, level and strategy, preferring an entry that lists
            // the current aircraft model over one with no model list.
            InteractionExplanationType interactionExplanation = interactionExplanationList.Find(i => i.Procedure == currentProcedure && i.Step == currentStep && i.Level == explainInteractionConsequence.Level && i.Strategy == explainInteractionConsequence.Strategy && i.AircraftModels != null && System.Array.Exists(i.AircraftModels, a => a.Equals(currentAircraftModel)));
            if(interactionExplanation == null)
                interactionExplanation = interactionExplanationList.Find(i => i.Procedure == currentProcedure && i.Step == currentStep && i.Level == explainInteractionConsequence.Level && i.Strategy == explainInteractionConsequence.Strategy && i.AircraftModels == null);
            if (interactionExplanation != null)
            {
                string sentenceToSay = string.Empty;
                for (int i = 0; i < interactionExplanation.SentenceText.Length; i++)
                {
                    if (interactionExplanation.SentenceText[i].lang == languageToUse)
                    {
                        sentenceToSay = interactionExplanation.SentenceText[i].Value;
                        break;
                    }
                }
                // Completion comes later through ConsequenceCompleted; no entry found also means
                // no call is made here.
                ProceduresManager.instance.ExplainInteraction(interactionExplanation.Procedure,
                                                       interactionExplanation.Step,
                                                       sentenceSpeaker,
                                                       "LipSyncFiles/" + languageToUse.ToString() + "/" + demonstratorGender + "/" + sentenceAnimationFolder + predecessorFolder + interactionExplanation.SentenceAnimation,
                                                       sentenceToSay,
                                                       interactionExplanation.Emotion,
                                                       interactionExplanation.DemonstrationAnimation,
                                                       interactionExplanation.UIAnimation,
                                                       interactionExplanation.Camera);
            }
        }
        else if (explainProcedureConsequence != null)
        {
            // Same two-level lookup as the interaction explanation, over the procedure
            // explanations.
            ProcedureExplanationType procedureExplanation = procedureExplanationList.Find(p => p.Procedure == currentProcedure && p.Step == currentStep && p.Level == explainProcedureConsequence.Level && p.Strategy == explainProcedureConsequence.Strategy && p.AircraftModels != null && System.Array.Exists(p.AircraftModels, a => a.Equals(currentAircraftModel)));
            if(procedureExplanation == null)
                procedureExplanation = procedureExplanationList.Find(p => p.Procedure == currentProcedure && p.Step == currentStep && p.Level == explainProcedureConsequence.Level && p.Strategy == explainProcedureConsequence.Strategy && p.AircraftModels == null);
            if (procedureExplanation != null)
            {
                string sentenceToSay = string.Empty;
                for (int i = 0; i < procedureExplanation.SentenceText.Length; i++)
                {
                    if (procedureExplanation.SentenceText[i].lang == languageToUse)
                    {
                        sentenceToSay = procedureExplanation.SentenceText[i].Value;
                        break;
                    }
                }
                ProceduresManager.instance.ExplainProcedure(procedureExplanation.Procedure,
                                                     procedureExplanation.Step,
                                                     sentenceSpeaker,
                                                     "LipSyncFiles/" + languageToUse.ToString() + "/" + demonstratorGender + "/" + sentenceAnimationFolder + predecessorFolder + procedureExplanation.SentenceAnimation,
                                                     sentenceToSay,
                                                     procedureExplanation.Emotion,
                                                     procedureExplanation.DemonstrationAnimation,
                                                     procedureExplanation.Camera);
            }
        }
        else if (initProcedureTrialConsequence != null)
        {
            // The same reset as GoToTrial without the phase change and hint button; the request
            // flags are cleared so conditions on RetryRequestShown, RewardScreenShown and
            // UserAcceptedToRetry read false again in the new trial.
            currentStep = 0;
            userStartedInteraction = false;
            userCompletedInteraction = false;
            timeWhenUserCompletedInteraction = -1;
            timeWhenUserStartedInteraction = -1;
            timeWhenCurrentStepStarted = Time.time;
            timeWhenCurrentTrialStarted = Time.time;
            hintsOfferedInCurrentTrial = new int[totalStepList.Find(t => t.Procedure == currentProcedure).TotalSteps];
            hintsGivenInCurrentTrial = new int[totalStepList.Find(t => t.Procedure == currentProcedure).TotalSteps];
            userErrorsInCurrentTrial = new int[totalStepList.Find(t => t.Procedure == currentProcedure).TotalSteps];
            interactionExplanationsInCurrentTrial = new int[totalStepList.Find(t => t.Procedure == currentProcedure).TotalSteps];
            procedureExplanationsInCurrentTrial = new int[totalStepList.Find(t => t.Procedure == currentProcedure).TotalSteps];
            retryRequestShown = false;
            rewardScreenShown = false;
            userAcceptedToRetry = false;
            changedWorkingMemory = true;
            // Reads .Camera directly, so a camera entry for step 0 of the procedure must exist;
            // completion is left to ConsequenceCompleted.
            ProceduresManager.instance.ChangeInteractionStep(currentProcedure, currentStep, interactionCameraList.Find(c => c.Procedure == currentProcedure && c.Step == currentStep).Camera);
            // Start a new record in the trial in the Air Safety World's log
            AirSafetyWorldLogger.instance.SafetyCoachStartTrial();
        }
        else if (initDemonstrationConsequence != null)
        {
            // Returns to step 0 for a fresh demonstration and clears repeatWhyOrTryRequestShown,
            // while the repeat, why and try answers stay until the next request clears them.
            currentStep = 0;
            userStartedInteraction = false;
            userCompletedInteraction = false;
            timeWhenUserCompletedInteraction = -1;
            timeWhenUserStartedInteraction = -1;
            repeatWhyOrTryRequestShown = false;
            changedWorkingMemory = true;
            consequenceCompleted = true;
            demonstrations++;
        }
        else if (setSentenceSpeakerConsequence != null)
        {
            // Does not set changedWorkingMemory, because no condition reads the speaker.
            sentenceSpeaker = setSentenceSpeakerConsequence.Speaker;
            consequenceCompleted = true;
        }
        else if (saveTrialConsequence != null)
        {
            // Stores the end time read by DurationOfCurrentTrial; the logged duration uses the
            // same two timestamps.
            timeWhenCurrentTrialEnded = Time.time;
            changedWorkingMemory = true;
            consequenceCompleted = true;
            // Save the duration of the trial in the log
            AirSafetyWorldLogger.instance.SafetyCoachStopTrial(timeWhenCurrentTrialEnded - timeWhenCurrentTrialStarted);
        }
        else if (showRetryConsequence != null)
        {
            // The argument is false only on the last door lesson or when both door-lesson values
            // are -1, since equal values make the comparison true. The loop then waits for
            // UserHasTakenRetryDecision.
            retryRequestShown = true;
            changedWorkingMemory = true;
            SafetyTourMenuManager.instance.ShowRetryOrContinueRequest(!(currentDoorLesson == totalDoorLessons));
        }
        else if (showRepeatWnhyOrTryConsequence != null)
        {
            // Clears the three possible answers before showing the request, so conditions see only
            // the answer to this request; UserDecidedToTry, UserAskedToRepeat or UserAskedWhy
            // releases the wait.
            repeatWhyOrTryRequestShown = true;
            userAskedToRepeat = false;
            userAskedWhy = false;
            userDecidedToTry = false;
            changedWorkingMemory = true;
            SafetyTourMenuManager.instance.ShowRepeatWhyOrTryRequest();
        }
        else if (resetWholePositionConsequence != null)
        {
            // This branch and the step-position reset hand the work to ProceduresManager and leave
            // completion to ConsequenceCompleted.
            ProceduresManager.instance.ResetWholePosition(currentProcedure);
        }
        else if (resetStepPositionConsequence != null)
        {
            ProceduresManager.instance.ResetStepPosition();
        }
        else if (showHelpButtonConsequence != null)
        {
            SafetyTourMenuManager.instance.ShowHintButton();
            consequenceCompleted = true;
        }
        else if (hideHelpButtonConsequence != null)
        {
            SafetyTourMenuManager.instance.HideHintButton();
            consequenceCompleted = true;
        }
        else if (lookAtUserConsequence != null)
        {
            // Completes at once without waiting for the look to finish.
            ProceduresManager.instance.LookAtUser(sentenceSpeaker);
            consequenceCompleted = true;
        }
        else if (fadeInScreenConsequence != null)
        {
            SafetyTourMenuManager.instance.FadeInScreen();
            // Fading in also starts the logger session and fading out stops it; neither branch
            // sets consequenceCompleted, so both wait for ConsequenceCompleted.
            AirSafetyWorldLogger.instance.StartSafetyCoachSession(currentProcedure.ToString(), currentAircraftModel, demonstratorGender);
        }
        else if (fadeOutScreenConsequence != null)
        {
            SafetyTourMenuManager.instance.FadeOutScreen();
            // Reports the demonstration and Why counts gathered in this session; the fourth
            // argument is false here and true in ForceClosing.
            AirSafetyWorldLogger.instance.StopSafetyCoachSession(demonstrations, additionalExplanations, false, false, SafetyTourMenuManager.instance.bgmActive, SafetyTourMenuManager.instance.sfxActive);
        }
        else if (finishLessonConsequence != null)
        {
            // Taken for non-door procedures, where both values are -1, and for the last door
            // lesson; earlier door lessons go to the else branch.
            if (totalDoorLessons == -1 || currentDoorLesson == totalDoorLessons)
            {
                // The count persists in PlayerPrefs across sessions; reaching 5, 25 or 100 unlocks
                // the matching achievement, and every later finish requests the already reached
                // ones again.
                int completedLessons = PlayerPrefs.GetInt("SafetyCoachCompletedLessons", 0) + 1;
                PlayerPrefs.SetInt("SafetyCoachCompletedLessons", completedLessons);
                PlayerPrefs.Save();

                if (completedLessons >= 5)
                    SocialWrapper.UnlockAchievement("ACHIEVEMENT_ID_LESSONS_5");
                if (completedLessons >= 25)
                    SocialWrapper.UnlockAchievement("ACHIEVEMENT_ID_LESSONS_25");
                if (completedLessons >= 100)
                    SocialWrapper.UnlockAchievement("ACHIEVEMENT_ID_LESSONS_100");

                // Destroy variables and settings in the Safety Tour
                DestroyImmediate(GameObject.Find("AIInitialSettings"));
                // The settings object and the lesson settings are destroyed before returning to
                // the Terminal scene, so neither carries over into it.
                AIInitialSettings.initialized = false;
                DestroyImmediate(SafetyCoachLessonSettings.instance.gameObject);
                
                StartCoroutine(FadeAndLoadScene("Terminal"));
            }
            else
            {
                // The static flag stays true only while every door lesson so far had at least one
                // quick and correct trial; a single lesson without one makes it false for the rest
                // of the sequence.
                previousLessonsSuccess = (previousLessonsSuccess && atLeastATrialWasSuccessful);
                // The next lesson scene is loaded directly, without the fade used for the Terminal
                // scene.
                SceneManager.LoadScene("LessonBuilder");
            }
        }
        else if (showRewardScreenConsequence != null)
        {
            // The first-time check reads PlayerPrefs before the flags are written further down; if
            // the order were swapped, every check would find the flag already set.
            bool firstTimeSuccess = false;
            // For non-door procedures or the last door lesson.
            if(totalDoorLessons == -1 || currentDoorLesson == totalDoorLessons)
            {
                // if : Got the reward because of being quick and correct.
                // and the previous door lessons were also successful
                if (showRewardScreenConsequence.WasQuickAndCorrect && previousLessonsSuccess)
                {
                    // Check the flag in PlayerPrefs to detect the first success in the current procedure
                    string procedureName = currentProcedure.ToString();
                    // Every procedure name containing DoorOperations shares one success key.
                    if (procedureName.Contains("DoorOperations"))
                    {
                        procedureName = "DoorOperations";
                    }
                    if (procedureName == "DoorOperations" || procedureName == "Exits")
                    {
                        // Door and exit successes are tracked per aircraft model, with spaces and
                        // hyphens removed from the name, so a model named Model X-1 gives the
                        // suffix ModelX1.
                        if (PlayerPrefs.GetInt("SafetyCoach" + procedureName + currentAircraftModel.Replace(" ", string.Empty).Replace("-", string.Empty), 0) == 0)
                            firstTimeSuccess = true;
                    }
                    else
                    {
                        // Other procedures use a single key made of the procedure name followed by
                        // Success.
                        if (PlayerPrefs.GetInt("SafetyCoach" + procedureName + "Success", 0) == 0)
                            firstTimeSuccess = true;
                    }
                }
            }

            // Marks the reward as shown and clears the acknowledgement;
            // UserAcknowledgedRewardScreen later sets the acknowledgement and consequenceCompleted
            // together.
            rewardScreenShown = true;
            userAckowledgeRewardScreen = false;
            changedWorkingMemory = true;
            SafetyTourMenuManager.instance.ShowRewardScreen(showRewardScreenConsequence.Amount, showRewardScreenConsequence.Motivation, firstTimeSuccess);
            // Extra prize for successfully doing the procedures with no help and no mistakes or for successfully completing all door operations lessons in a row
            if (firstTimeSuccess)
            {
                // This assumes testing room door lessons or cabin procedures
                CoinsManager.Add(showRewardScreenConsequence.Amount + 3000, AirSafetyWorldLogger.CoinSource.SafetyCoach, true);
            }
            // Standard prize for this lesson
            else
            {
                // The standard prize pays only the rule's Amount, while a first-time success above
                // pays Amount + 3000, so an amount of 500 yields 3500.
                CoinsManager.Add(showRewardScreenConsequence.Amount, AirSafetyWorldLogger.CoinSource.SafetyCoach, true);
            }

            // Once any trial of this lesson was quick and correct, this stays true; FinishLesson
            // folds it into previousLessonsSuccess.
            atLeastATrialWasSuccessful = (showRewardScreenConsequence.WasQuickAndCorrect || atLeastATrialWasSuccessful);

            if (totalDoorLessons == -1 || currentDoorLesson == totalDoorLessons)
            {
                if (showRewardScreenConsequence.WasQuickAndCorrect && previousLessonsSuccess)
                {
                    string procedureName = currentProcedure.ToString();
                    if (procedureName.Contains("DoorOperations"))
                    {
                        procedureName = "DoorOperations";
                    }
                    // Set for door and exit procedures too, so the all-procedures check can read
                    // SafetyCoachDoorOperationsSuccess.
                    PlayerPrefs.SetInt("SafetyCoach" + procedureName + "Success", 1);
                    PlayerPrefs.Save();
                    // If all basic safety procedures are done, unlock trophy
                    if (PlayerPrefs.GetInt("SafetyCoach" + ProcedureType.BracePosition.ToString() + "Success", 0) == 1 &&
                        PlayerPrefs.GetInt("SafetyCoach" + ProcedureType.OxygenMask.ToString() + "Success", 0) == 1 &&
                        PlayerPrefs.GetInt("SafetyCoach" + ProcedureType.LifeVest.ToString() + "Success", 0) == 1 &&
                        PlayerPrefs.GetInt("SafetyCoach" + ProcedureType.Exits.ToString() + "Success", 0) == 1 &&
                        PlayerPrefs.GetInt("SafetyCoachDoorOperationsSuccess", 0) == 1)
                    {
                        // Requested only when the brace, oxygen mask, life vest, exits and door
                        // operations success flags are all set.
                        SocialWrapper.UnlockAchievement("ACHIEVEMENT_ID_ALL_PROCEDURES");
                    }
                    if (procedureName == "DoorOperations" || procedureName == "Exits")
                    {
                        // Records this model's success before the count below, so the count
                        // includes it.
                        PlayerPrefs.SetInt("SafetyCoach" + procedureName + currentAircraftModel.Replace(" ", string.Empty).Replace("-", string.Empty), 1);
                        PlayerPrefs.Save();
                        // The count covers only the 17 models in this list; 15 or more successes
                        // unlock the all-aircraft achievement for exits or for doors.
                        string[] aircrafts = { "Airbus A318", "Airbus A319", "Airbus A320", "Airbus A321", "Airbus A330-200", "Airbus A330-300", "Boeing 737-600", "Boeing 737-700", "Boeing 737-800", "Boeing 737-900", "Boeing 777-200", "Boeing 777-300", "Bombardier CRJ200", "Bombardier CRJ700", "Bombardier CRJ900", "Embraer ERJ135", "Embraer ERJ145" };
                        int successfulCount = 0;
                        for (int i = 0; i < aircrafts.Length; i++)
                        {
                            if (PlayerPrefs.GetInt("SafetyCoach" + procedureName + aircrafts[i].Replace(" ", string.Empty).Replace("-", string.Empty), 0) == 1)
                                successfulCount++;
                        }
                        if (successfulCount >= 15)
                        {
                            if (procedureName == "Exits")
                                SocialWrapper.UnlockAchievement("ACHIEVEMENT_ID_EXITS_ALL_AIRCRAFT");
                            else
                                SocialWrapper.UnlockAchievement("ACHIEVEMENT_ID_DOORS_ALL_AIRCRAFT");
                        }
                    }
                }
            }
        }
        else if(stopUserInteractionConsequenceType != null)
        {
            // Completes at once after asking ProceduresManager to stop the user interaction.
            ProceduresManager.instance.StopUserInteraction();
            consequenceCompleted = true;
        }
        else
            consequenceCompleted = true;
    }

    /// <summary>
    /// Records the start time and clears any earlier completion, so TimeSinceUserCompletedAction
    /// reads 0 until the action completes.
    /// </summary>
    public void UserStartedInteraction()
    {
        userStartedInteraction = true;
        timeWhenUserStartedInteraction = Time.time;
        userCompletedInteraction = false;
        timeWhenUserCompletedInteraction = -1;
        changedWorkingMemory = true;
    }

    /// <summary>
    /// Records the completion time and whether the step had an error; it does not set
    /// consequenceCompleted, so it releases no waiting consequence.
    /// </summary>
    public void UserCompletedInteraction(bool errorInCurrentStep)
    {
        userCompletedInteraction = true;
        timeWhenUserCompletedInteraction = Time.time;
        userHasMadeErrorInCurrentStep = errorInCurrentStep;
        changedWorkingMemory = true;
    }

    /// <summary>
    /// The parameter shadows the field, which is why the assignment uses
    /// this.particularInteraction.
    /// </summary>
    public void UserPerformedParticularInteraction(ParticularInteractionType particularInteraction)
    {
        this.particularInteraction = particularInteraction;
        changedWorkingMemory = true;
    }

    /// <summary>
    /// Releases the loop's wait on the consequence in progress; a call made before the next
    /// consequence starts is overwritten when that consequence resets the flag.
    /// </summary>
    public void ConsequenceCompleted()
    {
        consequenceCompleted = true;
    }

    /// <summary>
    /// The flag stays true until the ResetUserAction consequence clears it.
    /// </summary>
    public void UserRequestedHint()
    {
        userRequestedHint = true;
        changedWorkingMemory = true;
    }

    /// <summary>
    /// Answers the retry request: records the choice, counts as a completed user action and
    /// releases the wait left open by ShowRetryRequest.
    /// </summary>
    public void UserHasTakenRetryDecision(bool acceptedToRetry)
    {
        userAcceptedToRetry = acceptedToRetry;
        userCompletedInteraction = true;
        timeWhenUserCompletedInteraction = Time.time;
        consequenceCompleted = true;
        changedWorkingMemory = true;
    }

    /// <summary>
    /// Answers the repeat, why or try request with Try and releases its wait.
    /// </summary>
    public void UserDecidedToTry()
    {
        userDecidedToTry = true;
        userCompletedInteraction = true;
        timeWhenUserCompletedInteraction = Time.time;
        consequenceCompleted = true;
        changedWorkingMemory = true;
    }

    /// <summary>
    /// Releases the wait left open by ShowRewardScreen.
    /// </summary>
    public void UserAcknowledgedRewardScreen()
    {
        userAckowledgeRewardScreen = true;
        userCompletedInteraction = true;
        timeWhenUserCompletedInteraction = Time.time;
        consequenceCompleted = true;
        changedWorkingMemory = true;
    }

    /// <summary>
    /// Answers the repeat, why or try request with Repeat and releases its wait.
    /// </summary>
    public void UserAskedToRepeat()
    {
        userAskedToRepeat = true;
        userCompletedInteraction = true;
        timeWhenUserCompletedInteraction = Time.time;
        consequenceCompleted = true;
        changedWorkingMemory = true;
    }
    /// <summary>
    /// Answers with Why, releases the wait and also counts toward the additional explanations
    /// reported in the session log.
    /// </summary>
    public void UserAskedWhy()
    {
        userAskedWhy = true;
        userCompletedInteraction = true;
        timeWhenUserCompletedInteraction = Time.time;
        consequenceCompleted = true;
        changedWorkingMemory = true;
        additionalExplanations++;
    }

    /// <summary>
    /// Based on a proportion, decide if the AI should use a strategy or not.
    /// </summary>
    /// <returns><c>true</c>, if should the strategy be used, <c>false</c> otherwise.</returns>
    /// <param name="strategy">Selected strategy.</param>
    private bool ShouldUseStrategy(StrategyType strategy)
    {
        // Holds 0 for not used or 1 for used, and doubles as the index into the observed counts.
        int randomResult;

        // Phase 1: Calculate the random result: if the random number is less or equal 
        // to the strategy percentage, it means that the strategy should be used.
        float random = Random.value;
        int currentAttempt = 0;
        // Random.value lies in [0, 1], so a percentage of 1 always draws 1 and a percentage of 0.5
        // draws 1 about half the time.
        if(random <= currentStrategyPercentages[(int)strategy])
            currentAttempt = 1;
        
        // Phase 2: Analyze the random result using the chi-squared hypothesis test.

        // Find the total number of trials so far for this strategy
        int n = 1;
        // n starts at 1 to include the current draw: with past counts [3, 1], n is 5.
        for (int i = 0; i < strategyAttivationObservedFrequencies[(int)strategy].Length; i++)
        {
            n += strategyAttivationObservedFrequencies[(int)strategy][i];
        }

        // If this is the first trial, no need to check further
        if (n == 1)
            randomResult = currentAttempt;
        else
        {  
            // Calculate the chi-squared for the current attempt
            float attemptChiSquared = 0;
            // Chi-squared sum over both outcomes, with the current draw added to its outcome's
            // count. With expected [0.5, 0.5], past counts [3, 1] and n = 5, a draw of 1 gives [3,
            // 2] and (3-2.5)²/2.5 + (2-2.5)²/2.5 = 0.2, below the 0.5 threshold, so the draw
            // stands.
            for (int i = 0; i < strategyAttivationExpectedFrequencies[(int)strategy].Length; i++)
            {                
                if (strategyAttivationExpectedFrequencies[(int)strategy][i] == 0)
                {
                    if (currentAttempt == i)
                    {
                        // An outcome whose expected share is 0 must never be accepted, so drawing
                        // it scores the maximum value.
                        attemptChiSquared = float.MaxValue;
                        break;
                    }
                }
                else
                {
                    float observedFrequency = strategyAttivationObservedFrequencies[(int)strategy][i];
                    if (currentAttempt == i)
                        observedFrequency += 1;
                    attemptChiSquared += Mathf.Pow(observedFrequency - strategyAttivationExpectedFrequencies[(int)strategy][i] * n, 2) / (strategyAttivationExpectedFrequencies[(int)strategy][i] * n);
                }
            }

            // If the chi-squared value is lower than the threshold, randomness can be followed
            if (attemptChiSquared < chisquareRandomThreshold)
                randomResult = currentAttempt;
            else
            {
                // Here the draw would push the history too far from the target. In the example, a
                // draw of 0 gives [4, 1] and 0.9 + 0.9 = 1.8, while the opposite gives 0.2, so 1
                // is used instead; if the opposite scores no better, the draw is kept.
                int oppositeAttempt = 1 - currentAttempt;
                // Calculate the chi-squared for the opposite attempt
                float oppositeChiSquared = 0;
                for (int i = 0; i < strategyAttivationExpectedFrequencies[(int)strategy].Length; i++)
                {
                    if (strategyAttivationExpectedFrequencies[(int)strategy][i] == 0)
                    {
                        if (oppositeAttempt == i)
                        {
                            oppositeChiSquared = float.MaxValue;
                            break;
                        }
                    }
                    else
                    {
                        float observedFrequency = strategyAttivationObservedFrequencies[(int)strategy][i];
                        if (oppositeAttempt == i)
                            observedFrequency += 1;
                        oppositeChiSquared += Mathf.Pow(observedFrequency - strategyAttivationExpectedFrequencies[(int)strategy][i] * n, 2) / (strategyAttivationExpectedFrequencies[(int)strategy][i] * n);
                    }
                }

                // Chi-squared for the opposite attempt should be lower, so we replace the original value
                if (oppositeChiSquared < attemptChiSquared)
                    randomResult = oppositeAttempt;
                else
                    randomResult = currentAttempt;
            }
        }

        // Store the current result in the observed frequencies
        strategyAttivationObservedFrequencies[(int)strategy][randomResult]++;

        // A result of 1 is a 'true' for the strategy use, anything else means 'false'.
        if (randomResult == 0)
            return false;

        return true;
    }    

    /// <summary>
    /// Ends the session from outside the rule loop: logs the stop with the fourth argument true,
    /// destroys the same settings objects as FinishLesson and fades to the Terminal scene.
    /// </summary>
    public void ForceClosing()
    {
        AirSafetyWorldLogger.instance.StopSafetyCoachSession(demonstrations, additionalExplanations, false, true, SafetyTourMenuManager.instance.bgmActive, SafetyTourMenuManager.instance.sfxActive);

        // Destroy variables and settings in the Safety Tour
        DestroyImmediate(GameObject.Find("AIInitialSettings"));
        AIInitialSettings.initialized = false;
        DestroyImmediate(SafetyCoachLessonSettings.instance.gameObject);

        StartCoroutine(FadeAndLoadScene("Terminal"));
    }

    /// <summary>
    /// Waits for UIManager.FadeLoading's Out to finish before loading the scene, then starts its
    /// In.
    /// </summary>
    private IEnumerator FadeAndLoadScene(string sceneName)
    {
        yield return UIManager.FadeLoading.Instance.Out(1f);
        SceneManager.LoadScene(sceneName);
        yield return UIManager.FadeLoading.Instance.In(1f);
    }
}
