/*
 * Answers UDP discovery through a UdpServer that holds a fixed acknowledge payload. The payload
 * advertises this device and the TCP port that clients should connect to. It is
 * semicolon-separated key:value text. The payload is rebuilt in full whenever the device type,
 * serial number or version setter runs, so it reflects the latest values. The advertised TCP port
 * is fixed at construction.
 */
using LANNELIO.TCPConnection;
using System;
using System.Text;

namespace VALMETIX
{
    public class TSMIUDPServer
    {
        private UdpServer udpserver;

        private string _serialNumber;
        private string _deviceType;
        private Version _tireScanVersion = new Version(0, 0, 0, 0);

        private int tcpPort;

        private const string VALMETIX_VERSION = "1";

        public string SerialNumber
        {
            get
            { return this._serialNumber; }
            set
            {
                this._serialNumber = value;
                this.setAckData();
            }
        }

        public string DeviceType
        {
            get
            { return this._deviceType; }
            set
            {
                this._deviceType = value;
                this.setAckData();
            }
        }

        public Version TireScanVersion
        {
            get
            { return this._tireScanVersion; }
            set
            {
                this._tireScanVersion = value;
                this.setAckData();
            }
        }
        /// <summary>
        /// This constructor builds no acknowledge payload; it is first set by the other constructor
        /// or by the first property setter.
        /// </summary>
        public TSMIUDPServer(int sendID, int receiveID, int tcpPort, int udpReceivePort, int udpSendPort)
        {
            this.udpserver = new UdpServer(sendID, receiveID, udpReceivePort, udpSendPort);
            this.tcpPort = tcpPort;
        }

        public TSMIUDPServer(string deviceType, string serialnumber, Version tireScanversion, int sendID, int receiveID, int tcpPort, int udpReceivePort, int udpSendPort)
            :this(sendID,receiveID,tcpPort, udpReceivePort, udpSendPort)
        {
            this._serialNumber = serialnumber;
            this._deviceType = deviceType;
            this._tireScanVersion = tireScanversion;
            this.setAckData();
        }

        private void setAckData()
        {
            string strAckData = "V:" + VALMETIX_VERSION + ";" +
                "Type:" + this.DeviceType + ";" +
                "SN:" + this.SerialNumber + ";" +
                "TSv:" + this.TireScanVersion.ToString() + ";"+
                "TCPPort:" + this.tcpPort.ToString() + ";";

            this.udpserver.AcknowledgeData = Encoding.UTF8.GetBytes(strAckData);
        }

        public void StartReceiving()
        {
            this.udpserver.StartReceiving();
        }

        public void StopReceiving()
        {
            this.udpserver.StopReceiving();
        }
    }
}
