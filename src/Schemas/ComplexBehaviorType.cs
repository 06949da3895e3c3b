using System.Xml.Serialization;

namespace Schemas
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("xsd", "0.0.0.0")]
    [XmlInclude(typeof(SequenceBehaviorType))]
    [XmlInclude(typeof(ChoiceBehaviorType))]
    [XmlRoot("ComplexBehavior", Namespace = "http://tempuri.org/ComplexBehavior.xsd", IsNullable = false)]
    [XmlType(Namespace = "http://tempuri.org/ComplexBehavior.xsd")]
    public abstract class ComplexBehaviorType
    {
        public string Name;
    }
}
