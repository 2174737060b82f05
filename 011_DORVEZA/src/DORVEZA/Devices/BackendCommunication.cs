using System;
using System.Collections.Generic;
using TwinCAT;
using TwinCAT.Ads;
using TwinCAT.TypeSystem;

namespace DORVEZA.Devices
{
    /// <summary>
    /// BeckhoffCommunication is the only boundary to the SPS.
    /// All communication to the SPS must be routed through this class.
    /// </summary>
    class BeckhoffCommunication : IDisposable 
    {
        /// <summary>
        /// Get/Set Netaddress for AdsClient
        /// </summary>
        public string? NetAddress { get; set; } = "1.2.3.4.5.6";
        /// <summary>
        /// Get/Set Port for AdsClient
        /// </summary>
        public int Port { get; set; } = 851;
        /// <summary>
        /// Verifies if is connected to AdsClient or not
        /// </summary>
        public virtual bool IsConnected { get => adsClient.IsConnected; }

        #region PRIVATE PROPERTIES
        /// <summary>
        /// Beckhoff Ads Client communication with Ads Server.
        /// </summary>
        private AdsClient adsClient = new();
        /// <summary>
        /// Hook to ADSNotification.
        /// </summary>
        private Dictionary<string, uint> notificationList = new Dictionary<string, uint>();
        /// <summary>
        /// Guards <see cref="notificationList"/> against the notification callback thread.
        /// </summary>
        private readonly object notificationLock = new();
        #endregion PRIVATE PROPERTIES

        #region EVENTS
        /// <summary>
        /// Eventhandler for handling change of sps notifications, that are registered on <see cref="AddSPSVariableToNotifications"/>.
        /// </summary>
        public event EventHandler<SPSNotificationEventArgs>? NotificationsEvent;

        /// <summary>
        /// Eventhandler for handling loss of TCP/Ads connection to SPS/PLC.
        /// </summary>
        public event EventHandler? ConnectionLostEvent;
        #endregion EVENTS

        #region CONSTRUCTORS
        /// <summary>
        /// Uses the default NetAddress and Port until they are set.
        /// </summary>
        public BeckhoffCommunication()
        {

        }
        public BeckhoffCommunication( string netAddress, int port) : this( ) 
        {
            this.NetAddress = netAddress;
            Port = port;
        }
        /// <summary>
        /// The finalizer does not touch the managed AdsClient, which may already be finalized.
        /// </summary>
        ~BeckhoffCommunication()
        {
            Dispose(false);
        }
        #endregion CONSTRUCTORS

        #region PUBLIC METHODS
        /// <summary>
        /// This method will establish a connection to the AdsServing Runtime.
        /// </summary>
        /// <exception cref="Exception"></exception>
        public virtual void Connect()
        {
            // Only null is rejected; an ill-formed address is left to AdsClient.Connect.
            if (NetAddress == null)
                throw new Exception("No ADS net address specified.");

            // The handlers are attached only after Connect returns, so a throwing Connect leaves
            // no subscriptions behind.
            adsClient.Connect(NetAddress, Port);
            adsClient.ConnectionStateChanged += OnConnectionStateChanged;
            adsClient.AdsNotification += OnAdsDeviceNotification;
            adsClient.AdsStateChanged += OnAdsStateChanged;
        }
        void OnAdsStateChanged(object? sender, AdsStateChangedEventArgs e)
        {

        }
        /// <summary>
        /// Connection state changed event.
        /// 
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The <see cref="ConnectionStateChangedEventArgs"/> containing
        /// the event data.</param>
        void OnConnectionStateChanged(Object? sender,
            ConnectionStateChangedEventArgs e)
        {
            // On Disconnected all three handlers are detached, so calling Connect again reattaches
            // them without doubling.
            if(e.NewState == ConnectionState.Disconnected)
            {
                adsClient.AdsNotification -= OnAdsDeviceNotification;
                adsClient.ConnectionStateChanged -= OnConnectionStateChanged;
                adsClient.AdsStateChanged -= OnAdsStateChanged;
            }
            // Lost only raises the event; handlers stay attached.
            if(e.NewState == ConnectionState.Lost)
            {
                ConnectionLostEvent?.Invoke(this, EventArgs.Empty);
            }
        }
        

        /// <summary>
        /// Calling this method will close the ADS client connection and 
        /// remove all Notification Handles. 
        /// </summary>
        public virtual void Disconnect()
        {
            // Notifications are deleted first, since the handles can only be released while the
            // client is still connected.
            ClearNotifications();
            adsClient.Disconnect();
        }
        /// <summary>
        /// Reads SPS/PLC ConnectionState from fetched variables
        /// </summary>
        /// <returns></returns>
        public virtual ESPSConnectionState ReadSPSConnectionState()
        {
            // adsClient is created in its field initializer and never set to null here.
            if (adsClient == null)
                return ESPSConnectionState.NotConnected;

            if(IsConnected == true)
            {
                var res = adsClient.TryReadState(out StateInfo state);
                switch(res)
                {
                    case AdsErrorCode.NoError:
                        if (state.AdsState == AdsState.Run)
                            return ESPSConnectionState.Run;
                        else
                            return ESPSConnectionState.Stop;
                    // A sync timeout is reported as ConnectionLost; every other error code throws.
                    case AdsErrorCode.ClientSyncTimeOut:
                        return ESPSConnectionState.ConnectionLost;
                    default:
                        throw new AdsException($"Error code: {res}");
                }
                
            }
            else
                return ESPSConnectionState.NotConnected;
        }
        /// <summary>
        /// This method can be used to change/set PLC variables of type BOOL
        /// </summary>
        /// <param name="spsVariable">SPS/PLC variable name</param>
        /// <param name="value">value to change SPS variable to</param>
        /// <exception cref="Exception"></exception>
        public virtual void SetVariable(string spsVariable, bool value)
        {
            if (IsConnected == false)
                throw new Exception("ADS client not connected");

            // The symbol is looked up by name on every write, which costs a round trip per call.
            adsClient.WriteValue((ISymbol)adsClient.ReadSymbol(spsVariable), value);
        }
        /// <summary>
        /// This method can be used to change/set PLC variables of type FLOAT (REAL)
        /// </summary>
        /// <param name="spsVariable">SPS/PLC variable name</param>
        /// <param name="value">value to change SPS variable to</param>
        /// <exception cref="Exception"></exception>
        public virtual void SetVariable(string spsVariable, float value)
        {
            if (IsConnected == false)
                throw new Exception("ADS client not connected");

            adsClient.WriteValue((ISymbol)adsClient.ReadSymbol(spsVariable), value);
        }
        /// <summary>
        /// This method will read the SPS/PLC variable.
        /// </summary>
        /// <typeparam name="T">Type of SPS variable (default: bool)</typeparam>
        /// <param name="spsVariable">Name of SPS variable</param>
        /// <returns>value of SPS variable</returns>
        /// <exception cref="Exception"></exception>
        public virtual T ReadVariable<T>(string spsVariable)
        {
            if (IsConnected == false)
                throw new Exception("ADS client not connected");

            // The symbol is looked up by name on every read; the cast to T repeats the generic
            // return type.
            return (T)adsClient.ReadValue<T>((ISymbol)adsClient.ReadSymbol(spsVariable));
        }
        
        /// <summary>
        /// This method can be used to delete all added notifications 
        /// </summary>
        private void ClearNotifications()
        {
            lock (notificationLock)
            {
                // When disconnected the handles are only forgotten locally, not deleted on the device.
                if (IsConnected == true)
                {
                    foreach (var key in notificationList.Keys)
                    {
                        adsClient.DeleteDeviceNotification(notificationList[key]);
                    }
                }
                // Runs whether or not the device delete happened, so the list is always empty
                // afterwards.
                notificationList.Clear();
            }
        }

        /// <summary>
        /// This method will hook up to a change event of the variable from sps.
        /// The sps variable needs to be created in global variables. The callback method is
        /// OnAdsDeviceNotification. 
        /// </summary>
        /// <param name="spsVariable">Variable to add to Ads client notifications</param>
        /// <param name="cycleTimeMS">Ads notification cycle time</param>
        /// <param name="dataSize">Size of sps variable in bytes</param>
        /// <exception cref="Exception"></exception>
        public virtual void AddSPSVariableToNotifications(string spsVariable, int cycleTimeMS, int dataSize)
        {
            if (IsConnected == false)
                throw new Exception("ADS client not connected");

            lock (notificationLock)
            {
                //create notification
                uint notificationHandle = adsClient.AddDeviceNotification(spsVariable, dataSize,
                        new NotificationSettings(AdsTransMode.OnChange, cycleTimeMS, 0), null);
                // Registering the same variable again overwrites the stored handle, so the earlier
                // device notification is never deleted.
                notificationList[spsVariable] = notificationHandle;
            }
        }
        /// <summary>
        /// Removes a <see cref="notificationList"/> from looking for notifications
        /// </summary>
        /// <param name="spsVariable">Variable to add to Ads client notifications</param>
        public virtual void RemoveSPSVariableFromNotifications(string spsVariable)
        {
            // The loop ends right after Remove; going on would make the enumerator throw because
            // the dictionary changed.
            lock (notificationLock)
            {
                foreach (var key in notificationList.Keys)
                {

                    if (key.Equals(spsVariable))
                    {
                        if (IsConnected == true)
                            adsClient.DeleteDeviceNotification(notificationList[key]);
                        notificationList.Remove(key);
                        return;
                    }
                }
            }
        }
        #endregion PUBLIC METHODS

        #region PRIVATE METHODS
        /// <summary>
        /// As soon as there is an ADS device notification from the sps/plc, this method is called back. 
        /// It provides the data for the notification.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The <see cref="AdsNotificationEventArgs"/> instance containing the event data.</param>
        private void OnAdsDeviceNotification(object? sender, AdsNotificationEventArgs e)
        {
            // Maps the device handle back to the variable name; notifications with an unknown
            // handle raise nothing.
            List<string> matches = new List<string>();
            lock (notificationLock)
            {
                foreach(var key_value in notificationList)
                {
                    if(key_value.Value == e.Handle)
                    {
                        matches.Add(key_value.Key);
                    }
                }
            }
            foreach (var key in matches)
            {
                NotificationsEvent?.Invoke(this, new SPSNotificationEventArgs(key, e.Data));
            }
        }

        /// <summary>
        /// Lets subclasses raise the event without a device notification.
        /// </summary>
        protected void RaiseNotificationsEvent(SPSNotificationEventArgs e) => NotificationsEvent?.Invoke(this, e);

        #endregion PRIVATE METHODS
        
        /// <summary>
        /// Calls dispose destructor.
        /// </summary>
        public void Dispose()
        {
            // Dispose disconnects and suppresses finalization.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
                Disconnect();
        }
    }

    /// <summary>
    /// Event Arguments for notifying when registrered SPS(PLC) variables have changed.
    /// </summary>
    public class SPSNotificationEventArgs : EventArgs
    {
        /// <summary>
        /// Variable in sps stored
        /// </summary>
        public string? SPSVariable { get; set; }
        /// <summary>
        /// Data in byte array, that is stored in the SPS variable
        /// </summary>
        public ReadOnlyMemory<byte> NotificationData { get; private set; }
        public SPSNotificationEventArgs(string? spsVariable, ReadOnlyMemory<byte> notificationData) 
        {
            SPSVariable = spsVariable;
            NotificationData = notificationData;
        }
        /// <summary>
        /// Converts Notification Data to bool
        /// </summary>
        /// <returns>Notification data value as a boolean</returns>
        public bool ConvertValueToBool()
        {
            // Only the first byte counts: any non-zero value is true, and empty data throws.
            return Convert.ToBoolean(NotificationData.Span[0]);
        }
    }
}
