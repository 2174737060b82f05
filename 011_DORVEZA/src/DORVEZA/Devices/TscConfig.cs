using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using DORVEZA.Devices.Properties;
using System.Drawing;

namespace DORVEZA.Devices
{
    /// <summary>
    /// Station settings that are serialized to and from XML under the element names below; every
    /// setter raises PropertyChanged.
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "tsc_config")]
    public class TscConfig : INotifyPropertyChanged
    {

        #region PUBLIC EVENTS
        /// <summary>
        /// Eventhandler that is thrown when any change is done to the properties of this class
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;
        #endregion PUBLIC EVENTS

        #region PUBLIC PROPERTIES

        /// <summary>
        /// Serial number of the left tire camera
        /// </summary>
        [XmlElement(ElementName = "tire_camera_left_serial_number")]
        public string TireCameraLeftSerialNumber
        {
            get => _tireCameraLeftSerialNumber;
            set
            {
                _tireCameraLeftSerialNumber = value;
                OnPropertyChanged(nameof(TireCameraLeftSerialNumber));
            }
        }

        /// <summary>
        /// Serial number of the right tire camera
        /// </summary>
        [XmlElement(ElementName = "tire_camera_right_serial_number")]
        public string TireCameraRightSerialNumber
        {
            get => _tireCameraRightSerialNumber;
            set
            {
                _tireCameraRightSerialNumber = value;
                OnPropertyChanged(nameof(TireCameraRightSerialNumber));
            }
        }

        /// <summary>
        /// Tire camera center point offset from tire snap image center
        /// </summary>
        [XmlElement(ElementName = "tire_camera_left_center_offset")]
        public Point TireCameraLeftCenterOffset
        {
            get => _tireCameraLeftCenterOffset;
            set
            {
                _tireCameraLeftCenterOffset = value;
                OnPropertyChanged(nameof(TireCameraLeftCenterOffset));
            }
        }
        /// <summary>
        /// Tire camera center point offset from tire snap image center
        /// </summary>
        [XmlElement(ElementName = "tire_camera_right_center_offset")]
        public Point TireCameraRightCenterOffset
        {
            get => _tireCameraRightCenterOffset;
            set
            {
                _tireCameraRightCenterOffset = value;
                OnPropertyChanged(nameof(TireCameraRightCenterOffset));
            }
        }

        /// <summary>
        /// Pixels to millimeters conversion for left camera
        /// </summary>
        [XmlElement(ElementName = "tire_camera_left_pixel_to_mm")]
        public float TireCameraLeftPixelToMM
        {
            get => _tireCameraLeftPixelToMM;
            set
            {
                _tireCameraLeftPixelToMM = value;
                OnPropertyChanged(nameof(TireCameraLeftPixelToMM));
            }
        }
        /// <summary>
        /// Pixels to millimeters conversion for right camera
        /// </summary>
        [XmlElement(ElementName = "tire_camera_right_pixel_to_mm")]
        public float TireCameraRightPixelToMM
        {
            get => _tireCameraRightPixelToMM;
            set
            {
                _tireCameraRightPixelToMM = value;
                OnPropertyChanged(nameof(TireCameraRightPixelToMM));
            }
        }

        /// <summary>
        /// Defines the net id that is used to communicate with the SPS.
        /// </summary>
        [XmlElement(ElementName = "sps_net_id")]
        public string SpsNetId
        {
            get => _spsNetId;
            set
            {
                _spsNetId = value;
                OnPropertyChanged(nameof (SpsNetId));
            }
        }

        /// <summary>
        /// Defines the port that is used to communitcate with the SPS.
        /// </summary>
        [XmlElement(ElementName = "sps_port")]
        public int SpsPort {
            get => _sps_Port;
            set
            {
                _sps_Port = value;
                OnPropertyChanged(nameof (SpsPort));
            }
        }
        /// <summary>
        /// Instead of connecting to a real SPS, simulate an SPS.
        /// </summary>
        [XmlElement(ElementName = "simulate_sps")]
        public bool SimulateSps
        {
            get => _simulateSps;
            set
            {
                _simulateSps = value;
                OnPropertyChanged(nameof (SimulateSps));
            }
        }
        /// <summary>
        /// Traveled way to the actual gripper position.
        /// </summary>
        [XmlElement(ElementName = "gripper_way_per_rotation")]
        public double GripperWayPerRotation
        {
            get => _gripperWayPerRotation;
            set
            {
                _gripperWayPerRotation = value;
                OnPropertyChanged(nameof(GripperWayPerRotation));
            }
        }
        /// <summary>
        /// Gripping encoder impulses per gripper running distance.
        /// </summary>
        [XmlElement(ElementName = "gripper_encoder_impulses_per_rotation")]
        public int GripperEncoderImpulsesPerRotation
        {
            get => _gripperEncoderImpulsesPerRotation;
            set
            {
                _gripperEncoderImpulsesPerRotation = value;
                OnPropertyChanged(nameof(GripperEncoderImpulsesPerRotation));
            }
        }
        /// <summary>
        /// Distance in mm between the rim and the camera sensor.
        /// Wälzwinkel
        /// </summary>
        [XmlElement(ElementName = "measure_travel_length_mm")]
        public double MeasureTravelLengthMm
        {
            get => _measureTravelLengthMm;
            set
            {
                _measureTravelLengthMm = value;
                OnPropertyChanged(nameof(MeasureTravelLengthMm));
            }
        }
        /// <summary>
        /// Directory, where TscServer store all tire photos. It has to be shared to the TSC instance/client.
        /// </summary>
        [XmlElement(ElementName = "photo_store_directory")]
        public string PhotoStoreDirectory
        {
            get => _photoStoreDirectory;
            set
            {
                _photoStoreDirectory = value;
                OnPropertyChanged(nameof(PhotoStoreDirectory));
            }
        }
        /// <summary>
        /// Tire center calculation recognition threshold. Smaller value - more precise tire detection, but heavier on RAM. Values between 0-128.
        /// </summary>
        [XmlElement(ElementName="edge_detection_threshold")]
        public byte EdgeDetectionThreshold
        {
            get => _edgeDetectionThreshold;
            set
            {
                _edgeDetectionThreshold = value;
                OnPropertyChanged(nameof(EdgeDetectionThreshold));
            }
        }
        /// <summary>
        /// Normalized image size for better calculation accuracy and consistency.
        /// </summary>
        [XmlElement(ElementName="image_detection_scale")]
        public int ImageDetectionScale
        {
            get => _imageDetectionScale;
            set
            {
                _imageDetectionScale = value;
                OnPropertyChanged(nameof (ImageDetectionScale));
            }
        }
        /// <summary>
        /// Required tire width size percentage of <see cref="ImageDetectionScale"/> for recognition.
        /// </summary>
        [XmlElement(ElementName = "minimum_tire_size_percent")]
        public byte MinimumTireSizePercent
        {
            get => _minimumTireSizePercent;
            set
            {
                _minimumTireSizePercent = value;
                OnPropertyChanged(nameof(MinimumTireSizePercent));
            }
        }
        /// <summary>
        /// Center correction value pixel threshold. All values exceeding this threshold, after normalizing, will be dimmed to 0.
        /// </summary>
        [XmlElement(ElementName = "correction_value_threshold")]
        public int CorrectionValueThreshold
        {
            get => _correctionValueThreshold;
            set
            {
                _correctionValueThreshold = value;
                OnPropertyChanged(nameof(CorrectionValueThreshold));
            }
        }
        /// <summary>
        /// Gets or sets the sensor IP address.
        /// </summary>
        /// <value>
        /// The sensor IP address.
        /// </value>
        [XmlElement(ElementName = "sensor_ip")]
        public string SensorIP
        {
            get => _sensorIP;
            set
            {
                _sensorIP = value;
                OnPropertyChanged(nameof(SensorIP));
            }
        }

        /// <summary>
        /// Gets or sets the sensor port.
        /// </summary>
        /// <value>
        /// The sensor port.
        /// </value>
        [XmlElement(ElementName = "sensor_port")]
        public int SensorPort
        {
            get => _sensorPort;
            set
            {
                _sensorPort = value;
                OnPropertyChanged(nameof(SensorPort));
            }
        }

        /// <summary>
        /// Time in ms between camera trigger signal and start of shutter exposure.
        /// </summary>
        [XmlElement(ElementName = "camera_trigger_delay_ms")]
        public int CameraTriggerDelayMs
        {
            get => _cameraTriggerDelayMs;
            set
            {
                _cameraTriggerDelayMs = value;
                OnPropertyChanged(nameof(CameraTriggerDelayMs));
            }
        }
        #endregion PUBLIC PROPERTIES

        /// <summary>
        /// Default left tire camera serial number
        /// </summary>
        private string _tireCameraLeftSerialNumber = string.Empty;
        /// <summary>
        /// Default right tire camera serial number
        /// </summary>
        private string _tireCameraRightSerialNumber = string.Empty;
        /// <summary>
        /// Default camera center offset
        /// </summary>
        private Point _tireCameraLeftCenterOffset = Point.Empty;
        /// <summary>
        /// Default camera center offset
        /// </summary>
        private Point _tireCameraRightCenterOffset = Point.Empty;

        private float _tireCameraLeftPixelToMM;
        private float _tireCameraRightPixelToMM;
        private string _spsNetId;
        private int _sps_Port;
        private bool _simulateSps;
        private double _gripperWayPerRotation;
        private int _gripperEncoderImpulsesPerRotation;
        private double _measureTravelLengthMm;
        private string _photoStoreDirectory;
        private byte _edgeDetectionThreshold;
        private int _imageDetectionScale;
        private byte _minimumTireSizePercent;
        private int _correctionValueThreshold;
        /// <summary>
        /// Default address of the station's line sensor
        /// </summary>
        private string _sensorIP = "192.168.0.10";
        private int _sensorPort = 32001;

        /// <summary>
        /// Only this field, the sensor address and the string and offset fields have defaults; the
        /// others start at zero, false or null when missing from the XML.
        /// </summary>
        private int _cameraTriggerDelayMs = 500;
        #region PUBLIC METHODS

        /// <summary>
        /// LoadConfig Method for the Config Serializer. This method deserializes 
        /// the config xml file into a TscConfig.
        /// </summary>
        /// <returns></returns>
        public static TscConfig LoadConfig(string path)
        {
            // A missing file throws, while a file that cannot be parsed quietly yields a default
            // config.
            if (ConfigExists(path))
            {
                var content = File.ReadAllText(path);
                return Deserialize(content);
            }
            else
                throw new FileNotFoundException(ErrorStrings.CONFIGURATION_FILE_NOT_FOUND);
        }
        /// <summary>
        ///  Method for saving TscConfig as XML
        /// </summary>
        public void SaveConfig(string path)
        {
            string output;
            // GetDirectoryName returns null for a root path; the check below skips creating
            // anything in that case.
            if (Directory.Exists(Path.GetDirectoryName(path)) == false)
            {
                var directory = Path.GetDirectoryName(path);
                if (directory != null)
                    Directory.CreateDirectory(directory);
            }
            output = SerializeToString(this);
            // Overwrites the whole file without a temporary copy, so a failure part way leaves it
            // truncated.
            File.WriteAllText(path, output);
        }

        /// <summary>
        /// Check, if default configuration file already exists
        /// </summary>
        /// <param name="path">Path to config file</param>
        /// <returns></returns>
        public static bool ConfigExists(string path)
        {
            return File.Exists(path);
        }
        private static string SerializeToString(TscConfig config)
        {
            // XmlSerializer needs a public parameterless constructor and serializes only public
            // read/write properties such as those above.
            XmlSerializer serializer = new XmlSerializer(typeof(TscConfig));
            using StringWriter textWriter = new StringWriter();
            serializer.Serialize(textWriter, config);
            return textWriter.ToString();
        }
        private static TscConfig Deserialize(string xmlString)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(TscConfig));
            using StringReader textReader = new StringReader(xmlString);
            try
            {
                var obj = serializer.Deserialize(textReader);
                // On a malformed file every setting falls back to its default without any error
                // reported to the caller.
                return obj != null ? (TscConfig)obj : new TscConfig();
            }
            catch
            {
                // couldn't convert resource XML... fine, don't care about it
                return new TscConfig();
            }
        }
        /// <summary>
        /// Method for opening config file using notepad.exe
        /// </summary>
        /// <param name="configPath">Path to config file</param>
        /// <exception cref="Exception"></exception>
        public static void OpenConfigFile(string configPath)
        {
            // Missing files and failed starts both end up as the same generic exception, and the
            // inner cause is dropped.
            try
            {
                if (File.Exists(configPath))
                    Process.Start("notepad.exe", configPath);
                else
                    throw new Exception("File doesn´t exists");
            }
            catch(Exception)
            {
                throw new Exception("Could not open configfile");
            }
        }
        #endregion PUBLIC METHODS

        #region PRIVATE METHODS
        /// <summary>
        /// Method for calling <see cref="TscConfig.OnPropertyChanged(string)"/> when any change is done to the TscConfig properties. It calls the <see cref="TscConfig.PropertyChanged"/> eventhandler for the TscConfig instance
        /// </summary>
        /// <param name="propertyName">The name of the changed property. Default is the name of the calling property</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // CallerMemberName fills the name automatically, but the setters above pass nameof
            // explicitly.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion PRIVATE METHODS
    }
}
