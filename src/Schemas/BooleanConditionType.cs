using System.Xml.Serialization;

namespace Schemas
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("xsd", "0.0.0.0")]
    [XmlInclude(typeof(AtomicBooleanConditionType))]
    [XmlType(Namespace = "http://tempuri.org/ComplexBehavior.xsd")]
    public abstract class BooleanConditionType
    {
    }
}
