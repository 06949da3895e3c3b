using System;
using System.Xml.Serialization;

namespace Schemas
{
    /// <summary>
    /// Depth of an explanation.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace="http://tempuri.org/SafetyTourPermanentDatabase.xsd")]
    public enum LevelType
    {
        Basic,
        Detailed
    }
}
