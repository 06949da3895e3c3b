using System.Xml.Serialization;

namespace Schemas
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("xsd", "0.0.0.0")]
    [XmlType(Namespace = "http://tempuri.org/SeatMap.xsd")]
    public class SeatRowSetType
    {
        public int FromRow;
        public int ToRow;
        public SeatClassType SeatClass;
        public SeatRowConfigurationType SeatRowConfiguration;
    }
}
