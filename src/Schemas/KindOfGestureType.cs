using System;
using System.Xml.Serialization;

namespace Schemas
{
    /// <summary>
    /// Gestures; the name is the coach animator trigger.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace="http://tempuri.org/SafetyTourPermanentDatabase.xsd")]
    public enum KindOfGestureType
    {
        Greeting,
        Pointing,
        Explaining
    }
}
