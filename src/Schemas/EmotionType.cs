using System;
using System.Xml.Serialization;

namespace Schemas
{
    [Serializable()]
    [XmlType(Namespace="http://tempuri.org/SafetyTourPermanentDatabase.xsd")]
    public class EmotionType
    {
        /// <summary>
        /// Index of the neutral entry of FacialExpressions.emotions, which drives no emotion shape.
        /// </summary>
        public const int N = (int)KindOfEmotionType.Neutral;

        public KindOfEmotionType KindOfEmotion;

        public float Intensity = 1F;

        public float Delay;
    }
}
