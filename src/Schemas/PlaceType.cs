using System.Xml.Serialization;

namespace Schemas
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("xsd", "0.0.0.0")]
    [XmlType(Namespace = "http://tempuri.org/EmergencyScenario.xsd")]
    public enum PlaceType
    {
        Airport, Land, Ocean, River
    }
}
