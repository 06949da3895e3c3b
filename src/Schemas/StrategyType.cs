using System;
using System.Xml.Serialization;

namespace Schemas
{
    /// <summary>
    /// Teaching strategies; index 0 is the explanation always given the first time.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace="http://tempuri.org/SafetyTourPermanentDatabase.xsd")]
    public enum StrategyType
    {
        Explanation,
        Hint
    }
}
