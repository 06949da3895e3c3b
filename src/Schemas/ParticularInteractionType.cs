using System;
using System.Xml.Serialization;

namespace Schemas
{
    /// <summary>
    /// Particular user interactions a step controller reports.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace="http://tempuri.org/SafetyTourRuleRepository.xsd")]
    public enum ParticularInteractionType
    {
        None,
        Burnout
    }
}
