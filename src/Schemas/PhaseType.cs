using System;
using System.Xml.Serialization;

namespace Schemas
{
    /// <summary>
    /// Lesson phases that the rules test and change.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace="http://tempuri.org/SafetyTourRuleRepository.xsd")]
    public enum PhaseType
    {
        ProcedureIntroduction,
        Demonstration,
        Decision,
        Monitoring,
        Evaluation,
        RetryDecision
    }
}
