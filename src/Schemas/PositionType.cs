using System.Xml.Serialization;

namespace Schemas
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("xsd", "0.0.0.0")]
    [XmlInclude(typeof(PlaceholderPositionType))]
    [XmlType(Namespace = "http://tempuri.org/EmergencyScenario.xsd")]
    public abstract class PositionType
    {
    }
}
