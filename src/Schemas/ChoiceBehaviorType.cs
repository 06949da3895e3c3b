using System.Xml.Serialization;

namespace Schemas
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("xsd", "0.0.0.0")]
    [XmlType(Namespace = "http://tempuri.org/ComplexBehavior.xsd")]
    public class ChoiceBehaviorType : ComplexBehaviorType
    {
        [XmlElement("Choice")]
        public ChoiceType[] Choice;
    }
}
