/*
 * Rule condition holding child conditions, read from the rule repository XML.
 */
using System;
using System.Xml.Serialization;

namespace Schemas
{
    [Serializable()]
    [XmlType(Namespace="http://tempuri.org/SafetyTourRuleRepository.xsd")]
    public class AndConditionType : ConditionType
    {
        /// <summary>
        /// Each child is its own repeated Condition element, with no wrapper element.
        /// </summary>
        [XmlElement("Condition")]
        public ConditionType[] Condition;
    }
}
