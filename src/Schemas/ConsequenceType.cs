/*
 * Abstract base of every rule consequence; it has no members, so each subclass carries its own
 * data or none.
 */
using System;
using System.Xml.Serialization;

namespace Schemas
{
    // XmlInclude lets XmlSerializer put any listed subclass where a ConsequenceType is declared
    // and mark it with xsi:type. A subclass not listed here cannot be written or read through a
    // ConsequenceType field: XmlSerializer throws. Adding a new consequence therefore needs both
    // the subclass and its own line here. Removing a line makes every rule file that uses that
    // type fail to load.
    [Serializable()]
    [XmlType(Namespace="http://tempuri.org/SafetyTourRuleRepository.xsd")]
    [XmlInclude(typeof(SayConsequenceType))]
    [XmlInclude(typeof(ChangePhaseConsequenceType))]
    [XmlInclude(typeof(DemonstrateConsequenceType))]
    [XmlInclude(typeof(IncreaseInteractionStepConsequenceType))]
    [XmlInclude(typeof(IncreaseDemonstrationStepConsequenceType))]
    [XmlInclude(typeof(ResetCurrentStepTimeConsequenceType))]
    [XmlInclude(typeof(ResetOfferedHintsConsequenceType))]
    [XmlInclude(typeof(IncreaseHintsGivenInCurrentStepConsequenceType))]
    [XmlInclude(typeof(IncreaseHintsOfferedInCurrentStepConsequenceType))]
    [XmlInclude(typeof(IncreaseInteractionExplanationsInCurrentStepConsequenceType))]
    [XmlInclude(typeof(IncreaseProcedureExplanationsInCurrentStepConsequenceType))]
    [XmlInclude(typeof(IncreaseUserErrorsInCurrentStepConsequenceType))]
    [XmlInclude(typeof(ExplainInteractionConsequenceType))]
    [XmlInclude(typeof(ExplainProcedureConsequenceType))]
    [XmlInclude(typeof(InitProcedureTrialConsequenceType))]
    [XmlInclude(typeof(InitDemonstrationConsequenceType))]
    [XmlInclude(typeof(SetSentenceSpeakerConsequenceType))]
    [XmlInclude(typeof(SaveTrialConsequenceType))]
    [XmlInclude(typeof(ShowRetryRequestConsequenceType))]
    [XmlInclude(typeof(ShowRepeatWhyOrTryRequestConsequenceType))]
    [XmlInclude(typeof(ResetWholePositionConsequenceType))]
    [XmlInclude(typeof(ResetStepPositionConsequenceType))]
    [XmlInclude(typeof(ResetUserActionConsequenceType))]
    [XmlInclude(typeof(ResetTimeSinceUserStartedActionConsequenceType))]
    [XmlInclude(typeof(ShowHelpButtonConsequenceType))]
    [XmlInclude(typeof(HideHelpButtonConsequenceType))]
    [XmlInclude(typeof(LookAtUserConsequenceType))]
    [XmlInclude(typeof(AdjustStrategyFrequencyConsequenceType))]
    [XmlInclude(typeof(IncreaseTrialRepetitionsConsequenceType))]
    [XmlInclude(typeof(FadeInScreenConsequenceType))]
    [XmlInclude(typeof(FadeOutScreenConsequenceType))]
    [XmlInclude(typeof(FinishLessonConsequenceType))]
    [XmlInclude(typeof(ShowRewardScreenConsequenceType))]
    [XmlInclude(typeof(StopUserInteractionConsequenceType))]
    public abstract class ConsequenceType
    {
    }
}
