using System.Xml.Serialization;

namespace Schemas
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("xsd", "0.0.0.0")]
    [XmlRoot("SeatMap", Namespace = "http://tempuri.org/SeatMap.xsd", IsNullable = false)]
    [XmlType(Namespace = "http://tempuri.org/SeatMap.xsd")]
    public class SeatMapType
    {
        [XmlArrayItem("SeatRowSet", IsNullable = false)]
        public SeatRowSetType[] SeatRowSets;
        [XmlArrayItem("OverwingExit", IsNullable = false)]
        public OverwingExitType[] OverwingExits;
    }
}
