namespace Schemas {
    using System.Xml.Serialization;
    using System;
    using System.Diagnostics;
    using System.ComponentModel;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "0.0.0.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlTypeAttribute(Namespace="http://tempuri.org/SeatMap.xsd")]
    public class SeatIdentifiersType {
        
        private SeatColumnType seatColumnField;
        
        private string placeHolderPrefixField;
        
        /// <remarks/>
        public SeatColumnType SeatColumn {
            get {
                return this.seatColumnField ;
            }
            set {
                this.seatColumnField = value;
            }
        }
        
        /// <remarks/>
        public string PlaceHolderPrefix {
            get {
                return this.placeHolderPrefixField ;
            }
            set {
                this.placeHolderPrefixField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "0.0.0.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlTypeAttribute(Namespace="http://tempuri.org/SeatMap.xsd")]
    public class OverwingExitType {
        
        private string nameField;
        
        private int rowField;
        
        private SeatColumnBlockType seatColumnBlockField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public int Row {
            get {
                return this.rowField;
            }
            set {
                this.rowField = value;
            }
        }
        
        /// <remarks/>
        public SeatColumnBlockType SeatColumnBlock {
            get {
                return this.seatColumnBlockField;
            }
            set {
                this.seatColumnBlockField = value;
            }
        }
    }
}
