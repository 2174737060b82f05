/*
 * Declares part of an order client component: its public events, the private state the class
 * keeps, and a native message-box import. Each event keeps its handlers in a private delegate
 * field and changes that field with a compare-and-swap loop. Handlers can therefore be added and
 * removed from several threads at once without a lock, and no concurrent change is lost. The
 * remaining fields hold connection settings, several AwnSameRefCollection instances, two timers
 * and status flags shared by the rest of the class. The timers are System.Threading.Timer objects,
 * whose callbacks run on thread-pool threads rather than on the thread that created the component.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using Timer = System.Threading.Timer;
using CyneRa.AwnClient.Interface;
using CyneRa.AwnCollection;
using CyneRa.PelleRio;

namespace CyneRa.AwnClient
{
    public sealed partial class AwnOrderClient : Component, ISupportInitialize
    {
        public event EventHandler ConnectEvent
        {
            add
            {
                // Takes a snapshot of the current handler chain. Delegates are immutable, so the
                // combine below builds a new chain rather than changing this one.
                var eventHandler = this.connectEvent;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    // CompareExchange stores the combined chain only if the field still holds the
                    // snapshot, and it returns whatever it actually found there. If another thread
                    // changed the field in between, that newer value becomes the next snapshot and
                    // the loop retries, so neither change is lost. Combining onto a null field
                    // simply yields value.
                    eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.connectEvent, (EventHandler)Delegate.Combine(eventHandler2, value), eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                var eventHandler = this.connectEvent;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    // Delegate.Remove drops the last occurrence of value in the chain. If value is
                    // not subscribed, the chain comes back unchanged. Removing the only handler
                    // yields null, which the exchange then stores as the empty state.
                    eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.connectEvent, (EventHandler)Delegate.Remove(eventHandler2, value), eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        public event AwnClientUpdateEventHandler CrashedEvent
        {
            add
            {
                var awnClientUpdateEventHandler = this.crashedEvent;
                AwnClientUpdateEventHandler awnClientUpdateEventHandler2;
                do
                {
                    awnClientUpdateEventHandler2 = awnClientUpdateEventHandler;
                    awnClientUpdateEventHandler = Interlocked.CompareExchange<AwnClientUpdateEventHandler>(ref this.crashedEvent, (AwnClientUpdateEventHandler)Delegate.Combine(awnClientUpdateEventHandler2, value), awnClientUpdateEventHandler2);
                }
                while (awnClientUpdateEventHandler != awnClientUpdateEventHandler2);
            }
            remove
            {
                AwnClientUpdateEventHandler awnClientUpdateEventHandler = this.crashedEvent;
                // Uses the same retry scheme as the other accessors, written as an endless loop.
                // It breaks once the exchange returns the snapshot it expected, which means the
                // new chain was stored.
                while (true)
                {
                    AwnClientUpdateEventHandler awnClientUpdateEventHandler2 = awnClientUpdateEventHandler;
                    AwnClientUpdateEventHandler value2 = (AwnClientUpdateEventHandler)Delegate.Remove(awnClientUpdateEventHandler2, value);
                    awnClientUpdateEventHandler = Interlocked.CompareExchange<AwnClientUpdateEventHandler>(ref this.crashedEvent, value2, awnClientUpdateEventHandler2);
                    if (awnClientUpdateEventHandler == awnClientUpdateEventHandler2)
                    {
                        break;
                    }
                }
            }
        }

        public event EventHandler DataChangedEvent
        {
            add
            {
                var eventHandler = this.dataChangedEvent;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.dataChangedEvent, (EventHandler)Delegate.Combine(eventHandler2, value), eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                var eventHandler = this.dataChangedEvent;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.dataChangedEvent, (EventHandler)Delegate.Remove(eventHandler2, value), eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        public event AwnClientDeleteEventHandler DeletingEvent
        {
            add
            {
                var handler = this.deletingEvent;
                AwnClientDeleteEventHandler awnClientDeleteEventHandler;
                do
                {
                    awnClientDeleteEventHandler = handler;
                    AwnClientDeleteEventHandler value2 = (AwnClientDeleteEventHandler)Delegate.Combine(awnClientDeleteEventHandler, value);
                    // Builds the new chain in a separate variable before the exchange. The
                    // behaviour matches the inline form used by the other events: retry until the
                    // field still equals the snapshot at the moment of the swap.
                    handler = Interlocked.CompareExchange<AwnClientDeleteEventHandler>(ref this.deletingEvent, value2, awnClientDeleteEventHandler);
                }
                while (handler != awnClientDeleteEventHandler);
            }
            remove
            {
                AwnClientDeleteEventHandler handler = this.deletingEvent;
                AwnClientDeleteEventHandler awnClientDeleteEventHandler;
                do
                {
                    awnClientDeleteEventHandler = handler;
                    // Removing a handler that was never added leaves value2 equal to the snapshot.
                    // The exchange then rewrites the same chain and the loop ends after one pass.
                    AwnClientDeleteEventHandler value2 = (AwnClientDeleteEventHandler)Delegate.Remove(awnClientDeleteEventHandler, value);
                    handler = Interlocked.CompareExchange<AwnClientDeleteEventHandler>(ref this.deletingEvent, value2, awnClientDeleteEventHandler);
                }
                while (handler != awnClientDeleteEventHandler);
            }
        }

        public event EventHandler DisconnectEvent
        {
            add
            {
                var eventHandler = this.disconnectEvent;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.disconnectEvent, (EventHandler)Delegate.Combine(eventHandler2, value), eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                var eventHandler = this.disconnectEvent;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.disconnectEvent, (EventHandler)Delegate.Remove(eventHandler2, value), eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        public event AwnClientUpdateEventHandler FinishingEvent
        {
            add
            {
                var awnClientUpdateEventHandler = this.finishingEvent;
                AwnClientUpdateEventHandler awnClientUpdateEventHandler2;
                do
                {
                    awnClientUpdateEventHandler2 = awnClientUpdateEventHandler;
                    awnClientUpdateEventHandler = Interlocked.CompareExchange<AwnClientUpdateEventHandler>(ref this.finishingEvent, (AwnClientUpdateEventHandler)Delegate.Combine(awnClientUpdateEventHandler2, value), awnClientUpdateEventHandler2);
                }
                while (awnClientUpdateEventHandler != awnClientUpdateEventHandler2);
            }
            remove
            {
                AwnClientUpdateEventHandler awnClientUpdateEventHandler = this.finishingEvent;
                AwnClientUpdateEventHandler awnClientUpdateEventHandler2;
                do
                {
                    awnClientUpdateEventHandler2 = awnClientUpdateEventHandler;
                    // A concurrent add or remove between the snapshot and the exchange makes the
                    // returned value differ. The removal is then recomputed against that newer
                    // chain, so the other thread's change is not overwritten.
                    AwnClientUpdateEventHandler value2 = (AwnClientUpdateEventHandler)Delegate.Remove(awnClientUpdateEventHandler2, value);
                    awnClientUpdateEventHandler = Interlocked.CompareExchange<AwnClientUpdateEventHandler>(ref this.finishingEvent, value2, awnClientUpdateEventHandler2);
                }
                while (awnClientUpdateEventHandler != awnClientUpdateEventHandler2);
            }
        }

        private const int IdleTimeout = 300000;

        private bool initializing;

        /// <summary>
        /// volatile makes each read fetch the current value, so a value written on one thread is
        /// seen by reads on other threads without a lock. It does not make a read followed by a
        /// write atomic.
        /// </summary>
        private volatile bool stopRequested;

        private IOrderDisplayAdapter displayAdapter;

        private string serverName;

        private AwnSameRefCollection pendingOrders;

        private OrderClientHelper.RequestInfo currentRequest;

        private string userName;

        private AwnSameRefCollection updatedOrders;

        private string stationName;

        private int port;

        private bool connected;

        private bool autoReconnect;

        /// <summary>
        /// This is System.Threading.Timer, per the alias at the top. Its callback runs on a
        /// thread-pool thread, so state it touches may be accessed at the same time as code on the
        /// component's own thread.
        /// </summary>
        private Timer reconnectTimer;

        private bool disposed;

        private bool designMode;

        private OrderClientHelper.ConnectionInfo connectionState;

        private bool readOnly;

        private AwnService awnService;

        private AwnSameRefCollection deletedOrders;

        private int retryCount;

        private bool crashed;

        /// <summary>
        /// This is also a thread-pool timer. Its callbacks can overlap with those of reconnectTimer
        /// and with calls on the owning thread.
        /// </summary>
        private Timer pollTimer;

        private bool finishing;

        private AwnSameRefCollection finishedOrders;

        /// <summary>
        /// These are the backing delegate fields for the events and are changed only through the
        /// compare-and-swap accessors above. A null field means no subscribers, and invoking it
        /// directly would throw NullReferenceException.
        /// </summary>
        private EventHandler connectEvent;

        private AwnClientUpdateEventHandler crashedEvent;

        private EventHandler dataChangedEvent;

        private AwnClientDeleteEventHandler deletingEvent;

        private EventHandler disconnectEvent;

        private AwnClientUpdateEventHandler finishingEvent;

        /// <summary>
        /// These fields follow the same pattern: one delegate chain per event, null while nothing
        /// is subscribed.
        /// </summary>
        private AwnClientUpdateEventHandler insertingEvent;

        private AwnClientMessageEventHandler messageEvent;

        private AwnClientQueryEventHandler queryEvent;

        private AwnClientQueryEventHandler querySentEvent;

        private AwnClientUpdateEventHandler restartingEvent;

        private AwnClientUpdateEventHandler savingEvent;

        private AwnClientUpdateEventHandler startingEvent;

        private AwnClientUpdateEventHandler updatedEvent;

        private AwnClientUpdateEventHandler updatingEvent;

        private bool showMessages;

        private string applicationName;

        private string workstationId;

        private bool initialized;

        private SynchronizationContext synchronizationContext;

        private int clientId;

        private bool suspended;
        /// <summary>
        /// Imports Win32 MessageBoxW. The parameters are, in order, the owner window handle, the
        /// text, the caption and the style flags, and it returns the id of the button pressed.
        /// SetLastError lets Marshal.GetLastWin32Error report the cause when the call returns 0.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "MessageBoxW", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int MessageBox(int p0, string p1, string p2, uint p3);
    }
}
