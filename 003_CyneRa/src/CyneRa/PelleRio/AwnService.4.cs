using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using CyneRa.PelleRio.Interfaces;
using CyneRa.PelleRio.Helpers;
using CyneRa.PelleRio.Exceptions;

using CyneRa.PelleRio.AwnTurnstile;

namespace CyneRa.PelleRio
{
    public sealed partial class AwnService : Component, ISupportInitialize, IAwnService
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnStateChanged_Connected(AwnServiceState e)
        {
            PEKMLGNLCBOBKIGPKHHHANCAOHNJCGANLKCJ.WriteLine($"{nameof(AwnService)} Connected recv " + e.ToString());
            switch (e)
            {
                case AwnServiceState.NotConnected:
                    // The flag is set only when the first flag is clear and ConnectOnActive
                    // returns false; with the first flag set, ConnectOnActive is not called at
                    // all.
                    if (!NEBDGJMDIDKBPLJNHJEBKIAABPHMINFNGCCP && !ConnectOnActive())
                    {
                        OOMGPJJJDOILEBNKMCNOIBMALMGLFMBLGDOL = true;
                    }
                    // The order is channel off, then state NotConnected, then log, then deinit, so
                    // the log shows the new state before teardown starts.
                    AwnSetChannel(false);
                    MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF = AwnServiceState.NotConnected;
                    PEKMLGNLCBOBKIGPKHHHANCAOHNJCGANLKCJ.WriteLine($"{nameof(AwnService)} NewState " + MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF.ToString());
                    AwnDeinit();
                    break;
                case AwnServiceState.ConnectionLost:
                    // The state is not changed here, so this log line shows the old state;
                    // AwnReInit runs after the log line.
                    PEKMLGNLCBOBKIGPKHHHANCAOHNJCGANLKCJ.WriteLine($"{nameof(AwnService)} NewState " + MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF.ToString());
                    AwnReInit();
                    break;
                case AwnServiceState.LoggedIn:
                    // Process_LoggedIn runs before the state becomes LoggedIn, so it still sees
                    // Connected as the current state.
                    Process_LoggedIn();
                    MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF = AwnServiceState.LoggedIn;
                    PEKMLGNLCBOBKIGPKHHHANCAOHNJCGANLKCJ.WriteLine($"{nameof(AwnService)} NewState " + MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF.ToString());
                    break;
                default:
                    // Events with no case leave the state unchanged and are only logged.
                    PEKMLGNLCBOBKIGPKHHHANCAOHNJCGANLKCJ.WriteLine($"{nameof(AwnService)} In State " + MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF.ToString() + " not handled: " + e.ToString());
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnStateChanged_DataWaiting(AwnServiceState e)
        {
            PEKMLGNLCBOBKIGPKHHHANCAOHNJCGANLKCJ.WriteLine($"{nameof(AwnService)} DataWaiting recv " + e.ToString());
            switch (e)
            {
                case AwnServiceState.Connected:
                    // Process_Connected runs before the state is set, so it still sees the
                    // previous state.
                    Process_Connected();
                    MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF = AwnServiceState.Connected;
                    PEKMLGNLCBOBKIGPKHHHANCAOHNJCGANLKCJ.WriteLine($"{nameof(AwnService)} NewState " + MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF.ToString());
                    break;
                case AwnServiceState.LoggedIn:
                    MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF = AwnServiceState.LoggedIn;
                    PEKMLGNLCBOBKIGPKHHHANCAOHNJCGANLKCJ.WriteLine($"{nameof(AwnService)} NewState " + MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF.ToString());
                    break;
                case AwnServiceState.ConnectionLost:
                    // As in the other handlers, ConnectionLost does not set the state before the
                    // log line; AwnReInit runs first and the log shows whatever state it leaves
                    // behind.
                    AwnReInit();
                    PEKMLGNLCBOBKIGPKHHHANCAOHNJCGANLKCJ.WriteLine($"{nameof(AwnService)} NewState " + MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF.ToString());
                    break;
                default:
                    PEKMLGNLCBOBKIGPKHHHANCAOHNJCGANLKCJ.WriteLine($"{nameof(AwnService)} In State " + MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF.ToString() + " not handled: " + e.ToString());
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnStateChanged_LoggedIn(AwnServiceState e)
        {
            PEKMLGNLCBOBKIGPKHHHANCAOHNJCGANLKCJ.WriteLine($"{nameof(AwnService)} LoggedIn recv " + e.ToString());
            switch (e)
            {
                case AwnServiceState.DataWaiting:
                    // Both flags change around the switch to DataWaiting: one is cleared before
                    // the state change and one is set after the log line.
                    DFHPKMCLEJMBJOOGALFPNGGKLCMPNOCFOKJA = false;
                    MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF = AwnServiceState.DataWaiting;
                    PEKMLGNLCBOBKIGPKHHHANCAOHNJCGANLKCJ.WriteLine($"{nameof(AwnService)} NewState " + MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF.ToString());
                    AJKKPFDHDANGHABHKPKPGLGOJJBDMDBELFLN = true;
                    break;
                case AwnServiceState.ConnectionLost:
                    AwnReInit();
                    PEKMLGNLCBOBKIGPKHHHANCAOHNJCGANLKCJ.WriteLine($"{nameof(AwnService)} NewState " + MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF.ToString());
                    break;
                case AwnServiceState.Connected:
                    Process_Connected();
                    MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF = AwnServiceState.Connected;
                    PEKMLGNLCBOBKIGPKHHHANCAOHNJCGANLKCJ.WriteLine($"{nameof(AwnService)} NewState " + MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF.ToString());
                    break;
                default:
                    PEKMLGNLCBOBKIGPKHHHANCAOHNJCGANLKCJ.WriteLine($"{nameof(AwnService)} In State " + MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF.ToString() + " not handled: " + e.ToString());
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnStateChanged_NotConnected(AwnServiceState e)
        {
            PEKMLGNLCBOBKIGPKHHHANCAOHNJCGANLKCJ.WriteLine($"{nameof(AwnService)} NotConnected recv " + e.ToString());
            // While inactive, every event in NotConnected is logged and ignored, including a
            // repeat NotConnected, so no deinit or connect happens.
            if (!Active)
            {
                PEKMLGNLCBOBKIGPKHHHANCAOHNJCGANLKCJ.WriteLine($"{nameof(AwnService)} Inactive, State " + MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF.ToString() + " not handled: " + e.ToString());
                return;
            }
            switch (e)
            {
                case AwnServiceState.NotConnected:
                    AwnDeinit();
                    break;
                case AwnServiceState.Connected:
                    BKNJEKAICGNLGLNPECJKFLCCPGEDLDFHIPMM.Connect();
                    if (NEJLCHOIKGJLMJNKPIPFBMDAJMHBFEGPDEOF == null)
                    {
                        Socket_Create();
                        // With no socket yet, the state stays NotConnected and nothing after this
                        // runs; the socket is created first and the Connected event is handled
                        // again later.
                        return;
                    }
                    Connection_Established();
                    // The state must be Connected before the LoginCycle call below, because that
                    // nested dispatch switches on the current state.
                    MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF = AwnServiceState.Connected;
                    PEKMLGNLCBOBKIGPKHHHANCAOHNJCGANLKCJ.WriteLine($"{nameof(AwnService)} NewState " + MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF.ToString());
                    if (HJAOJJBGKOFDFENDHBPMDEFAGFKCAHFAIAGP || NEBDGJMDIDKBPLJNHJEBKIAABPHMINFNGCCP)
                    {
                        if (!ConnectOnActive())
                        {
                            HJAOJJBGKOFDFENDHBPMDEFAGFKCAHFAIAGP = false;
                            // LoginCycle re-enters AwnMediator_StateChanged on the same thread
                            // while the lock is still held; Monitor is reentrant, so this runs at
                            // once, and the current state is already Connected, so LoggedIn is
                            // dispatched to OnStateChanged_Connected.
                            LoginCycle(AwnServiceState.LoggedIn);
                        }
                    }
                    // ConnectOnActive is asked again here after the login branch, so its result
                    // can differ from the check above it.
                    if (ConnectOnActive())
                    {
                        Connection_Connect();
                    }
                    else
                    {
                        GHHLEALPHDNGPMKOOIFBMICDIJJKDAMMLPID = true;
                    }
                    break;
                case AwnServiceState.Broadcast:
                    MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF = AwnServiceState.Broadcast;
                    PEKMLGNLCBOBKIGPKHHHANCAOHNJCGANLKCJ.WriteLine($"{nameof(AwnService)} NewState " + MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF.ToString());
                    // The state becomes Broadcast whether or not the flag is set; the flag only
                    // decides if Broadcast is sent.
                    if (BPPKIIINCDJDOMNELFKEHCBPBCGNNIMDCJFD)
                    {
                        BKNJEKAICGNLGLNPECJKFLCCPGEDLDFHIPMM.Broadcast();
                    }
                    break;
                default:
                    PEKMLGNLCBOBKIGPKHHHANCAOHNJCGANLKCJ.WriteLine($"{nameof(AwnService)} In State " + MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF.ToString() + " not handled: " + e.ToString());
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AwnMediator_StateChanged(AwnServiceState e)
        {
            bool lockTaken = false;
            try
            {
                // Monitor.Enter with the ref flag sets lockTaken only once the lock is really
                // held, so the finally block exits only a lock this call owns, even if an
                // exception hits mid-acquire.
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Events are routed by the current state, not by the event, so the same event can
                // mean different work or nothing at all. In ConnectionLost every event is only
                // logged and dropped.
                switch (MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF)
                {
                    case AwnServiceState.ConnectionLost:
                        PEKMLGNLCBOBKIGPKHHHANCAOHNJCGANLKCJ.WriteLine($"{nameof(AwnService)} ConnectionLost recv " + e.ToString());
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
                        PEKMLGNLCBOBKIGPKHHHANCAOHNJCGANLKCJ.WriteLine($"{nameof(AwnService)} Unknown State " + MHDNLFGBAGGBJGFKFDBPIGADJDAMLCNLIHAF.ToString() + " for " + e.ToString());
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoginCycle(AwnServiceState e)
        {
            AwnMediator_StateChanged(e);
        }
    }
}
