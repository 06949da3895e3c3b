/*
 * Database entry pairing a procedure, aircraft models, concept and strategy with sentence texts,
 * an animation name, and emotions and gestures.
 */
using System;
using System.Xml.Serialization;

namespace Schemas
{
    [Serializable()]
    [XmlType(Namespace="http://tempuri.org/SafetyTourPermanentDatabase.xsd")]
    public class AnimatedSentenceType
    {
        public ProcedureType Procedure;

        /// <summary>
        /// Written as an AircraftModels element that wraps one AircraftModel element for each
        /// string.
        /// </summary>
        [XmlArrayItem("AircraftModel", IsNullable=false)]
        public string[] AircraftModels;

        public ConceptType Concept;

        public StrategyType Strategy;

        [XmlElement("SentenceText")]
        public SentenceTextType[] SentenceText;

        public string SentenceAnimation;

        [XmlElement("Emotion")]
        public EmotionType[] Emotion;

        [XmlElement("Gesture")]
        public GestureType[] Gesture;
    }
}
