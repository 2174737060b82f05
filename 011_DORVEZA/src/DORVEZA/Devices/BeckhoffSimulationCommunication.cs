using System;
using System.Collections.Generic;
using TwinCAT;
using TwinCAT.Ads;

namespace DORVEZA.Devices
{
    /// <summary>
    /// Simulates the communication to the SPS without a real ADS connection.
    /// </summary>
    class BeckhoffSimulationCommunication : BeckhoffCommunication 
    {
        #region PRIVATE PROPERTIES
        /// <summary>
        /// Stands in for the real client state, so no AdsClient connection is ever made.
        /// </summary>
        private bool isConnected;
        public override bool IsConnected => isConnected;
        /// <summary>
        /// Holds every written or read value by name and acts as the simulated PLC memory.
        /// </summary>
        private Dictionary<string, object> ioStates = new();
        /// <summary>
        /// Names registered for notification; cycle time and data size are ignored.
        /// </summary>
        private HashSet<string> ioNotificationList = new();
        #endregion PRIVATE PROPERTIES

        #region CONSTRUCTORS
        public BeckhoffSimulationCommunication() : base() { }
        /// <summary>
        /// The base constructor already sets both values; setting them here again does not change
        /// them.
        /// </summary>
        public BeckhoffSimulationCommunication( string netAddress, int port) : base(netAddress, port)
        {
            NetAddress = netAddress;
            Port = port;
        }
        /// <summary>
        /// Runs along with the base finalizer, so Dispose is called once from each.
        /// </summary>
        ~BeckhoffSimulationCommunication()
        {
            Dispose();
        }
        #endregion CONSTRUCTORS

        #region PUBLIC METHODS
        /// <summary>
        /// This method will simulate a connection to the AdsServing Runtime.
        /// </summary>
        public override void Connect()
        {
            if(IsConnected == false)
                isConnected = true;
        }

        

        /// <summary>
        /// Calling this method will close the simulated connection.
        /// </summary>
        public override void Disconnect()
        {
            // The override does not call base, so the base ClearNotifications and
            // AdsClient.Disconnect never run in simulation.
            if(IsConnected == true)
                isConnected = false;
        }
        /// <summary>
        /// Reads SPS/PLC ConnectionState from fetched variables
        /// </summary>
        /// <returns></returns>
        public override ESPSConnectionState ReadSPSConnectionState()
        {
            if (IsConnected == true)
            {
                return ESPSConnectionState.Run;
            }else
                return ESPSConnectionState.NotConnected;
        }
        /// <summary>
        /// This method can be used to change/set PLC variables of type BOOL
        /// </summary>
        /// <param name="spsVariable">SPS/PLC variable name</param>
        /// <param name="value">value to change SPS variable to</param>
        /// <exception cref="Exception"></exception>
        public override void SetVariable(string spsVariable, bool value)
        {
            if (IsConnected == false)
                throw new Exception("ADS client not connected");
            // The value is stored before the event, so handlers that read it back see the new
            // value.
            ioStates[spsVariable] = value;
            if(ioNotificationList.Contains(spsVariable))
                RaiseNotificationsEvent(new SPSNotificationEventArgs(spsVariable, BitConverter.GetBytes(value)));
        }
        /// <summary>
        /// This method can be used to change/set PLC variables of type FLOAT (REAL)
        /// </summary>
        /// <param name="spsVariable">SPS/PLC variable name</param>
        /// <param name="value">value to change SPS variable to</param>
        public override void SetVariable(string spsVariable, float value)
        {
        }
        /// <summary>
        /// This method will read the SPS/PLC variable.
        /// </summary>
        /// <typeparam name="T">Type of SPS variable (default: bool)</typeparam>
        /// <param name="spsVariable">Name of SPS variable</param>
        /// <returns>value of SPS variable</returns>
        /// <exception cref="Exception"></exception>
        public override T ReadVariable<T>(string spsVariable)
        {
            if (IsConnected == false)
                throw new Exception("ADS client not connected");

            // An unknown variable is created with default(T), so the first read of a bool gives
            // false.
            if(ioStates.ContainsKey(spsVariable) == false)
                ioStates.Add(spsVariable, default(T));
            // Throws InvalidCastException if the stored value was written as a different type than
            // T.
            return (T)ioStates[spsVariable];
        }

        /// <summary>
        /// This method will hook up to a change event of the variable from sps.
        /// </summary>
        /// <param name="spsVariable">Variable to add to Ads client notifications</param>
        /// <param name="cycleTimeMS">Ads notification cycle time</param>
        /// <param name="dataSize">Size of sps variable in bytes</param>
        /// <exception cref="Exception"></exception>
        public override void AddSPSVariableToNotifications(string spsVariable, int cycleTimeMS, int dataSize)
        {
            if (IsConnected == false)
                throw new Exception("ADS client not connected");

            // A HashSet, so registering a variable twice has no further effect.
            ioNotificationList.Add(spsVariable);
        }
        #endregion PUBLIC METHODS
    }
}
