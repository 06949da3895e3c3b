using System.Xml.Serialization;

namespace Schemas
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("xsd", "0.0.0.0")]
    [XmlType(Namespace = "http://tempuri.org/SeatMap.xsd")]
    public enum SeatClassType
    {
        First, Business, Economy
    }
}
