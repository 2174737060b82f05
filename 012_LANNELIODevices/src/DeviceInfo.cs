/*
 * Holds a device's identifying data and stores it as an XML file through XmlSerializer.
 * SaveDeviceInfo writes the serialized object and LoadDeviceInfo reads it back. The DeviceType,
 * DeviceTypeDescription, SerialNumber and ConfigPath setters raise PropertyChanged on every
 * assignment, even when the value is unchanged. HWVersion, HWVersionString and TireCamInstalled
 * raise nothing. HWVersion itself is excluded from the XML and is stored as the text element
 * HWVersionString.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

namespace LANNELIO.Devices
{
    [Serializable]
    [XmlType(TypeName = "DeviceInfo")]
    public class DeviceInfo : INotifyPropertyChanged
    {
        private string _deviceType = null;
        private string _deviceTypeDescription = null;
        private string _serialNumber = null;
        private string _configPath = null;

        [XmlIgnore]
        public System.Version HWVersion { get; set; } = null;

        /// <summary>
        /// Marking the backing field NonSerialized keeps subscribers out of binary serialization.
        /// XmlSerializer does not write events at all.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [XmlElement(ElementName = "DeviceType")]
        public string DeviceType
        {
            get => _deviceType;
            set
            {
                _deviceType = value;
                OnPropertyChanged("DeviceType");
            }
        }

        [XmlElement(ElementName = "DeviceTypeDescription")]
        public string DeviceTypeDescription
        {
            get => _deviceTypeDescription;
            set
            {
                _deviceTypeDescription = value;
                OnPropertyChanged("DeviceTypeDescription");
            }

        }

        [XmlElement(ElementName = "Serialnumber")]
        public string SerialNumber
        {
            get => _serialNumber;

            set
            {
                _serialNumber = value;
                OnPropertyChanged("SerialNumber");
            }
        }

        [XmlElement(ElementName = "HWVersion")]
        public string HWVersionString
        {
            get => HWVersion?.ToString();
            // Text that does not parse, including null or empty, leaves HWVersion null, because
            // TryParse sets its out value to null on failure. For example, "1.2" gives version 1.2
            // and "abc" gives null.
            set { System.Version.TryParse(value, out System.Version hwVersion); HWVersion = hwVersion; }
        }

        [XmlElement(ElementName = "TireCamInstalled")]
        public bool TireCamInstalled { get; set; }

        [XmlElement(ElementName = "ConfigPath")]
        public string ConfigPath
        {
            get => _configPath;
            set
            {
                _configPath = value;
                OnPropertyChanged("ConfigPath");
            }
        }

        public static bool CheckDeviceInfoExist(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Throws FileNotFoundException when the path does not exist. A read or XML error is logged
        /// and then rethrown as a new Exception whose message is the localized text followed by the
        /// original message.
        /// </summary>
        public static DeviceInfo LoadDeviceInfo(string path)
        {
            DeviceInfo info;
            if (CheckDeviceInfoExist(path))
            {
                try
                {
                    info = Deserialize(File.ReadAllText(path));
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, ELogType.ERROR);
                    throw new Exception(LANNELIO.Devices.Properties.ErrorStrings.DEVICE_INFO_COULD_NOT_BE_READ + ": " + ex.Message);
                }
            }
            else
            {
                throw new FileNotFoundException(LANNELIO.Devices.Properties.ErrorStrings.DEVICE_INFO_NOT_FOUND);
            }

            return info;
        }

        public void SaveDeviceInfo(string path)
        {
            // Creates the target folder first. A bare file name has an empty directory part, so
            // nothing is created and the file is written relative to the current directory.
            if (!Directory.Exists(Path.GetDirectoryName(path)))
            {
                string directoryName = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(directoryName))
                {
                    Directory.CreateDirectory(directoryName);
                }
            }
            string xml = Serialize(this);
            // File.WriteAllText replaces any existing file at the path.
            File.WriteAllText(path, xml);
        }

        private static string Serialize(DeviceInfo deviceInfo)
        {
            XmlSerializer xsSubmit = new XmlSerializer(typeof(DeviceInfo));
            using (var sww = new StringWriter())
            {
                xsSubmit.Serialize(sww, deviceInfo);
                return sww.ToString();
            }
        }

        private static DeviceInfo Deserialize(string xmlString)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(DeviceInfo));
            using (var reader = new StringReader(xmlString))
            {
                // Elements missing from the XML keep their defaults: null for the strings and
                // HWVersion, false for TireCamInstalled.
                return (DeviceInfo)serializer.Deserialize(reader);
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
