/*
 * Root object of the permanent database XML, the SafetyTourPermanentDatabase element, gathering
 * every table of animated sentences, step totals, demonstrations, explanations, recommended trial
 * times and interaction cameras as arrays.
 */
using System;
using System.Xml.Serialization;

namespace Schemas
{
    [Serializable()]
    [XmlType(Namespace="http://tempuri.org/SafetyTourPermanentDatabase.xsd")]
    [XmlRoot("SafetyTourPermanentDatabase", Namespace="http://tempuri.org/SafetyTourPermanentDatabase.xsd", IsNullable=false)]
    public class SafetyTourPermanentDatabaseType
    {
        /// <summary>
        /// Each array is written as a wrapper element named after its field holding one item
        /// element per entry, such as AnimatedSentences containing AnimatedSentence elements.
        /// </summary>
        [XmlArrayItem("AnimatedSentence", IsNullable=false)]
        public AnimatedSentenceType[] AnimatedSentences;

        [XmlArrayItem("TotalStep", IsNullable=false)]
        public TotalStepType[] TotalSteps;

        [XmlArrayItem("Demonstration", IsNullable=false)]
        public DemonstrationType[] Demonstrations;

        [XmlArrayItem("InteractionExplanation", IsNullable=false)]
        public InteractionExplanationType[] InteractionExplanations;

        [XmlArrayItem("ProcedureExplanation", IsNullable=false)]
        public ProcedureExplanationType[] ProcedureExplanations;

        [XmlArrayItem("RecommendedMaxTrialTime", IsNullable=false)]
        public RecommendedMaxTrialTimeType[] RecommendedMaxTrialTimes;

        [XmlArrayItem("InteractionCamera", IsNullable=false)]
        public InteractionCameraType[] InteractionCameras;
    }
}
