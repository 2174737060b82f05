using System;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LANNELIO.Devices.Properties;
using Cmd = LANNELIO.Devices.PacketType;

namespace LANNELIO.Devices
{
    /// <summary>
    /// TCP transport of a BSM device: one connection to the descriptor's endpoint, StreamPackets in
    /// both directions, each request matched to the reply of the same packet type, and a keep-alive
    /// that drops the connection when the device stops answering.
    /// </summary>
    public abstract class BsmEthernetBase : Device
    {
        /// <summary>
        /// Older names of packet types that the device classes use.
        /// </summary>
        public enum PacketType : uint
        {
            REQ_LASER = Cmd.REQ_LASER,
            REQ_LASER_ACTIVE = Cmd.REQ_LASER_ACTIVE,
            REQ_UNLOCKABLE_BY_SW = Cmd.REQ_UNLOCKABLE_BY_SW,
            RESET_EMERGENCY = Cmd.RESET_EMERGENCY,
            ERROR_OCCURED = Cmd.ERROR_OCCURED,
            ERR_FIXED = Cmd.ERR_FIXED,
        }

        /// <summary>
        /// Error text of the reply to a packet type the device does not know.
        /// </summary>
        public const string UNKNOWN_CMD = "UNKNOWN_CMD";
        protected const int DEFAULT_TIMEOUT = 5000;
        private const int KEEP_ALIVE_INTERVAL = 5000;
        private const string PING_REPLY = "TCP_CONNECTED_";

        public int PROPERTY_REQUEST_TIMEOUT = DEFAULT_TIMEOUT;

        /// <summary>
        /// Requests waiting for their reply, oldest first.
        /// </summary>
        protected readonly List<Request> requestList = new List<Request>();
        private readonly object connectLock = new object();
        private readonly object sendLock = new object();
        private Socket socket;
        private System.Threading.Timer keepAliveTimer;

        public EthernetDeviceDescriptor EthDescriptor => (EthernetDeviceDescriptor)Descriptor;

        public override bool IsConnected => socket != null;

        public override event EventHandler ConnectionChanged;

        /// <summary>
        /// Packets that answer no request (device events); a handler sets Handled to stop later
        /// handlers.
        /// </summary>
        public event EventHandler<PacketEventArgs> PacketReceived;

        protected BsmEthernetBase(EthernetDeviceDescriptor descriptor) : base(descriptor)
        {
        }

        public override void Connect(CancellationToken cancellation, int timeout = 0)
        {
            lock (connectLock)
            {
                if (IsConnected)
                    return;

                IsConnecting = true;
                var newSocket = new Socket(EthDescriptor.Endpoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    var connecting = Task.Factory.FromAsync(newSocket.BeginConnect, newSocket.EndConnect, EthDescriptor.Endpoint, null);
                    try
                    {
                        // A timeout of 0 waits until the device answers or the token is cancelled.
                        if (!connecting.Wait(timeout > 0 ? timeout : Timeout.Infinite, cancellation))
                            throw new TimeoutException(ErrorStrings.REQUEST_TIMEOUT + " (" + EthDescriptor.Endpoint + ")");
                    }
                    catch (AggregateException e)
                    {
                        throw e.InnerException;
                    }

                    socket = newSocket;
                    new Thread(() => ReceiveLoop(new StateObject { workSocket = newSocket })) { IsBackground = true, Name = "BSM " + Serialnumber }.Start();
                    OnConnected();
                    keepAliveTimer = new System.Threading.Timer(KeepAlive, newSocket, KEEP_ALIVE_INTERVAL, Timeout.Infinite);
                }
                catch
                {
                    Interlocked.CompareExchange(ref socket, null, newSocket);
                    newSocket.Close();
                    throw;
                }
                finally
                {
                    IsConnecting = false;
                }
            }
            ConnectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs once the socket is open: the PING reply carries the firmware version.
        /// </summary>
        protected virtual void OnConnected()
        {
            var reply = SendCommand<string>(Cmd.PING);
            if (reply.StartsWith(PING_REPLY) && Version.TryParse(reply.Substring(PING_REPLY.Length), out var version))
                Descriptor.FwVersion = version;
        }

        public override void Disconnect()
        {
            CloseConnection(socket);
        }

        /// <summary>
        /// Sends a packet and waits for the reply of the same type. An IN_PROGRESS reply restarts
        /// the timeout.
        /// </summary>
        /// <returns>The completed request with the reply in ResultPacket.</returns>
        public Request SendCommand(Cmd type, byte[] data = null, int timeoutMs = DEFAULT_TIMEOUT)
        {
            var request = new Request(new StreamPacket(type, EPacketStatus.OK, data));
            lock (requestList)
                requestList.Add(request);
            try
            {
                var s = socket ?? throw new Exception(ErrorStrings.DEVICE_NOT_CONNECTED);
                lock (sendLock)
                    s.Send(request.RequestPacket.Serialize());
                request.Do(timeoutMs);
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                CloseConnection(socket);
                throw new Exception(ErrorStrings.CONNECTION_LOST, e);
            }
            finally
            {
                lock (requestList)
                    requestList.Remove(request);
            }

            switch (request.Status)
            {
                case ERequestStatus.DONE:
                    return request;
                case ERequestStatus.ABORTED:
                    // Pending requests are aborted when the connection drops.
                    if (!IsConnected)
                        throw new Exception(ErrorStrings.CONNECTION_LOST);
                    throw new OperationCanceledException(type + " aborted");
                default:
                    if (request.Error?.Message == UNKNOWN_CMD)
                        throw new UnknownCmdException(string.Format(Bsm.Properties.ErrorStrings.UNKNOWN_COMMAND, type), type.ToString());
                    throw request.Error;
            }
        }

        /// <summary>
        /// Sends a packet and converts the reply data: string as ASCII text, byte[] as is, numbers
        /// and bool in machine byte order.
        /// </summary>
        public T SendCommand<T>(Cmd type, byte[] data = null, int timeoutMs = DEFAULT_TIMEOUT)
        {
            var reply = SendCommand(type, data, timeoutMs).ResultData;
            object value;
            if (typeof(T) == typeof(byte[]))
                value = reply;
            else if (typeof(T) == typeof(string))
                value = Encoding.ASCII.GetString(reply);
            else if (typeof(T) == typeof(bool))
                value = BitConverter.ToBoolean(reply, 0);
            else if (typeof(T) == typeof(int))
                value = BitConverter.ToInt32(reply, 0);
            else if (typeof(T) == typeof(long))
                value = BitConverter.ToInt64(reply, 0);
            else if (typeof(T) == typeof(float))
                value = BitConverter.ToSingle(reply, 0);
            else if (typeof(T) == typeof(double))
                value = BitConverter.ToDouble(reply, 0);
            else
                throw new NotSupportedException(typeof(T).Name);
            return (T)value;
        }

        /// <summary>
        /// Like SendCommand, but a failure is logged and gives the default value.
        /// </summary>
        public T TrySendCommand<T>(Cmd type, byte[] data = null, int timeoutMs = DEFAULT_TIMEOUT)
        {
            try
            {
                return SendCommand<T>(type, data, timeoutMs);
            }
            catch (Exception e)
            {
                Logger.Log(e, "Request " + type + " failed.", ELogType.Warning);
                return default;
            }
        }

        /// <summary>
        /// Offers a received packet to the waiting requests first, then to PacketReceived.
        /// </summary>
        protected virtual void OnPacketReceived(PacketEventArgs packetArgs)
        {
            if (packetArgs.Handled)
                return;

            Request[] pending;
            lock (requestList)
                pending = requestList.ToArray();
            if (pending.Any(r => r.Interpret(packetArgs.Packet)))
            {
                packetArgs.Handled = true;
                return;
            }

            foreach (var handler in PacketReceived?.GetInvocationList() ?? new Delegate[0])
            {
                ((EventHandler<PacketEventArgs>)handler)(this, packetArgs);
                if (packetArgs.Handled)
                    break;
            }
        }

        private void ReceiveLoop(StateObject state)
        {
            try
            {
                while (Receive(state.workSocket, state.buffer, PacketHeader.HEADER_SIZE))
                {
                    var header = PacketHeader.Deserialize(state.buffer, 0);
                    state.stillRead = header.DataSize;
                    var data = new byte[state.stillRead];
                    if (!Receive(state.workSocket, data, data.Length))
                        break;

                    state.result = new StreamPacket(header, data);
                    try
                    {
                        OnPacketReceived(new PacketEventArgs(state.result));
                    }
                    catch (Exception e)
                    {
                        Logger.Log(e, "Failed to handle " + state.result, ELogType.Error);
                    }
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidCastException)
            {
                // The socket was closed, or the device sent a header that cannot be read.
            }
            CloseConnection(state.workSocket);
        }

        /// <summary>
        /// Reads exactly count bytes; false when the device closed the connection.
        /// </summary>
        private static bool Receive(Socket s, byte[] buffer, int count)
        {
            for (var read = 0; read < count;)
            {
                var n = s.Receive(buffer, read, count - read, SocketFlags.None);
                if (n == 0)
                    return false;
                read += n;
            }
            return true;
        }

        private void KeepAlive(object keptSocket)
        {
            try
            {
                SendCommand(Cmd.KEEP_ALIVE);
            }
            catch (RequestTimeoutException)
            {
                // The device stopped answering.
                CloseConnection((Socket)keptSocket);
            }
            catch (Exception)
            {
            }
            try
            {
                if (socket == keptSocket)
                    keepAliveTimer?.Change(KEEP_ALIVE_INTERVAL, Timeout.Infinite);
            }
            catch (ObjectDisposedException)
            {
                // The connection was closed meanwhile.
            }
        }

        /// <summary>
        /// Closes the given connection once, aborts the requests waiting on it and raises
        /// ConnectionChanged.
        /// </summary>
        private void CloseConnection(Socket closing)
        {
            if (closing == null || Interlocked.CompareExchange(ref socket, null, closing) != closing)
                return;

            keepAliveTimer?.Dispose();
            try
            {
                closing.Shutdown(SocketShutdown.Both);
            }
            catch (SocketException)
            {
            }
            closing.Close();

            Request[] pending;
            lock (requestList)
                pending = requestList.ToArray();
            foreach (var request in pending)
                request.Cancel();

            ConnectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
