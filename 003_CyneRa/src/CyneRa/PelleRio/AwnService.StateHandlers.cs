/*
 * Runs the connection state machine of AwnService. AwnMediator_StateChanged locks the instance and
 * dispatches on the current state to one handler per state. Each handler looks at the requested
 * state, does that transition's side work and usually assigns the new state to the shared field.
 * Requests a handler doesn't list are only logged. LoginCycle feeds a request back into the
 * dispatcher, and because Monitor locks are reentrant this works from inside a handler that
 * already holds the lock.
 */
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using CyneRa.PelleRio.Interfaces;
using CyneRa.PelleRio.Exceptions;

namespace CyneRa.PelleRio
{
    public sealed partial class AwnService : Component, ISupportInitialize, IAwnService
    {
        /// <summary>
        /// Handles requests while Connected: NotConnected tears the session down, ConnectionLost
        /// reinitialises, and LoggedIn runs the login processing before the state is switched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnStateChanged_Connected(AwnServiceState e)
        {
            debug.WriteLine($"{nameof(AwnService)} Connected recv " + e.ToString());
            switch (e)
            {
                case AwnServiceState.NotConnected:
                    // Because of short-circuiting, ConnectOnActive is only consulted when not
                    // logged in; the flag is set only when both checks fail.
                    if (!_loggedIn && !ConnectOnActive())
                    {
                        OOMGPJJJDOILEBNKMCNOIBMALMGLFMBLGDOL = true;
                    }
                    AwnSetChannel(false);
                    // The state is assigned before AwnDeinit runs, so the deinitialisation already
                    // sees NotConnected.
                    state = AwnServiceState.NotConnected;
                    debug.WriteLine($"{nameof(AwnService)} NewState " + state.ToString());
                    AwnDeinit();
                    break;
                case AwnServiceState.ConnectionLost:
                    // No state is assigned here, so this logs the state as it was before
                    // AwnReInit; whatever state follows is left to AwnReInit.
                    debug.WriteLine($"{nameof(AwnService)} NewState " + state.ToString());
                    AwnReInit();
                    break;
                case AwnServiceState.LoggedIn:
                    Process_LoggedIn();
                    state = AwnServiceState.LoggedIn;
                    debug.WriteLine($"{nameof(AwnService)} NewState " + state.ToString());
                    break;
                default:
                    debug.WriteLine($"{nameof(AwnService)} In State " + state.ToString() + " not handled: " + e.ToString());
                    break;
            }
        }

        /// <summary>
        /// Handles requests while DataWaiting: it can return to Connected after Process_Connected,
        /// jump straight to LoggedIn without extra work, or reinitialise on ConnectionLost.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnStateChanged_DataWaiting(AwnServiceState e)
        {
            debug.WriteLine($"{nameof(AwnService)} DataWaiting recv " + e.ToString());
            switch (e)
            {
                case AwnServiceState.Connected:
                    Process_Connected();
                    state = AwnServiceState.Connected;
                    debug.WriteLine($"{nameof(AwnService)} NewState " + state.ToString());
                    break;
                case AwnServiceState.LoggedIn:
                    state = AwnServiceState.LoggedIn;
                    debug.WriteLine($"{nameof(AwnService)} NewState " + state.ToString());
                    break;
                case AwnServiceState.ConnectionLost:
                    AwnReInit();
                    debug.WriteLine($"{nameof(AwnService)} NewState " + state.ToString());
                    break;
                default:
                    debug.WriteLine($"{nameof(AwnService)} In State " + state.ToString() + " not handled: " + e.ToString());
                    break;
            }
        }

        /// <summary>
        /// Handles requests while LoggedIn, mainly the move into DataWaiting, plus the same
        /// Connected and ConnectionLost paths as DataWaiting.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnStateChanged_LoggedIn(AwnServiceState e)
        {
            debug.WriteLine($"{nameof(AwnService)} LoggedIn recv " + e.ToString());
            switch (e)
            {
                case AwnServiceState.DataWaiting:
                    // Clears readySent so it starts out false in the new DataWaiting state;
                    // dataWaiting is raised only after the state is assigned.
                    readySent = false;
                    state = AwnServiceState.DataWaiting;
                    debug.WriteLine($"{nameof(AwnService)} NewState " + state.ToString());
                    dataWaiting = true;
                    break;
                case AwnServiceState.ConnectionLost:
                    AwnReInit();
                    debug.WriteLine($"{nameof(AwnService)} NewState " + state.ToString());
                    break;
                case AwnServiceState.Connected:
                    Process_Connected();
                    state = AwnServiceState.Connected;
                    debug.WriteLine($"{nameof(AwnService)} NewState " + state.ToString());
                    break;
                default:
                    debug.WriteLine($"{nameof(AwnService)} In State " + state.ToString() + " not handled: " + e.ToString());
                    break;
            }
        }

        /// <summary>
        /// Handles requests while NotConnected, which is where connecting and broadcasting start.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnStateChanged_NotConnected(AwnServiceState e)
        {
            debug.WriteLine($"{nameof(AwnService)} NotConnected recv " + e.ToString());
            // An inactive service ignores every request in this state and only logs it.
            if (!Active)
            {
                debug.WriteLine($"{nameof(AwnService)} Inactive, State " + state.ToString() + " not handled: " + e.ToString());
                return;
            }
            switch (e)
            {
                case AwnServiceState.NotConnected:
                    AwnDeinit();
                    break;
                case AwnServiceState.Connected:
                    // The broadcast link is stopped before connecting. With no socket yet, Connect
                    // is called and the method returns without changing state.
                    link.Stop();
                    if (socket == null)
                    {
                        Connect();
                        return;
                    }
                    StartThreads();
                    state = AwnServiceState.Connected;
                    debug.WriteLine($"{nameof(AwnService)} NewState " + state.ToString());
                    // Example: with loginPending true and ConnectOnActive false, the state is
                    // already Connected, so LoginCycle(LoggedIn) reaches OnStateChanged_Connected,
                    // which runs Process_LoggedIn and sets LoggedIn, all under the lock this
                    // thread already holds.
                    if (loginPending || _loggedIn)
                    {
                        if (!ConnectOnActive())
                        {
                            loginPending = false;
                            LoginCycle(AwnServiceState.LoggedIn);
                        }
                    }
                    // ConnectOnActive is evaluated again here, after any nested login transition.
                    if (ConnectOnActive())
                    {
                        Reannounce();
                    }
                    else
                    {
                        GHHLEALPHDNGPMKOOIFBMICDIJJKDAMMLPID = true;
                    }
                    break;
                case AwnServiceState.Broadcast:
                    state = AwnServiceState.Broadcast;
                    debug.WriteLine($"{nameof(AwnService)} NewState " + state.ToString());
                    // The state becomes Broadcast either way, but the link is only started when
                    // broadcast mode is on.
                    if (_broadcastMode)
                    {
                        link.Start();
                    }
                    break;
                default:
                    debug.WriteLine($"{nameof(AwnService)} In State " + state.ToString() + " not handled: " + e.ToString());
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AwnMediator_StateChanged(AwnServiceState e)
        {
            // Monitor.Enter with a ref flag sets lockTaken only once the lock is held, so the
            // finally block releases it only if it was actually acquired, even if an exception is
            // thrown.
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                switch (state)
                {
                    // While the connection is lost, every request is only logged and no transition
                    // happens.
                    case AwnServiceState.ConnectionLost:
                        debug.WriteLine($"{nameof(AwnService)} ConnectionLost recv " + e.ToString());
                        break;
                    case AwnServiceState.Broadcast:
                        OnStateChanged_Broadcast(e);
                        break;
                    case AwnServiceState.Connected:
                        OnStateChanged_Connected(e);
                        break;
                    case AwnServiceState.LoggedIn:
                        OnStateChanged_LoggedIn(e);
                        break;
                    case AwnServiceState.DataWaiting:
                        OnStateChanged_DataWaiting(e);
                        break;
                    case AwnServiceState.NotConnected:
                        OnStateChanged_NotConnected(e);
                        break;
                    default:
                        debug.WriteLine($"{nameof(AwnService)} Unknown State " + state.ToString() + " for " + e.ToString());
                        break;
                }
            }
            finally
            {
                // Ensure that the lock is released.
                if (lockTaken)
                    System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Runs a state request through the locked dispatcher, so the transition depends on
        /// whatever state is current when it is called.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoginCycle(AwnServiceState e)
        {
            AwnMediator_StateChanged(e);
        }
    }
}
