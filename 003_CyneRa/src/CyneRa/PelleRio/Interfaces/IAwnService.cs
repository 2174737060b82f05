/*
 * Describes a network service component: configuration properties decorated for a designer's
 * property grid, four notification events, and methods to announce, log in and out, send, receive
 * and query objects. The attributes only shape how a designer shows and serializes the properties;
 * DefaultValue does not initialise anything, so an implementation must set those defaults itself.
 * Events are declared as plain EventHandler, and SynchronizationContext is the context described
 * as used to synchronize them. Send and DelayedSend take IAwnSend, while Receive hands back the
 * concrete AwnSend type.
 */
namespace CyneRa.PelleRio.Interfaces
{
    using System;
    using System.ComponentModel;
    using System.Threading;
    using PelleRio;

    public interface IAwnService
    {
        #region Public events.

        event EventHandler ConnectEvent;

        event EventHandler DisconnectEvent;

        event EventHandler DataWaitingEvent;

        /// <summary>
        /// DataWaitingEvent and MessageWaitingEvent carry no payload beyond EventArgs; the arrived
        /// content is reachable through members such as Receive and Message.
        /// </summary>
        event EventHandler MessageWaitingEvent;
        #endregion

        #region Public properties.

        [ Description( "Context used to synchronize events" ) ]
        SynchronizationContext SynchronizationContext
        {
            get;
            set;
        }

        [Description("Version and license information")]
        [ReadOnly(true)]
        string About
        {
            get;
        }

        /// <summary>
        /// Address and UseBroadcasts both concern locating a network manager: their descriptions
        /// tie an empty Address and a true UseBroadcasts to broadcast lookup.
        /// </summary>
        [Category("Behavior"), Description("IP address of network manager, leave empty to use broadcasts")]
        string Address
        {
            get;
            set;
        }

        [Category( "milanix" ), Description("service description")]
        string Info
        {
            get;
            set;
        }

        [Category("milanix"), Description("service identifier")]
        string DId
        {
            get;
            set;
        }

        [Category("milanix"), Description("service location")]
        string DLoc
        {
            get;
            set;
        }

        [Category("milanix"), Description("service license")]
        string License
        {
            get;
            set;
        }

        [Category("milanix"), Description("service input quality")]
        AwnDIQuality DIQuality
        {
            get;
            set;
        }

        [Category("milanix"), Description("service output quality")]
        AwnDOQuality DOQuality
        {
            get;
            set;
        }

        [ Category("milanix"), DefaultValue(9), Description("service priority")]
        int Priority
        {
            get;
            set;
        }

        [Category("milanix"), DefaultValue(AwnRepeat.Last), Description("repetition mode")]
        AwnRepeat Repeat
        {
            get;
            set;
        }

        /// <summary>
        /// RepeatSince is described as relevant only to one Repeat mode; it is a DateTime here,
        /// while SayReady takes an AwnDateTime for its pSince argument.
        /// </summary>
        [Category("milanix"), Description("point in time if Repeat=rAllSince")]
        DateTime RepeatSince
        {
            get;
            set;
        }

        /// <summary>
        /// Per its description, with this flag true the service logs in once its connection is
        /// established; with it false, Login has to be called separately.
        /// </summary>
        [Category("Behavior"), DefaultValue(true), Description("automatically login after connection is established")]
        bool LoginOnActive
        {
            get;
            set;
        }

        [Category("Behavior"), DefaultValue(false), Description("automatically disable service after logout")]
        bool DisableOnLogout
        {
            get;
            set;
        }

        [Category("Behavior"), DefaultValue(false), Description("Activate (start) or deactivate (stop) service")]
        bool Active
        {
            get;
            set;
        }

        /// <summary>
        /// Browsable(false) hides ServiceState, Header and Message from the property grid; all
        /// three are get-only.
        /// </summary>
        [ Browsable(false) ]
        AwnServiceState ServiceState
        {
            get;
        }

        [ Browsable(false) ]
        IAwnHeader Header
        {
            get;
        }

        [Category("Behavior")]
        [ Description( "temporary directory for received blobs" ) ]
        string TempDir
        {
            get;
            set;
        }

        [Category("Behavior")]
        [ Description( "enable debug output if true" ), DefaultValue(false) ]
        bool Debug
        {
            get;
            set;
        }

        [DefaultValue(false), Description( "enable use of broadcasts to locate a network manager" ), Category("Behavior")]
        bool UseBroadcasts
        {
            get;
            set;
        }

        [Category("Behavior"), Description("enable use of AwnMemory objects instead of AwnFile objects if true"), DefaultValue(false)]
        bool UseMemory
        {
            get;
            set;
        }

        [ReadOnly(true), Browsable(false)] 
		IAwnMessage Message
        {
            get;
        }
        #endregion

        #region Public methods.

        void Announce();

        void Login();

        void Logout();

        /// <summary>
        /// Receive returns the concrete AwnSend class rather than IAwnSend.
        /// </summary>
        AwnSend Receive(bool pWait);

        void Send(IAwnSend pSend);

        /// <summary>
        /// The three Send overloads differ only in an extra wait flag or a target address string.
        /// </summary>
        void Send(IAwnSend pSend, bool pWait);

        void Send(IAwnSend pSend, string pAddress);

        void DelayedSend(IAwnSend pSend);

        int ObjectsInBuffer(bool pFlag);

        void DoSimpleQuery(AwnReferenceId pId, string pCaseNumber, AwnDateTime pDateTime, int pCount);

        /// <summary>
        /// SayReady takes the same kind of repeat mode and start point as Repeat and RepeatSince,
        /// plus the pDisable flag.
        /// </summary>
        void SayReady(AwnRepeat pRepeat, AwnDateTime pSince, bool pDisable);
        #endregion
    }
}
