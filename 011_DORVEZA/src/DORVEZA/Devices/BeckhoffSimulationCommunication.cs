using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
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
        /// Holds every written or read value by name and acts as the simulated PLC memory. It starts
        /// as a station at rest: doors closed, gripper open and up, both lifts down at their waiting
        /// position, a stack of tires on the left pallet and an empty pallet on the right.
        /// </summary>
        private Dictionary<string, object> ioStates = new()
        {
            ["MAIN.xTuerschalterLinks"] = true,
            ["MAIN.xTuerschalterRechts"] = true,
            ["MAIN.EM01_Main.s_xGreiferoffen_HW"] = true,
            ["MAIN.EM01_Main.s_xGreiferoben_hw"] = true,
            ["MAIN.xLsL4_Stapelbestueckt"] = true,
            ["MAIN.xLsR4_Stapelbestueckt"] = true,
            ["MAIN.xLsR1_StapelLeer"] = true,
            ["MAIN.xLsL2_WartePosition"] = true,
            ["MAIN.xLsR2_WartePosition"] = true,
            ["MAIN.xRL3_Liftunten"] = true,
            ["MAIN.xRR3_Liftunten"] = true,
        };
        private object LOCK_ioStates = new object();
        /// <summary>
        /// Set when the software wrote the gripper correction of the left side during a process.
        /// </summary>
        private bool gripperCorrectionReceived;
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
        /// Runs before the base finalizer; Dispose here only ends the simulated connection.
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
            lock (LOCK_ioStates)
                ioStates[spsVariable] = value;
            if(ioNotificationList.Contains(spsVariable))
                RaiseNotificationsEvent(new SPSNotificationEventArgs(spsVariable, BitConverter.GetBytes(value)));
            AnswerCommand(spsVariable, value);
        }
        /// <summary>
        /// This method can be used to change/set PLC variables of type FLOAT (REAL)
        /// </summary>
        /// <param name="spsVariable">SPS/PLC variable name</param>
        /// <param name="value">value to change SPS variable to</param>
        public override void SetVariable(string spsVariable, float value)
        {
            if (IsConnected == false)
                throw new Exception("ADS client not connected");
            lock (LOCK_ioStates)
                ioStates[spsVariable] = value;
            if (spsVariable == "MAIN.iDORVEZALiftkorrekturLinks")
                gripperCorrectionReceived = true;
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

            lock (LOCK_ioStates)
            {
                // An unknown variable is created with default(T), so the first read of a bool gives
                // false.
                if(ioStates.ContainsKey(spsVariable) == false)
                    ioStates.Add(spsVariable, default(T));
                // Throws InvalidCastException if the stored value was written as a different type
                // than T.
                return (T)ioStates[spsVariable];
            }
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

        #region SIMULATED MACHINE
        /// <summary>
        /// Time the simulated gripper needs to carry a tire past the line sensor.
        /// </summary>
        private const int CARRY_TIRE_MS = 1500;

        /// <summary>
        /// The simulated machine's answers to the commands of the software: the start button of the
        /// panel, the gripper and the lifts reach the commanded state at once, and a process
        /// release runs one tire through the station (see <see cref="RunProcess"/>).
        /// </summary>
        private void AnswerCommand(string spsVariable, bool value)
        {
            switch (spsVariable)
            {
                case "MAIN.Starttaster":
                    SetVariable("MAIN.xStartTasterGn", value);
                    break;
                case "MAIN.xGreiferOeffnen":
                    SetVariable("MAIN.EM01_Main.s_xGreiferoffen_HW", value);
                    SetVariable("MAIN.EM01_Main.s_xGreiferleer_hw", !value);
                    break;
                case "MAIN.xLiftLinksHoch" when value:
                case "MAIN.xLiftLinksRunter" when value:
                    SetVariable("MAIN.xRL2_Liftoben", spsVariable == "MAIN.xLiftLinksHoch");
                    SetVariable("MAIN.xRL3_Liftunten", spsVariable == "MAIN.xLiftLinksRunter");
                    break;
                case "MAIN.xLiftRechtsHoch" when value:
                case "MAIN.xLiftRechtsRunter" when value:
                    SetVariable("MAIN.xRR2_Liftoben", spsVariable == "MAIN.xLiftRechtsHoch");
                    SetVariable("MAIN.xRR3_Liftunten", spsVariable == "MAIN.xLiftRechtsRunter");
                    break;
                case "MAIN.xLiftLinksWartePos" when value:
                case "MAIN.xLiftLinksAbholPos" when value:
                    SetVariable("MAIN.xRL3_Liftunten", false);
                    SetVariable("MAIN.xLsL2_WartePosition", spsVariable == "MAIN.xLiftLinksWartePos");
                    SetVariable("MAIN.xLsL3_Abholposition", spsVariable == "MAIN.xLiftLinksAbholPos");
                    break;
                case "MAIN.xLiftRechtsWartePos" when value:
                case "MAIN.xLiftRechtsAbholPos" when value:
                    SetVariable("MAIN.xRR3_Liftunten", false);
                    SetVariable("MAIN.xLsR2_WartePosition", spsVariable == "MAIN.xLiftRechtsWartePos");
                    SetVariable("MAIN.xLsR3_Abholposition", spsVariable == "MAIN.xLiftRechtsAbholPos");
                    break;
                case "MAIN.xDORVEZAFreigabeProzess":
                    // Without manual mode and with the safety circuit closed the release starts the
                    // process; withdrawing it resets the process signals.
                    if (value == false)
                    {
                        foreach (var signal in new[] { "MAIN.xProzesslaeuft", "MAIN.xTriggerKameraLinks", "MAIN.xReifenfoerdern", "MAIN.xProzessbeendet" })
                            SetVariable(signal, false);
                    }
                    else if (ReadVariable<bool>("MAIN.xHandbetrieb") == false && ReadVariable<bool>("MAIN.xSicherheitunterbrochen") == false)
                    {
                        Task.Run(RunProcess);
                    }
                    break;
            }
        }

        /// <summary>
        /// One tire through the station: the process runs, the tire reaches the left camera, and once
        /// the photo is done and the gripper correction is written the gripper carries the tire past
        /// the sensor; then the process is finished. It stops when the release is withdrawn, the
        /// safety circuit opens or the link is closed.
        /// </summary>
        private void RunProcess()
        {
            bool running() => IsConnected && ReadVariable<bool>("MAIN.xDORVEZAFreigabeProzess") && !ReadVariable<bool>("MAIN.xSicherheitunterbrochen");
            try
            {
                gripperCorrectionReceived = false;
                SetVariable("MAIN.xProzesslaeuft", true);
                Thread.Sleep(200);
                if (!running())
                    return;
                SetVariable("MAIN.xTriggerKameraLinks", true);
                while (!(ReadVariable<bool>("MAIN.xDORVEZAKameraBildfertig") && gripperCorrectionReceived))
                {
                    if (!running())
                        return;
                    Thread.Sleep(10);
                }
                SetVariable("MAIN.xReifenfoerdern", true);
                Thread.Sleep(CARRY_TIRE_MS);
                if (!running())
                    return;
                SetVariable("MAIN.xReifenfoerdern", false);
                Thread.Sleep(300);
                if (running())
                    SetVariable("MAIN.xProzessbeendet", true);
            }
            catch (Exception)
            {
                // link closed while the process ran
            }
        }
        #endregion SIMULATED MACHINE
    }
}
