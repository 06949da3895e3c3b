using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Diagnostics;
using System.CodeDom.Compiler;
namespace Schemas {
    [DesignerCategory("code")]
    [XmlType(Namespace="http://tempuri.org/SafetyTourPermanentDatabase.xsd")]
    [GeneratedCode("xsd", "0.0.0.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    public class SentenceTextType {
        
        private SupportedLanguageType langField;
        
        private string valueField;
        
        public SentenceTextType() {
            this.langField = SupportedLanguageType.English;
        }
        
        [XmlAttribute()]
        [DefaultValue(SupportedLanguageType.English)]
        public SupportedLanguageType lang {
            get {
                return this.langField;
            }
            set {
                this.langField = value;
            }
        }
        
        [XmlText()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    [DesignerCategory("code")]
    [XmlType(Namespace="http://tempuri.org/SafetyTourPermanentDatabase.xsd")]
    [GeneratedCode("xsd", "0.0.0.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    public class AdditionalExplanationType {
        
        private SentenceTextType sentenceTextField;
        
        private string sentenceAnimationField;
        
        private EmotionType[] emotionField;
        
        private bool triggersAnimationField;
        
        public AdditionalExplanationType() {
        }
        
        public SentenceTextType SentenceText {
            get {
                return this.sentenceTextField;
            }
            set {
                this.sentenceTextField = value;
            }
        }
        
        public string SentenceAnimation {
            get {
                return this.sentenceAnimationField;
            }
            set {
                this.sentenceAnimationField = value;
            }
        }
        
        [XmlElement("Emotion")]
        public EmotionType[] Emotion {
            get {
                return this.emotionField;
            }
            set {
                this.emotionField = value;
            }
        }
        
        public bool TriggersAnimation {
            get {
                return this.triggersAnimationField;
            }
            set {
                this.triggersAnimationField = value;
            }
        }
    }
    
    [DesignerCategory("code")]
    [XmlType(Namespace="http://tempuri.org/SafetyTourPermanentDatabase.xsd")]
    [GeneratedCode("xsd", "0.0.0.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    public class DemonstrationType {
        
        private ProcedureType procedureField;
        
        private string[] aircraftModelsField;
        
        private int stepField;
        
        private SentenceTextType[] sentenceTextField;
        
        private string sentenceAnimationField;
        
        private string demonstrationAnimationField;
        
        private string cameraField;
        
        private EmotionType[] emotionField;
        
        private AdditionalExplanationType[] additionalExplanationsField;
        
        public DemonstrationType() {
        }
        
        public ProcedureType Procedure {
            get {
                return this.procedureField;
            }
            set {
                this.procedureField = value;
            }
        }
        
        [XmlArrayItem("AircraftModel", IsNullable=false)]
        public string[] AircraftModels {
            get {
                return this.aircraftModelsField;
            }
            set {
                this.aircraftModelsField = value;
            }
        }
        
        public int Step {
            get {
                return this.stepField;
            }
            set {
                this.stepField = value;
            }
        }
        
        [XmlElement("SentenceText")]
        public SentenceTextType[] SentenceText {
            get {
                return this.sentenceTextField;
            }
            set {
                this.sentenceTextField = value;
            }
        }
        
        public string SentenceAnimation {
            get {
                return this.sentenceAnimationField;
            }
            set {
                this.sentenceAnimationField = value;
            }
        }
        
        public string DemonstrationAnimation {
            get {
                return this.demonstrationAnimationField;
            }
            set {
                this.demonstrationAnimationField = value;
            }
        }
        
        public string Camera {
            get {
                return this.cameraField;
            }
            set {
                this.cameraField = value;
            }
        }
        
        [XmlElement("Emotion")]
        public EmotionType[] Emotion {
            get {
                return this.emotionField;
            }
            set {
                this.emotionField = value;
            }
        }
        
        [XmlArrayItem("AdditionalExplanation", IsNullable=false)]
        public AdditionalExplanationType[] AdditionalExplanations {
            get {
                return this.additionalExplanationsField;
            }
            set {
                this.additionalExplanationsField = value;
            }
        }
    }
    
    [DesignerCategory("code")]
    [XmlType(Namespace="http://tempuri.org/SafetyTourPermanentDatabase.xsd")]
    [GeneratedCode("xsd", "0.0.0.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    public class TotalStepType {
        
        private ProcedureType procedureField;
        
        private int totalStepsField;
        
        public TotalStepType() {
        }
        
        public ProcedureType Procedure {
            get {
                return this.procedureField;
            }
            set {
                this.procedureField = value;
            }
        }
        
        public int TotalSteps {
            get {
                return this.totalStepsField;
            }
            set {
                this.totalStepsField = value;
            }
        }
    }
    
    [DesignerCategory("code")]
    [XmlType(Namespace="http://tempuri.org/SafetyTourPermanentDatabase.xsd")]
    [GeneratedCode("xsd", "0.0.0.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    public class GestureType {
        
        private KindOfGestureType kindOfGestureField;
        
        private string specificGestureField;
        
        private float delayField;
        
        public GestureType() {
            this.specificGestureField = string.Empty;
            this.delayField = 0F;
        }
        
        public KindOfGestureType KindOfGesture {
            get {
                return this.kindOfGestureField;
            }
            set {
                this.kindOfGestureField = value;
            }
        }
        
        [DefaultValue("")]
        public string SpecificGesture {
            get {
                return this.specificGestureField;
            }
            set {
                this.specificGestureField = value;
            }
        }
        
        [DefaultValue(typeof(float), "0")]
        public float Delay {
            get {
                return this.delayField;
            }
            set {
                this.delayField = value;
            }
        }
    }
}
