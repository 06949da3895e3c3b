using System.Xml.Serialization;

namespace Schemas
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("xsd", "0.0.0.0")]
    [XmlType(Namespace = "http://tempuri.org/EmergencyScenario.xsd")]
    public class CrewBehaviorTrackType : TrackType
    {
        [XmlElement("Tag")]
        public string[] Tag;
        public GenderType Gender;
        public PositionType InitialPosition;
        [XmlElement("PersonBehaviorEvent")]
        public PersonBehaviorEventType[] PersonBehaviorEvent;
    }
}
