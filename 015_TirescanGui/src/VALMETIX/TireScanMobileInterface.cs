/*
 * Combines a TCP request server and a UDP discovery server into one interface for the mobile
 * client. The constructor wires every TCP server event to a handler that re-raises it on this
 * class. The identity properties pass straight through to the two servers. start and stop drive
 * both servers together and are guarded by IsServerRunning, so repeated calls do nothing. Helper
 * methods build the reply payloads that subscribers put into ResponseBytes: the tire article list
 * as file bytes or CSV, custom fields as JSON, and visual inspections as XML. For order-exists
 * requests with no subscriber, this class itself answers a single zero byte.
 */
using Tirescan.Core;
using Tirescan.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace VALMETIX
{
    public class TireScanMobileInterface
    {
        /// <summary>
        /// Written as the Version attribute on every VisualInspection element.
        /// </summary>
        private static int VISUAL_INSPECTION_VERSION = 3;

        private TSMITCPServer tcpServer;
        private TSMIUDPServer udpServer;

        /// <summary>
        /// Gets whether the server is running an listen the udp broadcasts or not
        /// </summary>
        public bool IsServerRunning { get; private set; }

        /// <summary>
        /// Maps to the UDP device type; each set rebuilds the discovery acknowledge payload.
        /// </summary>
        public string ServerName
        {
            get
            { return this.udpServer.DeviceType; }
            set
            { udpServer.DeviceType = value; }
        }

        /// <summary>
        /// Maps to the UDP serial number; each set rebuilds the discovery acknowledge payload.
        /// </summary>
        public string ServerDescription
        {
            get
            { return this.udpServer.SerialNumber; }
            set
            { udpServer.SerialNumber = value; }
        }

        public Version TireScanVersion
        {
            get
            { return this.udpServer.TireScanVersion;}
            set
            { udpServer.TireScanVersion = value;}
        }

        /// <summary>
        /// Changes only the TCP listening port; the port advertised over UDP stays the one given to
        /// the constructor.
        /// </summary>
        public int TcpPort
        {
            get
            { return this.tcpServer.VALMETIXPort; }
            set
            { tcpServer.VALMETIXPort = value; }
        }

        public event EventHandler<ErrorEventArgs> ErrorOccured;

        public event EventHandler<RENTELIORequestDataEventArgs> TSMIJSONReceived;

        public event EventHandler<RENTELIORequestDataEventArgs> TSMIQRReceived;

        public event EventHandler<RENTELIORequestEventArgs> VisualInspectionRequested;

        public event EventHandler<OrderAlreadyExistEventArgs> OrderAlreadyExistRequested;

        public event EventHandler<RENTELIORequestEventArgs> TireArticleListTimestampRequested;

        public event EventHandler<TireArticleListRequestArgs> TireArticleListRequested;

        public event EventHandler<CustomFieldsRequestArgs> CustomFieldsRequested;

        /// <summary>
        /// Forwarding handlers pass the original sender along, so subscribers of this class see the
        /// TCP server as the sender.
        /// </summary>
        public TireScanMobileInterface(int sendID, int receiveID, int tcpPort, int udpReceivePort, int udpSendPort)
        {
            this.tcpServer = new TSMITCPServer();
            this.tcpServer.ErrorEvent += new EventHandler<ErrorEventArgs>(OnErrorOccured);
            this.tcpServer.TSMIJSONAvailable += new EventHandler<RENTELIORequestDataEventArgs>(OnTSMJSONReceived);
            this.tcpServer.TSMIQRAvailable += new EventHandler<RENTELIORequestDataEventArgs>(OnTSMQRReceived);
            this.tcpServer.VisualInspectionListRequested += new EventHandler<RENTELIORequestEventArgs>(OnVisualInspectionListRequested);
            this.tcpServer.OrderAlreadyExistRequested += new EventHandler<OrderAlreadyExistEventArgs>(OnOrderAlreadyExistRequested);
            this.tcpServer.TireArticleListTimestampRequested += new EventHandler<RENTELIORequestEventArgs>(OnTireArticleListTimestampRequested);
            this.tcpServer.TireArticleListRequested += new EventHandler<TireArticleListRequestArgs>(OnTireArticleListRequested);
            this.tcpServer.CustomFieldsRequested += new EventHandler<CustomFieldsRequestArgs>(OnCustomFieldsRequested);
            tcpServer.VALMETIXPort = tcpPort;

            // The UDP server receives the same tcpPort so that discovery replies advertise the
            // listening port.
            this.udpServer = new TSMIUDPServer(sendID, receiveID, tcpPort, udpReceivePort, udpSendPort);
        }

        /// <summary>
        /// Assigning through the properties rebuilds the acknowledge payload on each of the three
        /// sets, and the last set holds all three values.
        /// </summary>
        public TireScanMobileInterface(string deviceType, string serialnumber, Version tireScanVersion, int sendID, int receiveID, int tcpPort, int udpReceivePort, int udpSendPort)
            :this(sendID, receiveID, tcpPort, udpReceivePort, udpSendPort)
        {
            this.ServerName = deviceType;
            this.ServerDescription = serialnumber;
            this.TireScanVersion = tireScanVersion;
        }

        private void OnTireArticleListRequested(object sender, TireArticleListRequestArgs e)
        {
            this.TireArticleListRequested?.Invoke(sender, e);
        }

        private void OnTireArticleListTimestampRequested(object sender, RENTELIORequestEventArgs e)
        {
            this.TireArticleListTimestampRequested?.Invoke(sender, e);
        }

        private void OnCustomFieldsRequested(object sender, CustomFieldsRequestArgs e)
        {
            this.CustomFieldsRequested?.Invoke(sender, e);
        }

        public void start()
        {
            // Guard so a second start does not open the listeners again.
            if (this.IsServerRunning) return;

            this.IsServerRunning = true;

            // UDP discovery starts before TCP listening.
            this.udpServer.StartReceiving();
            this.tcpServer.StartListeningServer();
        }

        public void stop()
        {
            // Guard so stop on a stopped interface does nothing.
            if (!this.IsServerRunning) return;

            this.IsServerRunning = false;

            this.udpServer.StopReceiving();
            this.tcpServer.stopServer();
        }

        /// <summary>
        /// Extends each tire article's tire size with the relevant attributes (OE, RSC, SealInside, NoiseCancelling and Additional) and writes it to a byte array
        /// </summary>
        /// <param name="tireArticleList"> Filled TireArticleCollection </param>
        /// <param name="compatibleArticleListVersion"> The minimum compatible version required by TireScan Mobile</param>
        /// <returns> TireArticleCollection as bytes</returns>
        public static byte[] CreateRentelioTireArticleListBytes(Tirescan.Gui.ArticleFileInfo tireArticleList, Version compatibleArticleListVersion)
        {
            byte[] data;
            // Clients at version 1.1.0 or later receive the article file bytes unchanged; version
            // 1.0.0, the default for a request without info, gets the CSV built below.
            if (compatibleArticleListVersion >= new Version(1, 1, 0))
            {
                string filePath = tireArticleList?.FilePath;

                // File.Exists returns false for a null path, so a null list or a missing file
                // yields an empty payload.
                if (File.Exists(filePath) == true)
                {
                    data = File.ReadAllBytes(filePath);
                }
                else
                {
                    data = Array.Empty<byte>();
                }
            }
            else
            {
                Tirescan.Gui.TireArticleCollection tireArticles = tireArticleList?.TireArticleList;
                // A null or empty article list gives an empty payload rather than a CSV with no
                // rows.
                if (tireArticles == null || tireArticles.Count == 0)
                    return Array.Empty<byte>();

                // The copy keeps the listed fields and replaces the tire size with the labeled
                // form, so the caller's articles are not changed.
                var tireArticlesClone = new Tirescan.Gui.TireArticleCollection(tireArticles.Count)
                {
                    ContainsManufacturer = true,
                    ContainsModel = true,
                    ContainsSeason = true,
                    ContainsTireSize = true,
                    ContainsLoadIndex = true,
                    ContainsSpeedIndex = true,
                    ContainsSearchPatterns = true
                };

                foreach (var item in tireArticles)
                {
                    tireArticlesClone.Add(new Tirescan.Core.TireArticle
                    {
                        ID = item.ID,
                        Manufacturer = item.Manufacturer,
                        Model = item.Model,
                        Season = item.Season,
                        TireSize = AppendLabelsToTireSize(item),
                        LoadIndex = item.LoadIndex,
                        SpeedIndex = item.SpeedIndex,
                        SearchPatterns = item.SearchPatterns
                    });
                }

                string tirescanCsvContent = Tirescan.Gui.TireArticleDB.CreateCsvString(tireArticlesClone);
                data = Encoding.UTF8.GetBytes(tirescanCsvContent);
            }

            return data;
        }

        /// <summary>
        /// Labels are appended in a fixed order: OE labels, run flat, seal inside, noise
        /// cancelling, then additional labels. Blank entries are dropped from the two label lists,
        /// but the three single values are added as they are. Example: size "205/55 R16" with OE
        /// labels "*" and "" and run flat "RSC" gives "205/55 R16 * RSC".
        /// </summary>
        private static string AppendLabelsToTireSize(TireArticle item)
        {
            var labels = new List<string>();

            if (item.HasOeLabels)
            {
                labels.AddRange(item.OeLabels.Where(label => !string.IsNullOrWhiteSpace(label)));
            }
            if (item.HasRunFlat)
            {
                labels.Add(item.RunFlat);
            }
            if (item.HasSealInside)
            {
                labels.Add(item.SealInside);
            }
            if (item.HasNoiseCancelling)
            {
                labels.Add(item.NoiseCancelling);
            }
            if (item.HasAdditionalLabels)
            {
                labels.AddRange(item.AdditionalLabels.Where(label => !string.IsNullOrWhiteSpace(label)));
            }

            if (labels.Count == 0)
            {
                // With no labels the size is returned untouched, neither trimmed nor changed from
                // null.
                return item.TireSize;
            }
            else
            {
                string trimmedTireSize = item.TireSize?.Trim() ?? string.Empty;
                if (!string.IsNullOrEmpty(trimmedTireSize))
                {
                    return trimmedTireSize + " " + string.Join(" ", labels);
                }
                else
                {
                    // An empty or null size yields the labels alone, with no leading space.
                    return string.Join(" ", labels);
                }
            }
        }

        public byte[] CreateCustomInputFields(CustomPropertyCollection customFields)
        {
            // The payload is the collection's own serialized text, encoded as UTF-8.
            string jsonString = customFields.Serialize();

            byte[] data = Encoding.UTF8.GetBytes(jsonString);

            return data;
        }

        /// <summary>
        /// Writes a root element with one VisualInspection element per definition, in array order.
        /// Text fields are passed through the default translation table, and flags are written as
        /// True or False.
        /// </summary>
        public byte[] CreateVisualInspectionBytes(Tirescan.Gui.VisualInspectionDefinition[] visualInspectionListSettings)
        {
            StringBuilder visualInspectionBuilder = new StringBuilder();

            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.ConformanceLevel = ConformanceLevel.Auto;
            writerSettings.Indent = true;
            // Without a start document no XML declaration is written, so the UTF-16 StringBuilder
            // target names no encoding; the bytes below are UTF-8.
            writerSettings.Encoding = Encoding.UTF8;
            
            // Disposing the writer at the end of this block flushes everything into the builder,
            // so the builder is read only after it.
            using (XmlWriter xmlWriter = XmlWriter.Create(visualInspectionBuilder, writerSettings))
            {
                xmlWriter.WriteStartElement("root");

                foreach (Tirescan.Gui.VisualInspectionDefinition item in visualInspectionListSettings)
                {
                    xmlWriter.WriteStartElement("VisualInspection");

                    xmlWriter.WriteAttributeString("Version", VISUAL_INSPECTION_VERSION.ToString());

                    xmlWriter.WriteElementString("RatingCaption", LANNELIO.TranslationTableHandler.Default.Translate(item.DisplayName));
                    xmlWriter.WriteElementString("InternID", LANNELIO.TranslationTableHandler.Default.Translate(item.InternID));
                    // bool.ToString writes True or False.
                    xmlWriter.WriteElementString("InfoEnabled", item.InfoEnabled.ToString());
                    xmlWriter.WriteElementString("InfoBtnText", LANNELIO.TranslationTableHandler.Default.Translate(item.InfoBtnText));
                    xmlWriter.WriteElementString("InfoRecommendation", LANNELIO.TranslationTableHandler.Default.Translate(item.InfoRecommendation));
                    xmlWriter.WriteElementString("InfoText", LANNELIO.TranslationTableHandler.Default.Translate(item.InfoText));
                    xmlWriter.WriteElementString("MarginalEnabled", item.MarginalEnabled.ToString());
                    xmlWriter.WriteElementString("CriticalEnabled", item.CriticalEnabled.ToString());
                    xmlWriter.WriteElementString("MarginalBtnText", LANNELIO.TranslationTableHandler.Default.Translate(item.MarginalBtnText));
                    xmlWriter.WriteElementString("CriticalBtnText", LANNELIO.TranslationTableHandler.Default.Translate(item.CriticalBtnText));
                    xmlWriter.WriteElementString("MarginalText", LANNELIO.TranslationTableHandler.Default.Translate(item.MarginalText));
                    xmlWriter.WriteElementString("MarginalRecommendation", LANNELIO.TranslationTableHandler.Default.Translate(item.MarginalRecommendation));
                    xmlWriter.WriteElementString("CriticalText", LANNELIO.TranslationTableHandler.Default.Translate(item.CriticalText));
                    xmlWriter.WriteElementString("CriticalRecommendation", LANNELIO.TranslationTableHandler.Default.Translate(item.CriticalRecommendation));

                    xmlWriter.WriteEndElement();
                }

                xmlWriter.WriteEndElement();
            }
            string visualInspectionString = visualInspectionBuilder.ToString();

            byte[] data = Encoding.UTF8.GetBytes(visualInspectionString);
            return data;
        }

        private void OnTSMJSONReceived(object sender, RENTELIORequestDataEventArgs args)
        {
            TSMIJSONReceived?.Invoke(sender, args);
        }

        private void OnTSMQRReceived(object sender, RENTELIORequestDataEventArgs e)
        {
            TSMIQRReceived?.Invoke(sender, e);
        }

        private void OnErrorOccured(object sender, ErrorEventArgs args)
        {
            ErrorOccured?.Invoke(sender, args);
        }

        private void OnOrderAlreadyExistRequested(object sender, OrderAlreadyExistEventArgs e)
        {
            // A subscriber decides the answer through ResponseBytes; if it leaves them unset, an
            // empty payload is sent.
            if (this.OrderAlreadyExistRequested != null)
            {
                this.OrderAlreadyExistRequested?.Invoke(sender, e);
            }
            else
            {
                // With no subscriber, the client receives a single zero byte as the answer.
                e.ResponseBytes = new byte[1] { 0x00 };  // false
            }
        }

        private void OnVisualInspectionListRequested(object sender, RENTELIORequestEventArgs e)
        {
            this.VisualInspectionRequested?.Invoke(sender, e);
        }
    }
}
