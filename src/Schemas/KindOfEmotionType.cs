using System;
using System.Xml.Serialization;

namespace Schemas
{
    /// <summary>
    /// Facial emotions; the value indexes FacialExpressions.emotions, Neutral (0) being no emotion.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace="http://tempuri.org/SafetyTourPermanentDatabase.xsd")]
    public enum KindOfEmotionType
    {
        Neutral,
        Happiness,
        Sadness,
        Anger,
        Fear,
        Surprise
    }
}
