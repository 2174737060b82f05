/*
 * Runs the live side of AwnService: it splits received buffers into data chunks, builds the send
 * and receive helpers over the socket, and starts and stops the service. Each incoming buffer is
 * copied and read chunk by chunk. Every chunk carries this service's DId and DLoc and is passed to
 * SendObject once it reads. StartService passes a gate and, for non-standard unexpired licences, a
 * DId prefix check that arms a one-shot timer. It then marks the service started under the
 * instance lock and reports a state. StopService takes the same lock to stop the timer, log out
 * when needed and clear started.
 */
using System;
using System.Threading;
using System.Net.Sockets;
using System.ComponentModel;
using CyneRa.PelleRio.Interfaces;
using System.Runtime.CompilerServices;
using CyneRa.PelleRio.Internal;
using PelleRio.Net.Internal;

namespace CyneRa.PelleRio
{
    public sealed partial class AwnService : Component, ISupportInitialize, IAwnService
    {
        /// <summary>
        /// Reads chunks until the stream position reaches its length; a chunk that fails ReadChunk
        /// is logged but not forwarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnReceivedMessage(IAwnSend e)
        {
            // When this check with 228 returns true, the message is dropped before any bytes are
            // read.
            if (HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.IDMDBGHABEGNJENGMBFJGOOJFBPHEEFPHEKL(228))
            {
                return;
            }
            // This cast sits outside the try, so a Data object that is not an AwnMemory throws
            // InvalidCastException to the caller.
            byte[] data = ((AwnMemory)e.Data).MemoryData.ToArray();
            try
            {
                using (var ms = new System.IO.MemoryStream(data))
                {
                    while (ms.Position < ms.Length)
                    {
                        // The header gets this service's DId and DLoc before ReadChunk fills in
                        // the rest from the stream.
                        var h = new CyneRa.PelleRio.Internal.DataChunk()
                        {
                            Header =
                            {
                                DId = header.DId,
                                DLoc = header.DLoc
                            }
                        };
                        if (h.ReadChunk(ms))
                        {
                            debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(900) + h);
                            SendObject(h);
                        }
                        else
                        {
                            debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(1168) + h);
                        }
                    }
                }
            }
            catch (System.IO.IOException ex)
            {
                // An IOException ends work on this buffer; chunks sent before it stay sent and the
                // remaining bytes are dropped.
                debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(1160) + ex.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartThreads()
        {
            try
            {
                // Receiver and transmitter share this one stream; passing false for ownsSocket
                // means disposing the stream leaves the socket open.
                NetworkStream ns = new NetworkStream(socket, System.IO.FileAccess.ReadWrite, false);
                // When ConnectOnActive() returns true, no receiver is built and receiver is set to
                // null.
                receiver = (!ConnectOnActive() ? new AwnStreamReceiver(this, ns, debug) : null);
                transmitter = new ObjectSender(this, ns, sendWorker, debug);
            }
            catch (System.IO.IOException e)
            {
                // Only the message is logged, so receiver and transmitter keep whatever values
                // they held before the throw.
                debug.WriteLine(e.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartService()
        {
            // Start is skipped entirely when this check with 232 returns false.
            if (!HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.IDMDBGHABEGNJENGMBFJGOOJFBPHEEFPHEKL(232))
            {
                return;
            }
            // EndInit starts a service that was set Active while initializing: the licence is
            // checked here too.
            if (license == null)
                license = LicenseValidator.Validate(typeof(AwnService), this);
            bool success = true;
            // Standard or expired licences skip the DId check and go straight to starting.
            if (!license.IsStandard && !license.IsExpired)
            {
                if (DId.StartsWith(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(1172)))
                {
                    if (timer == null)
                    {
                        // The timer is built once and reused; 960000 ms is 16 minutes, and with
                        // AutoReset false it calls OnTimeoutElapsed once.
                        timer = new System.Timers.Timer(960000D);
                        timer.Elapsed += OnTimeoutElapsed;
                    }
                    // Stopping before starting restarts the countdown at the full 16 minutes on
                    // every start.
                    timer.Stop();
                    timer.AutoReset = false;
                    timer.Start();
                }
                else
                {
                    // A DId without the prefix raises a fatal error and leaves started unchanged.
                    success = false;
                    RaiseFatal(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(1176));
                }
            }
            if (!success)
            {
                return;
            }
            // StopService takes the same lock, so started and loginPending change together.
            lock (this)
            {
                started = true;
                loginPending = loginOnActive;
                debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(1180));
            }
            StartDiscoveryOrConnect();
            // With a null or empty Address, state becomes Broadcast and Connected is reported;
            // otherwise Connected is reported only if state was already Broadcast, else
            // ConnectionLost.
            if (string.IsNullOrEmpty(Address))
            {
                state = AwnServiceState.Broadcast;
            }
            ReportState(state == AwnServiceState.Broadcast ? AwnServiceState.Connected : AwnServiceState.ConnectionLost);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string StateString(AwnServiceState state)
        {
            // Any state not listed falls to the default text.
            switch (state)
            {
                case AwnServiceState.Broadcast:
                    return HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(1184);
                case AwnServiceState.NotConnected:
                    return HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(1188);
                case AwnServiceState.Connected:
                    return HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(1192);
                case AwnServiceState.ConnectionLost:
                    return HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(1196);
                case AwnServiceState.DataWaiting:
                    return HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(1200);
                case AwnServiceState.LoggedIn:
                    return HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(1204);
                default:
                    return HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(1208);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StopService()
        {
            lock (this)
            {
                // DisableOnLogout is false while Logout runs here and is restored afterwards, so
                // the stored setting survives the stop.
                bool disable = DisableOnLogout;
                if (timer != null)
                {
                    timer.Stop();
                }
                DisableOnLogout = false;
                // The >= test compares enum values, so Logout runs for ConnectionLost and every
                // state declared after it.
                if (_loggedIn && state >= AwnServiceState.ConnectionLost)
                {
                    Logout();
                }
                DisableOnLogout = disable;
                started = false;
            }
            // The state is reported after the lock is released.
            ReportState(AwnServiceState.NotConnected);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        ~AwnService()
        {
            // Passing false tells Dispose it is running from the finalizer.
            Dispose(false);
        }
    }
}
