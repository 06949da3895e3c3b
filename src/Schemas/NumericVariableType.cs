/*
 * Enumerates the numeric working-memory variables that rule expressions can reference by name in
 * the rule repository XML.
 */
using System;
using System.Xml.Serialization;

namespace Schemas
{
    /// <summary>
    /// Numeric variables of the working memory.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace="http://tempuri.org/SafetyTourRuleRepository.xsd")]
    public enum NumericVariableType
    {
        /// <summary>
        /// Members are serialized by name, so renaming one breaks rule files that already use the
        /// old name.
        /// </summary>
        CurrentStep,
        TotalSteps,
        CurrentDoorLesson,
        TotalDoorLessons,
        TimeSinceUserCompletedAction,
        TimeSinceUserStartedAction,
        TimeSinceCurrentStepStarted,
        HintsGivenInCurrentStep,
        HintsOfferedInCurrentStep,
        ProcedureExplanationsInCurrentStep,
        InteractionExplanationsInCurrentStep,
        FearSensitivity,
        DurationOfCurrentTrial,
        ErrorsInCurrentTrial,
        HintsGivenInCurrentTrial,
        MaxTrialTime,
        TrialRepetitions
    }
}
