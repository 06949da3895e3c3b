using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Diagnostics;
using System.CodeDom.Compiler;
namespace Schemas {
    [DesignerCategory("code")]
    [XmlType(Namespace="http://tempuri.org/SafetyTourRuleRepository.xsd")]
    [XmlRoot("SafetyTourRuleRepository", Namespace="http://tempuri.org/SafetyTourRuleRepository.xsd", IsNullable=false)]
    [GeneratedCode("xsd", "0.0.0.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    public class SafetyTourRuleRepositoryType {
        
        private SafetyTourRulesType safetyTourRulesField;
        
        public SafetyTourRuleRepositoryType() {
        }
        
        public SafetyTourRulesType SafetyTourRules {
            get {
                return this.safetyTourRulesField;
            }
            set {
                this.safetyTourRulesField = value;
            }
        }
    }
    
    [DesignerCategory("code")]
    [XmlType(Namespace="http://tempuri.org/SafetyTourRuleRepository.xsd")]
    [GeneratedCode("xsd", "0.0.0.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    public class SafetyTourRulesType {
        
        private SafetyTourRuleType[] safetyTourRuleField;
        
        public SafetyTourRulesType() {
        }
        
        [XmlElement("SafetyTourRule")]
        public SafetyTourRuleType[] SafetyTourRule {
            get {
                return this.safetyTourRuleField;
            }
            set {
                this.safetyTourRuleField = value;
            }
        }
    }
    
    [DesignerCategory("code")]
    [XmlType(Namespace="http://tempuri.org/SafetyTourRuleRepository.xsd")]
    [GeneratedCode("xsd", "0.0.0.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    public class SafetyTourRuleType {
        
        private ConditionType conditionField;
        
        private ConsequenceType[] consequenceField;
        
        private int salienceField;
        
        public SafetyTourRuleType() {
        }
        
        public ConditionType Condition {
            get {
                return this.conditionField;
            }
            set {
                this.conditionField = value;
            }
        }
        
        [XmlElement("Consequence")]
        public ConsequenceType[] Consequence {
            get {
                return this.consequenceField;
            }
            set {
                this.consequenceField = value;
            }
        }
        
        public int Salience {
            get {
                return this.salienceField;
            }
            set {
                this.salienceField = value;
            }
        }
    }
    
    [DesignerCategory("code")]
    [XmlInclude(typeof(IsParticularInteractionConditionType))]
    [XmlInclude(typeof(ShouldUseStrategyConditionType))]
    [XmlInclude(typeof(IsProcedureConditionType))]
    [XmlInclude(typeof(IsPhaseConditionType))]
    [XmlInclude(typeof(BooleanVariableConditionType))]
    [XmlInclude(typeof(EqualConditionType))]
    [XmlInclude(typeof(GreaterConditionType))]
    [XmlInclude(typeof(LessConditionType))]
    [XmlInclude(typeof(NotConditionType))]
    [XmlInclude(typeof(AndConditionType))]
    [XmlInclude(typeof(OrConditionType))]
    [XmlType(Namespace="http://tempuri.org/SafetyTourRuleRepository.xsd")]
    [GeneratedCode("xsd", "0.0.0.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    public abstract class ConditionType {
        protected ConditionType() {
        }
    }
}
