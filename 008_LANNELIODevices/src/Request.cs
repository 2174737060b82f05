/*
 * Tracks one request/response exchange with the device. Do blocks on doneEvent until a final
 * status or a timeout, while Interpret is fed received packets, stores the matching reply and
 * moves Status forward. The Status setter signals doneEvent on a final status and on every
 * IN_PROGRESS reply; in the latter case timeReset tells WaitForReceives to reset the event and
 * wait again with the full timeout. Once DONE, ERROR, TIMEOUT or ABORTED is reached, later status
 * changes are ignored. A timeout stores a RequestTimeoutException as Error, and Cancel marks the
 * request ABORTED.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using LANNELIO.Devices.Properties;
using System.Diagnostics;
using System.Text;

namespace LANNELIO.Devices
{
    public class Request
    {
        public StreamPacket RequestPacket { get; protected set; }
        public StreamPacket ResultPacket { get; protected set; }
        private string RequestId { get; }

        public string ProgressMessage { get; protected set; } = "";

        private ERequestStatus _status = ERequestStatus.NEW;
        /// <summary>
        /// Changes are made under statusLock. StatusChanged is raised after leaving the lock, and
        /// only when a change was accepted.
        /// </summary>
        public ERequestStatus Status
        {
            get => _status;
            protected set
            {
                var raiseEvent = false;

                lock (statusLock)
                {
                    // Each IN_PROGRESS reply counts, so that each one restarts the timeout.
                    if (value != Status || value == ERequestStatus.IN_PROGRESS)
                    {
                        // A final status is never replaced; the attempt is only logged.
                        if (HasFinalStatus)
                        {
                            Console.WriteLine("FAILED! " + RequestPacket.Type + " status already final!");
                            return;
                        }

                        _status = value;
                        Console.WriteLine($"{RequestPacket.Type}\tSTATUS: {value} (ID={RequestId})");

                        raiseEvent = true;
                        if (value == ERequestStatus.IN_PROGRESS)
                        {
                            timeReset = true;
                            doneEvent.Set();
                        }

                        if (HasFinalStatus)
                            doneEvent.Set();
                    }
                }


                if (raiseEvent)
                    StatusChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Stays null until an OK reply has been interpreted.
        /// </summary>
        public byte[] ResultData => ResultPacket?.Data;
        public Exception Error { get; protected set; } = null;
        public bool IsCompleted
        {
            get { return _isCompleted; }
            // Raises CompletedChanged on every change and logs the elapsed time when the stopwatch
            // ran.
            protected set
            {
                if (_isCompleted != value)
                {
                    _isCompleted = value;
                    if (_isCompleted)
                    {
                        long measuredTime = -1;
                        if (stopwatch != null)
                        {
                            stopwatch.Stop();
                            measuredTime = stopwatch.ElapsedMilliseconds;
                        }
                        Console.WriteLine(RequestPacket.Type + "\tCOMPLETED (ID=" + RequestId + ") " + (measuredTime > -1 ? "(" + measuredTime.ToString("N") + "ms)" : ""));
                    }

                    CompletedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler StatusChanged;
        public event EventHandler CompletedChanged;

        private Boolean _isCompleted = false;
        protected Stopwatch stopwatch;
        protected ManualResetEvent doneEvent = new ManualResetEvent(false);

        private object doLock = new object();
        private object cancelLock = new object();
        private object statusLock = new object();
        /// <summary>
        /// Replaced by the argument of Do, so it becomes -1 (wait without limit) when Do is called
        /// without one.
        /// </summary>
        public int TimeoutMs { get; private set; } = 5000;

        private bool EnableDebugOutput { get; set; } = true;

        protected const int ETH_TIMEOUT = 2000;
        private bool timeReset = false;
        /// <summary>
        /// These statuses end waiting and block further status changes.
        /// </summary>
        private bool HasFinalStatus => Status == ERequestStatus.DONE || Status == ERequestStatus.ERROR || Status == ERequestStatus.TIMEOUT || Status == ERequestStatus.ABORTED;

        public Request(StreamPacket requestPacket)
        {
            // A short random ID used only in the log lines.
            RequestId = Guid.NewGuid().ToString("N").Substring(0, 6);
            RequestPacket = requestPacket ?? throw new ArgumentNullException(nameof(requestPacket));
            Console.WriteLine(requestPacket.Type + "\tSTARTED (ID=" + RequestId + ")");
        }

        /// <summary>
        /// doLock serialises concurrent calls, and once the request is completed later calls return
        /// at once. IsCompleted is set whether the wait ended by reply, error, abort or timeout.
        /// </summary>
        public virtual void Do(int timeoutMs = -1)
        {
            lock (doLock)
            {
                if (IsCompleted)
                    return;

                TimeoutMs = timeoutMs;

                if (EnableDebugOutput)
                {
                    stopwatch = new Stopwatch();
                    stopwatch.Start();
                }

                WaitForReceives(timeoutMs);
                IsCompleted = true;
            }
        }

        public Task DoAsync(int timeoutMs = -1)
        {
            return Task.Run(() => { Do(timeoutMs); });
        }

        /// <summary>
        /// Has no effect after completion; otherwise it wakes any waiter and marks the request
        /// ABORTED.
        /// </summary>
        public virtual void Cancel()
        {
            lock (cancelLock)
            {
                if (IsCompleted)
                    return;

                timeReset = false;
                doneEvent.Set();
                Status = ERequestStatus.ABORTED;
            }
        }

        /// <summary>
        /// Matches replies by packet type only. Returns true when this request consumed the packet.
        /// Returns false for other types, after completion, or when decoding the payload throws, in
        /// which case Status becomes ERROR with that exception. Replies arriving after a final
        /// status are consumed but change nothing.
        /// </summary>
        public Boolean Interpret(StreamPacket packet)
        {
            if (IsCompleted)
                return false;

            if (packet.Type == RequestPacket.Type)
            {
                try
                {
                    if (!HasFinalStatus)
                        switch (packet.Status)
                        {
                            case EPacketStatus.OK:
                                ResultPacket = packet;
                                Status = ERequestStatus.DONE;
                                break;
                            case EPacketStatus.ERROR:
                                ResultPacket = null;
                                // The error reply's payload is read as an ASCII message, limited
                                // to DataSize bytes.
                                Error = new Exception(Encoding.ASCII.GetString(packet.Data, 0, (int)packet.DataSize));
                                Status = ERequestStatus.ERROR;
                                break;
                            case EPacketStatus.IN_PROGRESS:
                                Status = ERequestStatus.IN_PROGRESS;
                                ProgressMessage = Encoding.ASCII.GetString(packet.Data, 0, (int)packet.DataSize);
                                break;
                            case EPacketStatus.ABORT:
                                Status = ERequestStatus.ABORTED;
                                break;
                        }
                }
                catch (Exception e)
                {
                    Status = ERequestStatus.ERROR;
                    Error = e;
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each pass waits up to timeoutMs. An IN_PROGRESS reply wakes it with timeReset set, so
        /// the event is reset and a new full wait begins. With 5000 ms and a progress reply after
        /// 4000 ms, the deadline moves to 9000 ms after the start. Returns false only on timeout.
        /// </summary>
        protected Boolean WaitForReceives(Int32 timeoutMs = -1)
        {
            var wait = true;

            do
            {
                wait = Wait(timeoutMs);

                if (!wait)
                    break;

                // Check is there a final status or the wait runs in timeout
                lock (statusLock)
                {
                    if (HasFinalStatus)
                        break;
                    // Timesout resetted
                    if (timeReset)
                    {
                        timeReset = false;
                        doneEvent.Reset();
                    }
                }

            } while (true);

            if (!wait)
            {
                Error = new RequestTimeoutException(ErrorStrings.REQUEST_TIMEOUT + " (" + RequestPacket.Type + ")");
                Status = ERequestStatus.TIMEOUT;
            }

            return wait;
        }

        public Boolean Wait(int timeoutMs = -1)
        {
            return doneEvent.WaitOne(timeoutMs);
        }

        public override string ToString()
        {
            var typeStr = RequestPacket != null ? RequestPacket.Type.ToString() : "-";
            return $"{nameof(Request)} {{ type: {typeStr}; status: {Status} }}";
        }
    }
}
