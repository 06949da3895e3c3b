using System;
using System.Xml.Serialization;

namespace Schemas
{
    [Serializable()]
    [XmlType(Namespace="http://tempuri.org/SafetyTourPermanentDatabase.xsd")]
    public class InteractionExplanationType
    {
        public ProcedureType Procedure;

        [XmlArrayItem("AircraftModel", IsNullable=false)]
        public string[] AircraftModels;

        public int Step;

        public LevelType Level;

        public StrategyType Strategy;

        [XmlElement("SentenceText")]
        public SentenceTextType[] SentenceText;

        public string SentenceAnimation;

        [XmlElement("Emotion")]
        public EmotionType[] Emotion;

        public string DemonstrationAnimation;

        public string UIAnimation;

        public string Camera;
    }
}
