using System;
using System.Xml.Serialization;

namespace Schemas
{
    /// <summary>
    /// Who speaks a sentence.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace="http://tempuri.org/SafetyTourRuleRepository.xsd")]
    public enum VirtualAgentRoleType
    {
        Demonstrator,
        Assistant
    }
}
