using System;
using System.ComponentModel;
using System.Net;
using System.Runtime.CompilerServices;
using CyneRa.PelleRio.Interfaces;
using CyneRa.PelleRio.Internal;

namespace CyneRa.PelleRio
{
    /// <summary>
    /// The members of the service that its other pieces use and none of them holds. Where the
    /// pieces name one field or method several ways, they were pointed at one name.
    /// </summary>
    public sealed partial class AwnService : Component, ISupportInitialize, IAwnService
    {
        /// <summary>Discovery of the network manager by UDP broadcast.</summary>
        private NetManLocator link;
        /// <summary>Address of the network manager that discovery found.</summary>
        private IPAddress peerInfo;
        /// <summary>Objects waiting for the sender thread.</summary>
        private ObjectQueue sendWorker;
        private bool readySent;
        private bool _loggedIn;
        private bool _broadcastMode;
        private bool _statePending;
        private bool _connectedPending;
        private bool _dataPending;
        private bool _messagesPending;
        private AwnTransport.SyncLock _syncLock;
        private AwnTransport.SyncLock _stateLock;
        private AwnTransport.SyncLock _socketLock;
        private AwnTransport.Receiver _receiver;
        /// <summary>Announce only: no receiver, and the service stops once the announcement is out.</summary>
        private bool announcing;
        /// <summary>Login and announcement record, carrying the settings of the service.</summary>
        private AwnLinkRecord loginRecord;
        /// <summary>Logoff record, a copy of the login settings.</summary>
        private AwnLinkRecord logoffRecord;
        private bool loginOnActive;
        private bool loginPending;
        private bool disableOnLogout;
        private string tempDir;
        private bool useMemory;
        private bool OOMGPJJJDOILEBNKMCNOIBMALMGLFMBLGDOL;
        private bool GHHLEALPHDNGPMKOOIFBMICDIJJKDAMMLPID;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnService()
        {
            InitializeService();
            sendWorker = new ObjectQueue(debug);
            link = NetManLocator.GetInstance(debug);
            link.ServerChanged += OnVersionReceived;
            LoginOnActive = true;
        }

        /// <summary>The stream receiver hands a received send on to the transport receiver.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnStreamReceived(AwnSend send)
        {
            _receiver.OnReceived(send);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnReceived(object sender, AwnSend send)
        {
            QueueSend(send);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool ConnectOnActive()
        {
            return announcing;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResumeAnnouncementThread(bool announce)
        {
            announcing = announce;
        }

        /// <summary>Drives the state machine; the events follow with the next FireEvents.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetServiceState(AwnServiceState e)
        {
            AwnMediator_StateChanged(e);
            if (state == AwnServiceState.Connected)
                _connectedPending = true;
            else if (state == AwnServiceState.DataWaiting)
                _dataPending = true;
        }

        /// <summary>Reports a state to the application without driving the state machine.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReportState(AwnServiceState reported)
        {
            if (reported == AwnServiceState.Connected)
                _connectedPending = true;
            else
                _statePending = true;
            FireEvents();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RaiseStateChanged(object sender)
        {
            DisconnectEvent?.Invoke(sender, EventArgs.Empty);
        }

        /// <summary>Discovery found the network manager: connect to it.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnStateChanged_Broadcast(AwnServiceState e)
        {
            debug.WriteLine($"{nameof(AwnService)} Broadcast recv " + e.ToString());
            if (e != AwnServiceState.NotConnected)
            {
                debug.WriteLine($"{nameof(AwnService)} In State " + state.ToString() + " not handled: " + e.ToString());
                return;
            }
            address = peerInfo;
            state = AwnServiceState.NotConnected;
            LoginCycle(AwnServiceState.Connected);
        }

        /// <summary>Starts discovery, or the connection when the address is set.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartDiscoveryOrConnect()
        {
            if (string.IsNullOrEmpty(Address))
                link.Start();
            else
                Connect();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AwnSetChannel(bool open)
        {
            if (receiver != null)
                receiver.IsActive = open;
            if (transmitter != null)
                transmitter.SetRunning(open);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AwnDeinit()
        {
            link.Stop();
            ReleaseLocks();
            ResetQueues();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AwnReInit()
        {
            AwnSetChannel(false);
            CloseSocket();
            state = AwnServiceState.NotConnected;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetQueues()
        {
            sendWorker.Clear();
            messageQueue.Clear();
        }
    }
}
