using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Schemas
{
    [GeneratedCodeAttribute("xsd", "0.0.0.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://tempuri.org/ComplexBehavior.xsd")]
    public class ChoiceType
    {
        
        private BooleanConditionType booleanConditionField;
        
        private PersonBehaviorType subBehaviorField;
        
        public BooleanConditionType BooleanCondition
        {
            get
            {
                return this.booleanConditionField;
            }
            set
            {
                this.booleanConditionField = value;
            }
        }
        
        public PersonBehaviorType SubBehavior
        {
            get
            {
                return this.subBehaviorField;
            }
            set
            {
                this.subBehaviorField = value;
            }
        }
    }
}
