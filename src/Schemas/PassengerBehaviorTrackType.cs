using System.Xml.Serialization;

namespace Schemas
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("xsd", "0.0.0.0")]
    [XmlType(Namespace = "http://tempuri.org/EmergencyScenario.xsd")]
    public class PassengerBehaviorTrackType : TrackType
    {
        [XmlElement("Tag")]
        public string[] Tag;
        public QualityType Quality;
        public GenderType Gender;
        public AgeRangeType AgeRange;
        public SeatType InitialSeat;
        [XmlElement("PersonBehaviorEvent")]
        public PersonBehaviorEventType[] PersonBehaviorEvent;
    }
}
