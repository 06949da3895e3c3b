namespace Schemas {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/EmergencyScenario.xsd")]
    public class PlaceTrackType : TrackType {
        
        private PlaceEventType[] placeEventField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("PlaceEvent")]
        public PlaceEventType[] PlaceEvent {
            get {
                return this.placeEventField;
            }
            set {
                this.placeEventField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/EmergencyScenario.xsd")]
    public class SpeedTrackType : TrackType {
        
        private SpeedEventType[] speedEventField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SpeedEvent")]
        public SpeedEventType[] SpeedEvent {
            get {
                return this.speedEventField;
            }
            set {
                this.speedEventField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/EmergencyScenario.xsd")]
    public class AltitudeTrackType : TrackType {
        
        private AltitudeEventType[] altitudeEventField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AltitudeEvent")]
        public AltitudeEventType[] AltitudeEvent {
            get {
                return this.altitudeEventField;
            }
            set {
                this.altitudeEventField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/EmergencyScenario.xsd")]
    public class FlightPhaseTrackType : TrackType {
        
        private FlightPhaseEventType[] flightPhaseEventField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("FlightPhaseEvent")]
        public FlightPhaseEventType[] FlightPhaseEvent {
            get {
                return this.flightPhaseEventField;
            }
            set {
                this.flightPhaseEventField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/EmergencyScenario.xsd")]
    public class AircraftTracksType {
        
        private StructuralDamageTrackType[] structuralDamageTrackField;
        
        private SmokeTrackType[] smokeTrackField;
        
        private FireTrackType[] fireTrackField;
        
        private WaterTrackType[] waterTrackField;
        
        private DoorStatusTrackType[] doorStatusTrackField;
        
        private SlideStatusTrackType[] slideStatusTrackField;
        
        private ObstacleTrackType[] obstacleTrackField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("StructuralDamageTrack")]
        public StructuralDamageTrackType[] StructuralDamageTrack {
            get {
                return this.structuralDamageTrackField;
            }
            set {
                this.structuralDamageTrackField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SmokeTrack")]
        public SmokeTrackType[] SmokeTrack {
            get {
                return this.smokeTrackField;
            }
            set {
                this.smokeTrackField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("FireTrack")]
        public FireTrackType[] FireTrack {
            get {
                return this.fireTrackField;
            }
            set {
                this.fireTrackField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("WaterTrack")]
        public WaterTrackType[] WaterTrack {
            get {
                return this.waterTrackField;
            }
            set {
                this.waterTrackField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DoorStatusTrack")]
        public DoorStatusTrackType[] DoorStatusTrack {
            get {
                return this.doorStatusTrackField;
            }
            set {
                this.doorStatusTrackField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SlideStatusTrack")]
        public SlideStatusTrackType[] SlideStatusTrack {
            get {
                return this.slideStatusTrackField;
            }
            set {
                this.slideStatusTrackField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ObstacleTrack")]
        public ObstacleTrackType[] ObstacleTrack {
            get {
                return this.obstacleTrackField;
            }
            set {
                this.obstacleTrackField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/EmergencyScenario.xsd")]
    public class SettingTracksType {
        
        private FlightPhaseTrackType flightPhaseTrackField;
        
        private AltitudeTrackType altitudeTrackField;
        
        private SpeedTrackType speedTrackField;
        
        private PlaceTrackType placeTrackField;
        
        private IlluminationTrackType illuminationTrackField;
        
        private WeatherTrackType weatherTrackField;
        
        /// <remarks/>
        public FlightPhaseTrackType FlightPhaseTrack {
            get {
                return this.flightPhaseTrackField;
            }
            set {
                this.flightPhaseTrackField = value;
            }
        }
        
        /// <remarks/>
        public AltitudeTrackType AltitudeTrack {
            get {
                return this.altitudeTrackField;
            }
            set {
                this.altitudeTrackField = value;
            }
        }
        
        /// <remarks/>
        public SpeedTrackType SpeedTrack {
            get {
                return this.speedTrackField;
            }
            set {
                this.speedTrackField = value;
            }
        }
        
        /// <remarks/>
        public PlaceTrackType PlaceTrack {
            get {
                return this.placeTrackField;
            }
            set {
                this.placeTrackField = value;
            }
        }
        
        /// <remarks/>
        public IlluminationTrackType IlluminationTrack {
            get {
                return this.illuminationTrackField;
            }
            set {
                this.illuminationTrackField = value;
            }
        }
        
        /// <remarks/>
        public WeatherTrackType WeatherTrack {
            get {
                return this.weatherTrackField;
            }
            set {
                this.weatherTrackField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/EmergencyScenario.xsd")]
    public class DynamicDataType {
        
        private SettingTracksType settingTracksField;
        
        private AircraftTracksType aircraftTracksField;
        
        private PassengerBehaviorTrackType[] passengersTracksField;
        
        private CrewBehaviorTrackType[] crewTracksField;
        
        private AudioTrackType[] audioTracksField;
        
        private CameraTracksType cameraTracksField;
        
        /// <remarks/>
        public SettingTracksType SettingTracks {
            get {
                return this.settingTracksField;
            }
            set {
                this.settingTracksField = value;
            }
        }
        
        /// <remarks/>
        public AircraftTracksType AircraftTracks {
            get {
                return this.aircraftTracksField;
            }
            set {
                this.aircraftTracksField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("PassengerBehaviorTrack", IsNullable=false)]
        public PassengerBehaviorTrackType[] PassengersTracks {
            get {
                return this.passengersTracksField;
            }
            set {
                this.passengersTracksField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("CrewBehaviorTrack", IsNullable=false)]
        public CrewBehaviorTrackType[] CrewTracks {
            get {
                return this.crewTracksField;
            }
            set {
                this.crewTracksField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("AudioTrack", IsNullable=false)]
        public AudioTrackType[] AudioTracks {
            get {
                return this.audioTracksField;
            }
            set {
                this.audioTracksField = value;
            }
        }
        
        /// <remarks/>
        public CameraTracksType CameraTracks {
            get {
                return this.cameraTracksField;
            }
            set {
                this.cameraTracksField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/EmergencyScenario.xsd")]
    public class MetaDataType {
        
        private System.DateTime accidentDateField;
        
        private bool accidentDateFieldSpecified;
        
        private string evacuationLocationField;
        
        private string airCarrierField;
        
        private string flightNumberField;
        
        private string aircraftRegistrationField;
        
        private string departureAirportField;
        
        private string destinationAirportField;
        
        /// <remarks/>
        public System.DateTime AccidentDate {
            get {
                return this.accidentDateField;
            }
            set {
                this.accidentDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AccidentDateSpecified {
            get {
                return this.accidentDateFieldSpecified;
            }
            set {
                this.accidentDateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string EvacuationLocation {
            get {
                return this.evacuationLocationField;
            }
            set {
                this.evacuationLocationField = value;
            }
        }
        
        /// <remarks/>
        public string AirCarrier {
            get {
                return this.airCarrierField;
            }
            set {
                this.airCarrierField = value;
            }
        }
        
        /// <remarks/>
        public string FlightNumber {
            get {
                return this.flightNumberField;
            }
            set {
                this.flightNumberField = value;
            }
        }
        
        /// <remarks/>
        public string AircraftRegistration {
            get {
                return this.aircraftRegistrationField;
            }
            set {
                this.aircraftRegistrationField = value;
            }
        }
        
        /// <remarks/>
        public string DepartureAirport {
            get {
                return this.departureAirportField;
            }
            set {
                this.departureAirportField = value;
            }
        }
        
        /// <remarks/>
        public string DestinationAirport {
            get {
                return this.destinationAirportField;
            }
            set {
                this.destinationAirportField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/EmergencyScenario.xsd")]
    public class MandatoryDataType {
        
        private AircraftModelType aircraftModelField;
        
        private string seatMapNameField;
        
        private PostImpactRotationType postImpactRotationField;
        
        private int passengerNumberField;
        
        private int cabinCrewNumberField;
        
        private int flightCrewNumberField;
        
        /// <remarks/>
        public AircraftModelType AircraftModel {
            get {
                return this.aircraftModelField;
            }
            set {
                this.aircraftModelField = value;
            }
        }
        
        /// <remarks/>
        public string SeatMapName {
            get {
                return this.seatMapNameField;
            }
            set {
                this.seatMapNameField = value;
            }
        }
        
        /// <remarks/>
        public PostImpactRotationType PostImpactRotation {
            get {
                return this.postImpactRotationField;
            }
            set {
                this.postImpactRotationField = value;
            }
        }
        
        /// <remarks/>
        public int PassengerNumber {
            get {
                return this.passengerNumberField;
            }
            set {
                this.passengerNumberField = value;
            }
        }
        
        /// <remarks/>
        public int CabinCrewNumber {
            get {
                return this.cabinCrewNumberField;
            }
            set {
                this.cabinCrewNumberField = value;
            }
        }
        
        /// <remarks/>
        public int FlightCrewNumber {
            get {
                return this.flightCrewNumberField;
            }
            set {
                this.flightCrewNumberField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/EmergencyScenario.xsd")]
    public class StaticDataType {
        
        private MandatoryDataType mandatoryDataField;
        
        private MetaDataType metaDataField;
        
        /// <remarks/>
        public MandatoryDataType MandatoryData {
            get {
                return this.mandatoryDataField;
            }
            set {
                this.mandatoryDataField = value;
            }
        }
        
        /// <remarks/>
        public MetaDataType MetaData {
            get {
                return this.metaDataField;
            }
            set {
                this.metaDataField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/EmergencyScenario.xsd")]
    [System.Xml.Serialization.XmlRootAttribute("EmergencyScenario", Namespace="http://tempuri.org/EmergencyScenario.xsd", IsNullable=false)]
    public class EmergencyScenarioType {
        
        private StaticDataType staticDataField;
        
        private DynamicDataType dynamicDataField;
        
        /// <remarks/>
        public StaticDataType StaticData {
            get {
                return this.staticDataField;
            }
            set {
                this.staticDataField = value;
            }
        }
        
        /// <remarks/>
        public DynamicDataType DynamicData {
            get {
                return this.dynamicDataField;
            }
            set {
                this.dynamicDataField = value;
            }
        }
    }
}
