using System;
using System.Xml;

namespace CyneRa.AwnClient
{
    /// <summary>
    /// Helper class for accessing and modifying the configuration files DLoc setting
    /// </summary>
    public class DLocSetting
    {
        private readonly string m_ConfigFile;
        /// <summary>
        /// Stays null when the config file has no /AwnClientConfig/DLoc node.
        /// </summary>
        private XmlElement m_DLocElement;
        private XmlDocument m_XmlDocument;

        private string m_DLoc;
        public string DLoc
        {
            get
            {
                return m_DLoc;
            }
            set
            {
                // A null value throws here, so DLoc can never be set to null.
                if (value.Length > 10)
                {
                    // ensure there are only 10 characters in the DLoc
                    value = value.Substring(0, 10);
                }

                // The file is saved only when the trimmed value differs, so repeated equal
                // assignments do no disk writes.
                if (m_DLoc != value)
                {
                    m_DLoc = value;
                    SetDLoc(value);
                }
            }
        }

        /// <summary>
        /// Initializes the DLocSetting from a file path
        /// </summary>
        /// <param name="configFile">e.g. "AwnClient.xml"</param>
        public DLocSetting(string configFile)
        {
            m_ConfigFile = configFile;

            // Load throws if the file is missing or is not well-formed XML, so construction fails
            // with it.
            ParseConfig();

            // A missing or empty DLoc node falls back to the machine name, which is then truncated
            // and written back.
            if (string.IsNullOrEmpty(DLoc))
            {
                SetDefaultDLoc();
            }
        }

        /// <summary>
        /// Sets and saves the DLoc setting with the machines name (e.g. for a first time startup of an application
        /// </summary>
        public void SetDefaultDLoc()
        {
            DLoc = GetDefaultDLoc();
        }

        public static string GetDefaultDLoc()
        {
            // Machine names longer than 10 characters are cut down by the DLoc setter.
            return System.Environment.MachineName;
        }

        /// <summary>
        /// Parses the configuration file
        /// </summary>
        private void ParseConfig()
        {
            m_XmlDocument = new XmlDocument();
            m_XmlDocument.Load(m_ConfigFile);

            m_DLocElement = (XmlElement)m_XmlDocument.SelectSingleNode("/AwnClientConfig/DLoc");
            if (m_DLocElement != null)
            {
                this.m_DLoc = m_DLocElement.InnerText;
            }
        }

        /// <summary>
        /// Sets the DLoc setting and saves the calling application"s configuration file
        /// </summary>
        /// <param name="newDLoc"></param>
        private void SetDLoc(string newDLoc)
        {
            // Needs the DLoc element to exist in the file; with no such node, m_DLocElement is
            // null and this line throws.
            m_DLocElement.InnerText = newDLoc;
            m_XmlDocument.Save(m_ConfigFile);
        }
    }
}
