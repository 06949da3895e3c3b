/*
 * Rule condition that names one lesson phase from PhaseType, deserialized from the rule XML.
 */
using System;
using System.Xml.Serialization;

namespace Schemas
{
    [Serializable()]
    [XmlType(Namespace="http://tempuri.org/SafetyTourRuleRepository.xsd")]
    public class IsPhaseConditionType : ConditionType
    {
        public PhaseType Phase;
    }
}
