/*
 * Holds the state of a socket-based service component, spread over a partial class: connection and
 * activity flags, send and receive buffers, parser, timer, queued messages and license data. Only
 * the connected flag is guarded; IsConnected reads and writes it under a lock on the instance,
 * while the other fields shown are plain. About turns the license fields into a readable version
 * line. Ready hands out a new AwnReady built from the stored one rather than the field itself.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using CyneRa.PelleRio.Interfaces;
using CyneRa.PelleRio.Internal;
using AwnLicense = PelleRio.Net.Internal.LicenseInfo;
using AwnReceiver = CyneRa.PelleRio.Internal.AwnStreamReceiver;
using AwnTransmitter = CyneRa.PelleRio.Internal.ObjectSender;

namespace CyneRa.PelleRio
{
    public sealed partial class AwnService : Component, ISupportInitialize, IAwnService
    {
        /// <summary>
        /// Calls the Win32 MessageBoxW function, so it works only on Windows. SetLastError lets
        /// Marshal.GetLastWin32Error report a failure after the call, and the owner window handle
        /// is passed as an int.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "MessageBoxW")]
        private static extern int ShowMessageBox(int HWND_Desktop, string lpText, string lpCaption, uint Style);
        private static int instanceCount = 1;
        private bool initializing;

        private IPAddress address;
        private bool connected;
        private AwnParser parser;
        private AwnDebug debug;
        private System.Timers.Timer timer;
        private bool started;
        private bool stopping;
        private bool listening;
        private bool sending;
        private bool receiving;
        private bool headerReceived;
        private AwnHeader header;
        private bool disposed;
        private bool debugEnabled;
        private AwnLicense license;
        private AwnBuffer receiveBuffer;
        private bool dataWaiting;
        private AwnBuffer sendBuffer;
        private AwnReady ready;
        private AwnMessage message;
        private AwnSend send;
        private AwnReceiver receiver;
        private AwnTransmitter transmitter;
        private AwnProtocol protocol;
        /// <summary>
        /// Calling assembly
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Calling assembly")]
        private Assembly CallingAssembly
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return callingAssembly;
            }
        }

        private Socket socket;
        private AwnServiceState state;
        private bool messageWaiting;
        private Queue messageQueue;
        private bool queueLocked;
        /// <summary>
        /// The initializer runs during construction, so it records the assembly whose code created
        /// this instance, not the one that later reads the CallingAssembly property.
        /// </summary>
        private readonly Assembly callingAssembly = Assembly.GetCallingAssembly();
        /// <summary>
        /// Version and license information
        /// </summary>
        [ReadOnly(true)]
        [Description("Version and license information")]
        public string About
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                string text;
                // Picks the license text in this order: no license at all, a standard license that
                // names the customer, a license with days left, and otherwise a fixed text with no
                // day count, which covers zero or negative DaysRemaining.
                if (license != null)
                {
                    if (license.IsStandard)
                    {
                        text = Strings.Get(948) + license.Customer;
                    }
                    else if (license.DaysRemaining > 0)
                    {
                        // Invariant culture keeps the day count free of locale-specific digits or
                        // grouping; for example, 12 days gives "12" between the two fixed texts.
                        text = Strings.Get(936) + license.DaysRemaining.ToString(CultureInfo.InvariantCulture) + Strings.Get(940);
                    }
                    else
                    {
                        text = Strings.Get(944);
                    }
                }
                else
                {
                    text = Strings.Get(952);
                }
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                // The result is the executing assembly's name, a fixed separator, its version and
                // then the license text chosen above.
                return executingAssembly.GetName().Name + Strings.Get(956) + executingAssembly.GetName().Version + text;
            }
        }

        public event EventHandler ConnectEvent;

        public event EventHandler DisconnectEvent;

        public event EventHandler DataWaitingEvent;

        public event EventHandler MessageWaitingEvent;

        private SynchronizationContext synchronizationContext;
        /// <summary>
        /// Control used to synchronize events
        /// </summary>
        [Description("Control used to synchronize events")]
        public SynchronizationContext SynchronizationContext
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return synchronizationContext;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The setter only stores the value; null is accepted and nothing is checked here.
                synchronizationContext = value;
            }
        }
        private bool licenseChecked;
        private string lastError;
        private bool designMode;

        internal bool IsConnected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Both accessors lock on the instance, so the flag is read and written under the
                // same monitor. The setter is private, so only this class changes the flag.
                lock (this)
                {
                    return connected;
                }
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                lock (this)
                {
                    connected = value;
                }
            }
        }

        internal AwnReady Ready
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Each read constructs a new AwnReady from the stored field, so callers get a
                // fresh instance rather than the field itself.
                return new AwnReady(ready);
            }
        }
    }
}
