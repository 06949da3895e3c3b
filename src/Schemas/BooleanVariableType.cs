/*
 * XmlSerializer writes and reads these values by member name.
 */
using System;
using System.Xml.Serialization;

namespace Schemas
{
    /// <summary>
    /// Boolean variables of the working memory.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace="http://tempuri.org/SafetyTourRuleRepository.xsd")]
    public enum BooleanVariableType
    {
        /// <summary>
        /// Renaming a member stops rule files that use the old name from loading, and reordering
        /// members changes their numbers.
        /// </summary>
        RepeatWhyOrTryRequestShown,
        UserAskedToRepeat,
        UserAskedWhy,
        UserDecidedToTry,
        UserRequestedHint,
        UserHasMadeErrorInCurrentStep,
        RetryRequestShown,
        UserAcceptedToRetry,
        RewardScreenShown,
        UserAcknowledgedRewardScreen
    }
}
