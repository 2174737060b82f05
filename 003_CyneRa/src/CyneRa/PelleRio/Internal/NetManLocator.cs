using CyneRa.PelleRio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using PelleRio.Net.Internal;

namespace CyneRa.PelleRio.Internal
{
    sealed partial class NetManLocator : IDisposable
    {
        #region Variables

        static readonly object instanceLock = new object();
        static NetManLocator instance;
        internal const int Port = 23232;
        private readonly AwnDebug debug;
        private readonly List<IPAddress> localAddresses;
        private readonly List<Socket> sockets;
        private readonly byte[] receiveBuffer,
            requestPacket;
        private volatile bool running;
        private bool 
            disposed,
            connected;
        private const int
            RetryInterval = 3000;
        private const string
            ServiceName = "AWN-NETMAN";
        private IPAddress
            serverAddress;
        private EndPoint
            remoteEndPoint;
        private string
            lastResponse,
            serverName;
        private const string
            RequestName = "AWN-REQUEST";
        private ServerFoundEventHandler
            serverChanged;
        private volatile Thread
            discoveryThread;
        private const int
            ThreadNameId = 100;
        #endregion Variables

        #region Properties

        public event ServerFoundEventHandler ServerChanged
        {
            add
            {
                ServerFoundEventHandler 
                    current = serverChanged,
                    original, 
                    combined;
                do 
                {
                    original = current;
                    combined = 
                        (ServerFoundEventHandler)Delegate.Combine(original, value);
                    current = 
                        Interlocked.CompareExchange(
                            ref serverChanged, combined, 
                        original
                        );
                }
                while (current != original);
            }
            remove
            {
                ServerFoundEventHandler 
                    current = serverChanged,
                    original, 
                    reduced;
                do 
                {
                    original = current;
                    reduced = 
                        (ServerFoundEventHandler)Delegate.Remove(original, value);
                    current = Interlocked.CompareExchange(
                        ref serverChanged, reduced, 
                        original);
                }
                while (current != original);
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>Returns <strong>NetManLocator</strong> instance.</summary>
        public static NetManLocator GetInstance(AwnDebug debug)
        {
            if (instance == null)
                lock (instanceLock)
                    if (instance == null)
                        instance = new NetManLocator(debug);
            return instance;
        }

        /// <summary>
        /// Stops the protocols procedure.
        /// Also clears the service name and the service ip address.
        /// </summary>
        public void Shutdown()
        {
            Stop();
            lock (this)
            {
                connected = false;
                serverName = string.Empty;
                serverAddress = IPAddress.None;
            }
        }

        /// <summary>Release all resources used.</summary>
        public void Dispose() 
        { 
            Dispose(true); GC.SuppressFinalize(this); 
        }

        /// <summary>Release all resources used. Another version.</summary>
        public void Release() 
        { 
            Dispose(true); 
        }

        /// <summary>Destructor.</summary>
        ~NetManLocator() 
        { 
            Dispose(false); 
        }

        /// <summary>
        /// Stops the discovery and closes the sockets when called for disposing.
        /// </summary>
        void Dispose(bool disposing)
        {
            if (disposed)
                return;
            disposed = true;
            if (!disposing)
                return;
            SetRunning(false);
            CloseSockets();
        }

        /// <summary>
        /// Start [notify] available protocols. 
        /// Also starts network analysis procedure.
        /// </summary>
        public void Start()
        {
            SetRunning(true);
        }

        /// <summary>
        /// Stop [notify] available protocols.
        /// </summary>
        public void Stop()
        {
            SetRunning(false);
        }

        /// <summary>
        /// Returns whether the network analysis procedure is running.
        /// </summary>
        bool IsRunning()
        {
            lock (this)
                return running;
        }

        /// <summary>
        /// Changes the running state and starts the network analysis procedure when set to true.
        /// </summary>
        void SetRunning(bool value)
        {
            if (running == value)
                return;
            lock (this)
            {
                if (running == value)
                    return;
                debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(24) + value, true);
                running = value;
                if (value)
                    StartDiscovery();
            }
        }

        /// <summary>
        /// Closes all sockets used by the network analysis procedure.
        /// </summary>
        void CloseSockets()
        {
            sockets.ForEach(
                socket => socket.Close());
            sockets.Clear();
        }

        /// <summary>
        /// Returns the ip address of the found AwnNetMan service.
        /// </summary>
        public IPAddress GetServerAddress()
        {
            lock (this)
                return serverAddress;
        }

        /// <summary>
        /// Returns the current status of this class services.
        /// </summary>
        public bool IsConnected()
        {
            lock(this)
                return connected;
        }

        /// <summary>
        /// Returns the application name of the found AwnNetMan service.
        /// </summary>
        public string GetServerName()
        {
            lock (this)
                return serverName;
        }

        /// <summary>
        /// Queries for all local IPv4 addresses and sends broadcast requests for a usable AwnNetMan service. 
        /// Also receives responses at <see cref="RetryInterval"/> milliseconds intervals until a
        /// response is found or the procedure is stopped.
        /// </summary>
        void DiscoveryLoop()
        {
            try
            {
                debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(52), true);
                while (IsRunning() && discoveryThread == Thread.CurrentThread)
                    try
                    {
                        CollectLocalAddresses();
                        SendRequests();
                        if (ReceiveResponses())
                            break;
                        Thread.Sleep(RetryInterval);
                    }
                    catch (Exception ex)
                    { debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(56) + ex, true); }
                CloseSockets();
                debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(60), true);
                if (IsConnected())
                    OnServerChanged();
                lock (this)
                    if (discoveryThread == Thread.CurrentThread)
                        running = false;
                debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(64), true);
            }
            catch (Exception ex)
            { debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(68) + ex, true); }
        }

        /// <summary>Queries for all available IPv4 addresses on the system.</summary>
        void CollectLocalAddresses()
        {
            localAddresses.Clear();
            try
            {
                foreach (var networkInterface in NetworkInterface.GetAllNetworkInterfaces()
                    .Where(item => OperationalStatus.Up == item.OperationalStatus &&
                        item.Supports(NetworkInterfaceComponent.IPv4) &&
                        item.GetIPProperties().GetIPv4Properties() != null))
                {
                    foreach (var unicastAddress in networkInterface.GetIPProperties().UnicastAddresses)
                    {
                        if (unicastAddress.Address.AddressFamily != AddressFamily.InterNetwork)
                            continue;
                        localAddresses.Add(unicastAddress.Address);
                    }
                }
            }
            catch (Exception ex) { debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(28) + ex); }
            debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(32) + localAddresses.Count);
        }

        /// <summary>
        /// Invokes the event callback requested by the user in the caller class.
        /// </summary>
        void OnServerChanged()
        { 
            serverChanged?.Invoke(this, 
                        new ServerFoundEventArgs(serverName, serverAddress)); 
        }

        /// <summary>
        /// Polls each socket for a response and expects a valid response. 
        /// If a response with the AwnNetMan appName is detected while running then it invokes the 
        /// <see cref="SetConnected" /> and returns true. 
        /// Errors are caught and also reported on the <see cref="AwnDebug.WriteLine(string,bool)"/> event.
        /// </summary>
        bool ReceiveResponses()
        {
            foreach (var socket in sockets)
                try
                {
                    if (socket.Poll(100000, SelectMode.SelectRead))
                    {
                        var received = socket.ReceiveFrom(receiveBuffer, ref remoteEndPoint);
                        if (received > 0)
                        {
                            lastResponse = Encoding.ASCII.GetString(receiveBuffer, 0, received);
                            debug.WriteLine(remoteEndPoint?.ToString() + HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(
                                36) + lastResponse, true);
                            if (lastResponse.StartsWith(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(40)) && running && discoveryThread == Thread.CurrentThread)
                            {
                                SetConnected(true);
                                return true;
                            }
                        }
                    }
                }
                catch (SocketException ex) { debug.WriteLine(string.Format(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(44), socket.LocalEndPoint, ex.ErrorCode, ex.Message)); }
                catch (Exception ex) { debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(48) + ex); }
            return false;
        }

        /// <summary>
        /// Closes the previous sockets and sends a request from a socket bound to any address,
        /// then from a separate socket for each available IPv4 address on the system.
        /// Sockets are bound in 'socket broadcast' mode.
        /// </summary>
        void SendRequests()
        {
            CloseSockets();
            SendRequest(null);
            if (localAddresses.Count > 0)
                foreach (var address in localAddresses)
                    SendRequest(address);
        }

        /// <summary>
        /// Create a Socket for specified ip address and sends the request through it.
        /// </summary>
        void SendRequest(IPAddress address)
        {
            try
            {
                var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
                EndPoint localEndPoint;
                EndPoint targetEndPoint = new IPEndPoint(IPAddress.Broadcast, Port);
                if (address == null)
                {
                    debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(80), true);
                    targetEndPoint = new IPEndPoint(IPAddress.Loopback, Port);
                    localEndPoint = new IPEndPoint(IPAddress.Any, 0);
                }
                else
                {
                    localEndPoint = new IPEndPoint(address, 0);
                    if (IPAddress.IsLoopback(address))
                    {
                        targetEndPoint = new IPEndPoint(IPAddress.Loopback, Port);
                        debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(72) + address, true);
                    }
                    else
                        debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(76) + address, true);
                }
                socket.Bind(localEndPoint);
                socket.SendTo(requestPacket, targetEndPoint);
                sockets.Add(socket);
            }
            catch (Exception ex) { debug.WriteLine(ex.ToString()); }
        }

        /// <summary>
        /// Sets the connection state. When connected, parses the last response and sets the 
        /// application name and ip address of the AwnNetMan instance. 
        /// When disconnected, sets an empty application name and a none address.
        /// </summary>
        /// <param name="found">The new connection state.</param>
        void SetConnected(bool found)
        {
            if (found == connected)
                return;
            lock (this)
            {
                if (found == connected)
                    return;
                connected = found;
                if (found)
                {
                    serverAddress = ((IPEndPoint)remoteEndPoint).Address;
                    serverName = lastResponse.Substring(
                        lastResponse.LastIndexOf(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(84), StringComparison.Ordinal) + 3);
                    if (serverName.IndexOf(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(36), StringComparison.Ordinal) > -1)
                        serverName = serverName.Substring(0, serverName.IndexOf(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(36), StringComparison.Ordinal));
                    if (lastResponse.IndexOf(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(88), StringComparison.Ordinal) > -1)
                    {
                        var address = lastResponse.Substring(
                            lastResponse.IndexOf(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(88), StringComparison.Ordinal) + 3);
                        serverAddress = IPAddress.Parse(address);
                        debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(92) + address, true);
                    }
                    debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(96), true);
                }
                else
                {
                    serverAddress = IPAddress.None;
                    serverName = string.Empty;
                }
            }
        }

        /// <summary>
        /// Clears the connection state and starts the network analysis thread.
        /// </summary>
        void StartDiscovery()
        { 
            connected = false;
            var previous = discoveryThread;
            var thread = new Thread(() => { previous?.Join(); DiscoveryLoop(); }) { Name = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(ThreadNameId), IsBackground = true };
            discoveryThread = thread;
            debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(104), true);
            thread.Start();
            debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(108), true);
        }

        #endregion Methods
    }
}
