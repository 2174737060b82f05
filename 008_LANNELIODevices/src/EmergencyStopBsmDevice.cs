using System;
using System.Linq;
using System.Threading.Tasks;

namespace LANNELIO.Devices
{
    /// <summary>
    /// Base class for all Emergency stop BSM device classes. 
    /// </summary>
    public abstract class EmergencyStopBsmDevice : BaseBsmDevice, IEmergencyStopDevice
    {
        /// <summary>
        /// If a problem occures, the hardware can unlock the emergency stop.
        /// </summary>
        public abstract bool IsAcknowledgeableByHw { get; }
        public abstract bool HasSafetyBarrier { get; }
        private bool? _isEmergencyStopPushed = null;
        private readonly object _stateUpdateLock = new object();
        private Task _stateUpdateTask = Task.FromResult(0);

        /// <summary>
        /// Event for changes of Emergency Status.
        /// </summary>
        public event EmergencyEventHandler EmergencyStopChanged = null;

        /// <summary>
        /// Returns if the emergency stop was pushed.
        /// </summary>
        /// <remarks>
        /// After getting the answer, the value is cached. It can be only changed by events.
        /// </remarks>
        public virtual bool IsEmergencyStopPushed
        {
            get
            {
                // Only the first read asks the device; after that the cached value changes only
                // through the protected setter, which events from the device call.
                if (!this._isEmergencyStopPushed.HasValue)
                {
                    // Above 1.9.1 the laser-active state is queried; older firmware uses the plain
                    // laser request.
                    if (FmVersion > version1_9_1)
                    {
                        this._isEmergencyStopPushed = SendCommand<bool>(PacketType.REQ_LASER_ACTIVE, null);
                    }
                    else
                    {
                        this._isEmergencyStopPushed = SendCommand<bool>(PacketType.REQ_LASER, null);
                    }
                }
                return this._isEmergencyStopPushed.Value;
            }
            protected set
            {
                this._isEmergencyStopPushed = value;
                this.EmergencyStopChanged?.Invoke(this, new EmergencyEventArgs(value));
            }
        }

        /// <summary>
        /// Returns if the emergency stop can be acknowledged by software.
        /// </summary>
        public virtual bool IsAcknowledgeableBySw
        {
            get
            {
                return SendCommand<bool>(PacketType.REQ_UNLOCKABLE_BY_SW);
            }
        }

        /// <summary>
        /// Inherited.
        /// </summary>
        /// <param name="descriptor"></param>
        protected EmergencyStopBsmDevice(EthernetDeviceDescriptor descriptor)
            : base(descriptor) { }

        /// <summary>
        /// Acknowledge and reset the emergency stop.
        /// </summary>
        /// <remarks>
        /// Requires version 1.7 or higher.
        /// </remarks>
        public virtual void Acknowledge()
        {
            if (FmVersion < new Version(1, 7))
            {
                throw new Exception("Feature \"IsEmergencyStopPushed\" only available from Version 1.7");
            }

            this.SendCommand(PacketType.RESET_EMERGENCY,
                timeoutMs: this.PROPERTY_REQUEST_TIMEOUT);
        }

        protected override void OnPacketReceived(PacketEventArgs packetArgs)
        {
            if (!packetArgs.Handled)
            {
                if ((BsmEthernetBase.PacketType)packetArgs.Packet.Type == BsmEthernetBase.PacketType.ERROR_OCCURED ||
                    (BsmEthernetBase.PacketType)packetArgs.Packet.Type == BsmEthernetBase.PacketType.ERR_FIXED)
                {
                    //Fall back for FM version <= 1.9.1
                    if (FmVersion <= version1_9_1)
                    {
                        //Try to find request, which is currently running
                        var running = this.requestList.Where(r => r.RequestPacket.Type == BsmEthernetBase.PacketType.REQ_LASER && !r.IsCompleted);
                        //if one of the commands is running don't change laser state
                        if (running.Any())
                        {
                            base.OnPacketReceived(packetArgs);
                            return;
                        }
                    }

                    // The packet is marked handled before the base call so later handlers ignore
                    // it. The state is updated on the thread pool, so EmergencyStopChanged fires
                    // outside the receive thread and possibly after this method returns.
                    packetArgs.Handled = true;
                    // ERROR_OCCURED means the stop is pushed, and ERR_FIXED means it is
                    // released.
                    bool pushed = (BsmEthernetBase.PacketType)packetArgs.Packet.Type == BsmEthernetBase.PacketType.ERROR_OCCURED;
                    lock (this._stateUpdateLock)
                    {
                        this._stateUpdateTask = this._stateUpdateTask.ContinueWith(_ =>
                        {
                            IsEmergencyStopPushed = pushed;
                        }, TaskScheduler.Default);
                    }
                }
            }
            base.OnPacketReceived(packetArgs);
        }
    }
}
