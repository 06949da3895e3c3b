using UnityEngine;
using Schemas;

/// <summary>
/// The lesson's settings, filled by SafetyCoachLessonBuilder and read by RuleEngineAI. The first copy
/// is kept across the LessonBuilder reloads of a door-lesson series; a later copy steps aside at once.
/// </summary>
public class AIInitialSettings : MonoBehaviour
{
    /// <summary>
    /// Set while a kept copy exists; RuleEngineAI clears it when it drops the settings.
    /// </summary>
    public static bool initialized;

    /// <summary>
    /// One percentage a StrategyType.
    /// </summary>
    public float[] strategyPercentages = { 1f, 0.5f };
    public int fearSensitivity;
    public ProcedureType selectedProcedure;
    public int currentDoorLesson = -1;
    public int totalDoorLessons = -1;
    public string aircraftModel = string.Empty;
    public string demonstratorGender = string.Empty;
    public bool forceLanguage;
    public SupportedLanguageType languageToForce;
    public string customPermanentDatabasePath = string.Empty;
    public string customRuleRepositoryPath = string.Empty;
    public string customSentenceAnimationFolder = string.Empty;

    void Awake()
    {
        // Destroyed at once, not at the end of the frame, so GameObject.Find never returns this copy.
        if (initialized)
            DestroyImmediate(gameObject);
        else
            initialized = true;
    }
}
