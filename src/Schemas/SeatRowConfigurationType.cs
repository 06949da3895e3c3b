using System.Xml.Serialization;

namespace Schemas
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("xsd", "0.0.0.0")]
    [XmlType(Namespace = "http://tempuri.org/SeatMap.xsd")]
    public class SeatRowConfigurationType
    {
        [XmlArrayItem("Seat", IsNullable = false)]
        public SeatIdentifiersType[] LeftSeatBlock;
        [XmlArrayItem("Seat", IsNullable = false)]
        public SeatIdentifiersType[] CentralSeatBlock;
        [XmlArrayItem("Seat", IsNullable = false)]
        public SeatIdentifiersType[] RightSeatBlock;
    }
}
