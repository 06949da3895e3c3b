/*
 * Abstract base of rule expressions, with no members.
 */
using System;
using System.Xml.Serialization;

namespace Schemas
{
    /// <summary>
    /// XmlInclude lets a field of this type hold a numeric constant, numeric variable or sum
    /// expression.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace="http://tempuri.org/SafetyTourRuleRepository.xsd")]
    [XmlInclude(typeof(NumericConstantExpressionType))]
    [XmlInclude(typeof(NumericVariableExpressionType))]
    [XmlInclude(typeof(SumExpressionType))]
    public abstract class ExpressionType
    {
    }
}
