using System;
using System.ComponentModel;
using System.Net;
using CyneRa.PelleRio.Exceptions;
using CyneRa.PelleRio.Interfaces;
using PelleRio.Net.Internal;

namespace CyneRa.PelleRio
{
    /// <summary>
    /// AWN service component.
    /// </summary>
    public sealed partial class AwnService
        : Component, ISupportInitialize, IAwnService
    {
        #region Properties

        /// <summary>
        /// IP address of network manager.
        /// </summary>
        /// <remarks>
        /// <para>If this propertie is empty (default) broadcasts will be used
        /// to lookup any network manager in the local segment.</para>
        /// </remarks>
        [Category("Behavior")]
        [Description("IP address of network manager, leave empty to use broadcasts")]
        public string Address
        {
            get
            {
                // No manager address resolved yet means broadcast lookup, so an empty string is
                // reported rather than null.
                if (address == null) return string.Empty;
                return address.ToString();
            }
            set
            {
                // While the service is active the address cannot change; the assignment is
                // silently ignored.
                if (started) { return; }
                // An empty value falls back to broadcast lookup: the address is cleared,
                // broadcasts are forced on and the state becomes Broadcast.
                if (string.IsNullOrEmpty(value))
                {
                    address = null;
                    _broadcastMode = true;
                    state = AwnServiceState.Broadcast;
                    return;
                }
                else
                {
                    try
                    {
                        debug.WriteLine("Address: " + value);
                        // A literal IP address is tried first; only when parsing throws is the
                        // value treated as a host name and resolved through DNS.
                        try
                        {
                            address = IPAddress.Parse(value);
                        }
                        catch (Exception)
                        {
                            IPHostEntry hostEntry = Dns.GetHostEntry(value);
                            // Only the first resolved address is used. An empty address list
                            // throws here and lands in the outer handler.
                            address = hostEntry.AddressList[0];
                        }
                        // A usable address moves the state from Broadcast to NotConnected.
                        state = AwnServiceState.NotConnected;
                    }
                    catch (Exception e)
                    {
                        // Any parse or DNS failure is logged and reverts to broadcast mode instead
                        // of propagating to the caller.
                        debug.WriteLine(e.Message);
                        address = null;
                        _broadcastMode = true;
                        state = AwnServiceState.Broadcast;
                    }
                }
            }
        }

        /// <summary>
        /// Service description.
        /// </summary>
        [Category("milanix")]
        [Description("service description")]
        public string Info
        {
            get { return loginRecord.Name; }
            set { loginRecord.Name = value; }
        }

        /// <summary>
        /// Service identifier.
        /// </summary>
        [Category("milanix")]
        [Description("service identifier")]
        public string DId
        {
            get { return header.DId; }
            set
            {
                // The identifier is kept in two headers, so both must be updated together or
                // outgoing messages would carry a stale DId.
                header.DId = value;
                loginRecord.Header.DId = value;
            }
        }

        /// <summary>
        /// Service location (URL addressing scheme).
        /// </summary>
        [Category("milanix")]
        [Description("service location")]
        public string DLoc
        {
            get { return header.DLoc; }
            set
            {
                // Same dual update as DId: both header copies must agree on the location.
                header.DLoc = value;
                loginRecord.Header.DLoc = value;
            }
        }

        /// <summary>
        /// Service license as XML data.
        /// </summary>
        [Category("milanix")]
        [Description("service license")]
        public string License
        {
            get { return loginRecord.License; }
            set { loginRecord.License = value; }
        }

        /// <summary>
        /// Service input quality (binary or all).
        /// </summary>
        [Category("milanix")]
        [Description("service input quality")]
        public AwnDIQuality DIQuality
        {
            get { return loginRecord.DIQuality; }
            set { loginRecord.DIQuality = value; }
        }

        /// <summary>
        /// Service output quality (binary or all).
        /// </summary>
        [Category("milanix")]
        [Description("service output quality")]
        public AwnDOQuality DOQuality
        {
            get { return loginRecord.DOQuality; }
            set { loginRecord.DOQuality = value; }
        }

        /// <summary>
        /// Service priority.
        /// </summary>
        /// <remarks>
        /// <para>The value of this propertie must be inside the range of
        /// 0 and 9.</para>
        /// </remarks>
        [Category("milanix")]
        [Description("service priority")]
        [DefaultValue(9)]
        public int Priority
        {
            get { return loginRecord.Priority; }
            set
            {
                // Out-of-range values are not rejected but clamped to 9, the default, in both
                // directions; for example -1 and 12 both store 9.
                if (value < 0)
                {
                    loginRecord.Priority = 9;
                }
                else if (value > 9)
                {
                    loginRecord.Priority = 9;
                }
                else loginRecord.Priority = value;
            }
        }

        /// <summary>
        /// Repetition mode.
        /// </summary>
        /// <remarks>
        /// <para>If this propertie has the value of AwnRepeat.rAllSince, you
        /// should also set <see cref="RepeatSince"/>.</para>
        /// </remarks>
        [Category("milanix")]
        [Description("repetition mode")]
        [DefaultValue(AwnRepeat.Last)]
        public AwnRepeat Repeat
        {
            get { return loginRecord.Repeat; }
            set { loginRecord.Repeat = value; }
        }

        /// <summary>
        /// Point in time when Repeat is AwnRepeat.rAllSince.
        /// </summary>
        [Category("milanix")]
        [Description("point in time if Repeat=rAllSince")]
        public DateTime RepeatSince
        {
            get { return loginRecord.RepeatSince; }
            set { loginRecord.RepeatSince = value; }
        }

        /// <summary>
        /// Automatically login after connection is established.
        /// </summary>
        [Category("Behavior")]
        [Description("automatically login after connection is established")]
        [DefaultValue(true)]
        public bool LoginOnActive
        {
            get { return loginOnActive; }
            set
            {
                // Setting this also resets the second flag, so both start out equal whenever the
                // property is assigned.
                loginOnActive = value;
                loginPending = value;
            }
        }

        /// <summary>
        /// Automatically disable service after logout.
        /// </summary>
        [Category("Behavior")]
        [Description("automatically disable service after logout")]
        [DefaultValue(false)]
        public bool DisableOnLogout
        {
            get { return disableOnLogout; }
            set { disableOnLogout = value; }
        }

        /// <summary>
        /// WARNING: Use Announce() or Shutdown() instead! 
        /// </summary>
        [Category("Behavior")]
        [Description("Activate (start) or deactivate (stop) service")]
        [DefaultValue(false)]
        public bool Active
        {
            get
            {
                // Reads take the component lock so the flag is seen consistently across threads.
                lock (this) { return started; }
            }
            set
            {
                // In the designer or while the second flag is set, only the flag is stored and no
                // service is started or stopped.
                if (DesignMode || initializing)
                {
                    lock (this)
                    {
                        started = value;
                    }
                    return;
                }
                // Only a real transition acts: setting true while active, or false while inactive,
                // does nothing.
                if (started)
                {
                    if (!value)
                    {
                        debug.WriteLine("Active = false");
                        StopService();
                    }
                }
                else if (value)
                {
                    // The license is validated before the service starts, so a failing validation
                    // stops StartService from being reached.
                    license = LicenseValidator.Validate(typeof(AwnService), this);
                    debug.WriteLine("Active = true");
                    StartService();
                }
            }
        }

        /// <summary>
        /// Current state of the service.
        /// </summary>
        [Browsable(false)]
        public AwnServiceState ServiceState
        {
            get
            {
                // The connection-lost flag overrides any state ordered below ConnectionLost;
                // states at or above it are reported unchanged.
                if (_loggedIn && state < AwnServiceState.ConnectionLost)
                {
                    return AwnServiceState.ConnectionLost;
                }
                return state;
            }
        }

        /// <summary>
        /// Read-only property to receive a copy of the actual AWN header
        /// defined by this service.
        /// </summary>
        [Browsable(false)]
        public IAwnHeader Header
        {
            // A new header is built on every read, so changes to the returned object do not alter
            // this service's header.
            get { return new AwnHeader(header); }
        }

        /// <summary>
        /// Base directory for accepted files from the sender.
        /// </summary>
        [Category("Behavior")]
        [Description("temporary directory for received blobs")]
        public string TempDir
        {
            get { return tempDir; }
            set { tempDir = value; }
        }

        /// <summary>
        /// Enable or disable Debug output.
        /// </summary>
        /// <remarks>
        /// <para>Debug must be set to true if some debug information should be
        /// printed on the screen.</para>
        /// </remarks>
        [Category("Behavior")]
        [Description("enable debug output if true")]
        [DefaultValue(false)]
        public bool Debug
        {
            get { return debug.Enabled; }
            set { debug.Enabled = value; }
        }

        /// <summary>
        /// Use broadcasts for locating the network manager.
        /// </summary>
        [Category("Behavior")]
        [Description("enable use of broadcasts to locate a network manager")]
        [DefaultValue(false)]
        public bool UseBroadcasts
        {
            get { return _broadcastMode; }
            set
            {
                // Broadcasts cannot be switched off while no manager address is set, since there
                // would be no other way to find one.
                _broadcastMode = value || address == null;
            }
        }

        /// <summary>
        /// Use system memory for sending and receiving.
        /// </summary>
        /// <remarks>
        /// <para>Creates AwnMemory objects instead of using the physical
        /// memory for AwnFile objects.</para>
        /// </remarks>
        [Category("Behavior")]
        [Description("enable use of AwnMemory objects instead of AwnFile objects if true")]
        [DefaultValue(false)]
        public bool UseMemory
        {
            get { return useMemory; }
            set { useMemory = value; }
        }

        /// <summary>
        /// Read-only property to fetch the pending AWN message of this
        /// service.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        public IAwnMessage Message
        {
            get
            {
                // Reading consumes the pending message: a second read returns null until a new
                // message arrives.
                if (this.message != null)
                {
                    AwnMessage m = this.message;
                    this.message = null;
                    return m;
                }
                else return null;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Starts broadcasts for one announcement in newly created thread.
        /// </summary>
        public void Announce()
        {
            // An already active service only announces again instead of restarting.
            if (Active) { Reannounce(); return; }
            // The announcement thread is resumed before activation so that StartService finds it
            // ready.
            ResumeAnnouncementThread(true);
            Active = true;
        }

        /// <summary>
        /// Logs into the network.
        /// </summary>
        /// <exception cref="AwnNotActiveException">
        /// Thrown if this service has not been activated.
        /// </exception>
        public void Login()
        {
            if (!Active)
                throw new AwnNotActiveException();
            // Login and Logout only switch the state; Logout returns to Connected, not
            // NotConnected.
            SetServiceState(AwnServiceState.LoggedIn);
        }

        /// <summary>
        /// Logout from the network.
        /// </summary>
        /// <exception cref="AwnNotActiveException">
        /// Thrown if this service has not been activated.
        /// </exception>
        public void Logout()
        {
            if (!Active)
                throw new AwnNotActiveException();
            SetServiceState(AwnServiceState.Connected);
        }

        /// <summary>
        /// Read incoming data.
        /// </summary>
        /// <param name="shouldAnnounce">
        /// If <b>true</b> the method <see
        /// cref="SayReady(AwnRepeat,AwnDateTime,bool)"/> is called
        /// automatically after reading incoming data.
        /// </param>
        /// <returns>
        /// AwnSend object that has been sent to this service.
        /// </returns>
        public AwnSend Receive(bool shouldAnnounce)
        {
            // Like Message, this hands the pending data over once and clears it; null means
            // nothing has arrived.
            if (this.send != null)
            {
                AwnSend send = this.send;
                this.send = null;
                if (shouldAnnounce)
                {
                    // Announcing readiness asks for the latest data from now on; otherwise the
                    // ready flag is cleared and no announcement is sent.
                    SayReady(AwnRepeat.Last, new AwnDateTime(DateTime.Now), false);
                }
                else
                {
                    readySent = false;
                }
                // After data is taken the service returns to LoggedIn.
                SetServiceState(AwnServiceState.LoggedIn);
                return send;
            }
            return null;
        }
    
        /// <summary>
        /// Send message or data.
        /// </summary>
        /// <exception cref="AwnNotActiveException">
        /// Thrown if this service has not been activated.
        /// </exception>
        public void Send(IAwnSend send)
        {
            Send(send, false);
        }

        /// <summary>
        /// Send message or data.
        /// </summary>
        /// <param name="isResponse">
        /// Set this value to <b>true</b>, if the send request is a response to
        /// a received query request.
        /// </param>
        /// <remarks>
        /// <para>If a response is set to <b>true</b> the send header is left
        /// unchanged.</para>
        /// </remarks>
        /// <exception cref="AwnNotActiveException">
        /// Thrown if this service has not been activated.
        /// </exception>
        public void Send(IAwnSend send, bool isResponse)
        {
            // Responses keep the caller's header; other sends get a fresh copy of this service's
            // header.
            if (!isResponse)
            {
                IAwnHeader header = Header;
                // Delete and Query keep the caller's time stamp, which selects the data concerned;
                // other operations are stamped with the current time.
                if (send.Operation == AwnOperation.Delete || send.Operation == AwnOperation.Query)
                {
                    header.Time = send.Header.Time;
                }
                else header.Time = new AwnDateTime(DateTime.Now);
                // This replaces the header before the active check, so the header is changed even
                // when the send then throws.
                send.Header = header;
            }
            if (Active) SendObject(send);
            else
            {
                throw new AwnNotActiveException();
            }
            // The cast requires the argument to be an AwnSend; any other IAwnSend implementation
            // throws InvalidCastException here.
            if (((AwnSend)send).DataType == AwnDataType.File)
            {
                SendMsg(send);
            }
        }

        /// <summary>
        /// Send message or data to a specific service location.
        /// </summary>
        /// <remarks>
        /// <para>All direct send commands are response messages by default.</para>
        /// </remarks>
        /// <exception cref="AwnNotActiveException">
        /// Thrown if this service has not been activated.
        /// </exception>
        public void Send(IAwnSend send, string toLocation)
        {
            send.Header = Header;
            send.Header.DLoc = toLocation;
            // The time is set to now (a new AwnDateTime).
            send.Header.Time = new AwnDateTime();
            send.Header.Id = AwnHeaderId.SendId;
            // Passed as a response so the header built above is not overwritten by the
            // two-argument overload.
            Send(send, true);
        }
        #endregion
    }
}
