/*
 * Procedure explanation record that adds a UI animation name, stored in the permanent database
 * XML.
 */
using System;
using System.Xml.Serialization;

namespace Schemas
{
    [Serializable()]
    [XmlType(Namespace="http://tempuri.org/SafetyTourPermanentDatabase.xsd")]
    public class InteractionExplanationType : ProcedureExplanationType
    {
        public string UIAnimation;
    }
}
