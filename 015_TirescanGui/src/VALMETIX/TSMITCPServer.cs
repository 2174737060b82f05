/*
 * Receives typed packets through a TcpConnection, raises one event per known packet type, and
 * answers on the same client with the same packet type. Request event args carry a ResponseBytes
 * buffer that subscribers fill during the synchronous event call. The server reads that buffer
 * right after the invoke and sends it as the reply payload. VALMETIXPort is only read when
 * StartListeningServer runs. Any exception while handling a packet becomes an error reply, and a
 * failure to send that reply is only logged.
 */
using LANNELIO;
using LANNELIO.Connection;
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

namespace VALMETIX
{
    /// <summary>
    /// Base args for a request: a handler answers by setting ResponseBytes before its event call
    /// returns, because the server reads it immediately afterwards.
    /// </summary>
    public class RENTELIORequestEventArgs : ClientEventArgs
    {
        public uint PacketType { get; private set; }

        /// <summary>
        /// Starts empty, so a request with no subscriber, or with one that leaves it unset, is
        /// answered with a zero-length payload.
        /// </summary>
        public byte[] ResponseBytes { get; set; } = Array.Empty<byte>();

        public bool ResponseHandled { get; set; }

        public RENTELIORequestEventArgs(TcpClient client, uint packetType)
            : base(client)
        {
            this.PacketType = packetType;
        }
    }

    /// <summary>
    /// Data holds the packet payload decoded as UTF-8 text.
    /// </summary>
    public class RENTELIORequestDataEventArgs : RENTELIORequestEventArgs
    {
        public string Data { get; set; }

        public RENTELIORequestDataEventArgs(TcpClient client, uint packetType, string data)
            :base(client, packetType)
        {
            this.Data = data;
        }
    }

    /// <summary>
    /// RequestedOrder is the packet payload decoded as UTF-8 text.
    /// </summary>
    public class OrderAlreadyExistEventArgs : RENTELIORequestEventArgs
    {
        public string RequestedOrder { get; }

        public OrderAlreadyExistEventArgs(TcpClient client, uint packetType, string requestedOrder)
            : base(client, packetType)
        {
            RequestedOrder = requestedOrder;
        }
    }

    public class TireArticleListRequestArgs : RENTELIORequestEventArgs
    {
        public RENTELIORequestInfo RequestInfo { get; }

        public TireArticleListRequestArgs(TcpClient client, uint packetType, RENTELIORequestInfo requestInfo)
            : base(client, packetType)
        {
            // Throws on null, so callers put in a default RENTELIORequestInfo before building these
            // args.
            ArgumentNullException.ThrowIfNull(requestInfo, nameof(requestInfo));
            RequestInfo = requestInfo;
        }
    }

    /// <summary>
    /// The property type is chosen from the packet code: 500 gives Car and 501 gives Tire.
    /// </summary>
    public class CustomFieldsRequestArgs : RENTELIORequestEventArgs
    {
        public ECustomPropertyType CustomPropertyType { get; }

        public CustomFieldsRequestArgs(TcpClient client, uint packetType, ECustomPropertyType customPropertyType)
            : base(client, packetType)
        {
            CustomPropertyType = customPropertyType;
        }
    }

    public class TSMITCPServer
    {
        public const string EXTERN_SOFTWARE_NAME = "Tire Scan Mobile";

        /// <summary>
        /// Packet type codes matched in OnPackedReceived; each reply carries the code of the
        /// request it answers.
        /// </summary>
        private const uint PROJECT_SEND = 100;
        private const uint QR_CODE_SEND = 101;
        private const uint REQUEST_VISUAL_INSPECTIONS = 200;
        private const uint REQUEST_ORDER_ALREADY_EXIST = 300;
        private const uint REQUEST_TIRE_ARTICLE_LIST_TIMESTAMP = 400;
        private const uint REQUEST_TIRE_ARTICLE_LIST = 401;
        private const uint REQUEST_CAR_CUSTOM_FIELDS = 500;
        private const uint REQUEST_TIRE_CUSTOM_FIELDS = 501;

        /// <summary>
        /// Passed to the connection only when StartListeningServer is called, so a new value takes
        /// effect at the next start.
        /// </summary>
        public int VALMETIXPort { get; set; } = 4850;

        public event EventHandler<ErrorEventArgs> ErrorEvent;

        public event EventHandler<RENTELIORequestDataEventArgs> TSMIJSONAvailable;

        public event EventHandler<RENTELIORequestDataEventArgs> TSMIQRAvailable;

        public event EventHandler<RENTELIORequestEventArgs> VisualInspectionListRequested;

        public event EventHandler<OrderAlreadyExistEventArgs> OrderAlreadyExistRequested;

        public event EventHandler<RENTELIORequestEventArgs> TireArticleListTimestampRequested;

        public event EventHandler<TireArticleListRequestArgs> TireArticleListRequested;
        
        public event EventHandler<CustomFieldsRequestArgs> CustomFieldsRequested;

        /// <summary>
        /// One connection per server instance, created here and reused across stop and start.
        /// </summary>
        private TcpConnection tcpConnection = new TcpConnection();

        public TSMITCPServer()
        {
            // Subscribed once in the constructor, so every received packet and every connection
            // error passes through this class.
            this.tcpConnection.PacketReveived += new PacketEventHandler(this.OnPackedReceived);
            this.tcpConnection.ErrorOccured += new LANNELIO.Connection.ErrorEventHandler(this.OnErrorOccured);
        }

        public void StartListeningServer()
        {
            // Listens on the port value held at the moment of this call.
            this.tcpConnection.startTCPListening(this.VALMETIXPort);
        }

        public void stopServer()
        {
            // Listening stops first, so no new client arrives while the existing ones are
            // disconnected.
            this.tcpConnection.stopTCPListening();
            this.tcpConnection.DisconnectAll();
        }

        // Received packet handling
        public void OnPackedReceived(object sender, PacketEventArgs args)
        {
            // Each handled case raises its event synchronously and then sends an OK answer;
            // handlers may set ResponseBytes for the payload, and exceptions from them reach the
            // catch below.
            try
            {
                StreamPacket packet = args.Packet;
                // Shared args for the payload-less requests (visual inspections and article list
                // timestamp); the other cases build their own typed args.
                var eventArgs = new RENTELIORequestEventArgs(args.Client, packet.Type);

                // A packet type not listed here raises no event and gets no reply.
                switch (packet.Type)
                {
                    case PROJECT_SEND:
                        {
                            string receivedString = Encoding.UTF8.GetString(packet.Data);

                            // The reply is always OK with an empty payload, whatever the handlers
                            // do with the args.
                            TSMIJSONAvailable?.Invoke(this, new RENTELIORequestDataEventArgs(args.Client, packet.Type, receivedString));
                            // reply message with gui message
                            this.SendRequestAnswerData(args.Client, args.Packet.Type, EPacketStatus.REQUEST_ANSWER_OK);
                        }
                        break;
                    case QR_CODE_SEND:
                        {
                            string receivedString = Encoding.UTF8.GetString(packet.Data);
                            TSMIQRAvailable?.Invoke(this, new RENTELIORequestDataEventArgs(args.Client, packet.Type, receivedString));
                            // reply message with gui message
                            this.SendRequestAnswerData(args.Client, args.Packet.Type, EPacketStatus.REQUEST_ANSWER_OK);
                        }
                        break;
                    case REQUEST_VISUAL_INSPECTIONS:
                        {
                            VisualInspectionListRequested?.Invoke(this, eventArgs);
                            // reply message with gui message
                            this.SendRequestAnswerData(args.Client, args.Packet.Type, EPacketStatus.REQUEST_ANSWER_OK, eventArgs.ResponseBytes);
                        }
                        break;
                    case REQUEST_ORDER_ALREADY_EXIST:
                        {
                            string receivedString = Encoding.UTF8.GetString(packet.Data);

                            var eventArgsT = new OrderAlreadyExistEventArgs(args.Client, packet.Type, receivedString);

                            OrderAlreadyExistRequested?.Invoke(this, eventArgsT);

                            // With no external subscriber, TireScanMobileInterface sets this to a
                            // single 0x00 byte before it is sent here.
                            this.SendRequestAnswerData(args.Client, args.Packet.Type, EPacketStatus.REQUEST_ANSWER_OK, eventArgsT.ResponseBytes);
                        }
                        break;
                    case REQUEST_TIRE_ARTICLE_LIST_TIMESTAMP:
                        {
                            TireArticleListTimestampRequested?.Invoke(this, eventArgs);
                            // reply message with gui message
                            this.SendRequestAnswerData(args.Client, args.Packet.Type, EPacketStatus.REQUEST_ANSWER_OK, eventArgs.ResponseBytes);
                        }
                        break;
                    case REQUEST_TIRE_ARTICLE_LIST:
                        {
                            var client = args.Client;
                            var packetType = packet.Type;
                            // Null comes back for empty data, whitespace-only text, the JSON
                            // literal null or invalid JSON.
                            var requestArgs = DeserializeRequestInfo(packet.Data);
                            // A missing or unreadable request info is treated as version 1.0.0;
                            // CreateRentelioTireArticleListBytes then takes its CSV path instead
                            // of sending the raw file.
                            if (requestArgs == null)
                            {
                                requestArgs = new RENTELIORequestInfo
                                {
                                    CompatibleTireArticleListVersion = new Version(1, 0, 0)
                                };
                            }

                            var eventArgsT = new TireArticleListRequestArgs(client, packetType, requestArgs);

                            TireArticleListRequested?.Invoke(this, eventArgsT);

                            // reply message with gui message
                            this.SendRequestAnswerData(args.Client, args.Packet.Type, EPacketStatus.REQUEST_ANSWER_OK, eventArgsT.ResponseBytes);
                        }
                        break;
                    case REQUEST_CAR_CUSTOM_FIELDS:
                    case REQUEST_TIRE_CUSTOM_FIELDS:
                        {
                            // Both custom field codes share this case; for example, code 501
                            // yields ECustomPropertyType.Tire.
                            var eventArgsT = new CustomFieldsRequestArgs(args.Client, packet.Type, packet.Type == REQUEST_CAR_CUSTOM_FIELDS ? ECustomPropertyType.Car : ECustomPropertyType.Tire);

                            CustomFieldsRequested?.Invoke(this, eventArgsT);
                            // reply message with gui message
                            this.SendRequestAnswerData(args.Client, args.Packet.Type, EPacketStatus.REQUEST_ANSWER_OK, eventArgsT.ResponseBytes);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // The error reply is sent with the packet type of the failed request; if sending
                // it also throws, the error is logged and not rethrown, so the connection's
                // receive path sees no exception.
                try
                {
                    this.SendErrorMessage(args.Client, args.Packet.Type, ex.Message);
                }
                catch (Exception nex)
                {
                    Logger.Log(nex, "Error while receiving of an order from RENTELIO.", ELogType.ERROR);
                }
            }
        }

        /// <summary>
        /// JsonException is logged and mapped to null; any other exception from deserialization
        /// reaches the catch in OnPackedReceived, which answers with an error message.
        /// </summary>
        private static RENTELIORequestInfo DeserializeRequestInfo(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return null;
            }

            // Trimming makes a payload of only whitespace count as empty.
            string jsonPayload = Encoding.UTF8.GetString(data).Trim();
            if (jsonPayload.Length == 0)
            {
                return null;
            }

            try
            {
                // With default options, JSON property names must match the C# names exactly,
                // including case; properties not found keep their defaults.
                return JsonSerializer.Deserialize<RENTELIORequestInfo>(jsonPayload);
            }
            catch (JsonException ex)
            {
                Logger.Log(ex, "Invalid request info received from RENTELIO.", ELogType.ERROR);
                return null;
            }
        }

        /// <summary>
        /// Error replies use REQUEST_ANSWER_NO_GUI with the message text as UTF-8 payload; a null
        /// message sends an empty payload.
        /// </summary>
        public void SendErrorMessage(TcpClient client, uint packetType, string msg)
        {
            byte[] msgBytes = new byte[0];
            if (msg != null)
            {
                msgBytes = Encoding.UTF8.GetBytes(msg);
            }

            TcpConnection.Send(client, packetType, EPacketStatus.REQUEST_ANSWER_NO_GUI, msgBytes);
        }

        private void SendRequestAnswerData(TcpClient client, uint packetType, EPacketStatus status, byte[] data = null)
        {
            // A null buffer is replaced by an empty array, so Send always receives a payload.
            data = data ?? new byte[0];
            TcpConnection.Send(client, packetType, status, data);
        }

        public void OnErrorOccured(object sender, ErrorEventArgs args)
        {
            // Connection errors are re-raised with this server as the sender.
            this.ErrorEvent?.Invoke(this, args);
        }
    }
}
