/*
 * Reads framed objects from a stream on a dedicated background thread, loading a header each loop
 * and dispatching on its id to read a message, a send or a data chunk. A send carrying file data
 * switches the receiver into file mode. In file mode it answers with a ready object and writes
 * every following chunk into a memory buffer or a temporary file, until a chunk flagged End hands
 * the finished send to the service. Echo sends are written back with a Delete operation instead of
 * being forwarded. Socket, end-of-stream, I/O and not-supported failures mark the receiver
 * inactive, which closes the stream, and report the disconnect to the service.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Exceptions;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.PelleRio.Internal
{
    /// <summary>
    /// Each instance owns one receive thread, started by the constructor, so the service must
    /// already be set up: the thread name reads its DId and DLoc.
    /// </summary>
    internal sealed class AwnStreamReceiver
    {
        private readonly AwnDebug _debug;
        private readonly Stream _stream;
        private readonly AwnService _service;
        /// <summary>
        /// Volatile because the receive loop reads it while other threads may clear it through
        /// IsActive.
        /// </summary>
        private volatile bool _m_active;
        private AwnHeader? _header;
        private AwnMessage? _message;
        private AwnReady? _ready;
        /// <summary>
        /// True from BeginFileReceive until CompleteFileReceive; only then are SeqId headers read
        /// as data chunks, otherwise they are just logged.
        /// </summary>
        private bool _receivingFile;
        /// <summary>
        /// A MemoryStream when the service uses memory, otherwise a BufferedStream over a temp
        /// file; null if creating the file failed, and then chunks are still read but not stored.
        /// </summary>
        private Stream? _fileStream;
        private AwnSend? _send;
        private Thread? _thread;

        /// <summary>Starts the receive thread on the stream.</summary>
        internal AwnStreamReceiver(AwnService service, Stream stream, AwnDebug debug)
        {
            _service = service;
            _stream = stream;
            _debug = debug;
            _m_active = true;
            StartReceiveThread();
        }

        /// <summary>
        /// Setting true, or setting the current value, only stores it. Setting false closes the
        /// stream so that a read blocked on the receive thread fails and the loop can end, then
        /// waits up to 500 ms for that thread.
        /// </summary>
        internal bool IsActive
        {
            get
            {
                return _m_active;
            }
            set
            {
                if (_m_active == value)
                {
                    return;
                }

                _m_active = value;
                if (value)
                {
                    return;
                }

                try
                {
                    _stream.Close();
                }
                catch (Exception e2)
                {
                    _debug.WriteLine("[1] PelleRio: " + _thread.Name + " disconnect: " + e2.Message);
                }

                _thread.Join(500);
            }
        }

        /// <summary>
        /// The file stream is closed before use; in memory mode its buffer is wrapped as the send's
        /// data. _receivingFile is cleared in finally so later SeqId headers are not taken as file
        /// data, and the send is forwarded even when closing threw an IOException.
        /// </summary>
        private void CompleteFileReceive()
        {
            try
            {
                if (_fileStream != null)
                {
                    _fileStream.Close();
                    _fileStream.Dispose();
                }

                if (_service.UseMemory)
                {
                    AwnMemory awnMemory = new AwnMemory((MemoryStream)_fileStream);
                    _send.Data = awnMemory;
                }
            }
            catch (IOException ex)
            {
                _debug.WriteLine("[2] PelleRio: RecieveFile Stream Exception " + ex.Message);
            }
            finally
            {
                _receivingFile = false;
            }

            _service.OnStreamReceived(_send);
        }

        /// <summary>
        /// Produces names like "PelleRio-" plus a new GUID plus ".sev", so concurrent receives in
        /// one directory get distinct files.
        /// </summary>
        private string CreateTempFileName()
        {
            return "PelleRio-" + Guid.NewGuid().ToString() + ".sev";
        }

        /// <summary>
        /// Like the socket and not-supported handlers, this deactivates the receiver and always
        /// notifies the service.
        /// </summary>
        private void OnEndOfStream(EndOfStreamException e)
        {
            _debug.WriteLine("[3] PelleRio: Receive Exception " + e.Message);
            IsActive = false;
            _service?.HandleDisconnect();
        }

        private void OnIOException(IOException e)
        {
            _debug.WriteLine("[4] PelleRio: Send IOException: " + e.Message + " (InnerException: " +
                             ((e.InnerException != null) ? e.InnerException.Message : string.Empty));
            // The previous state is captured so the service hears of the disconnect only if this
            // call is the one that ended the connection.
            bool wasActive = IsActive;
            IsActive = false;
            if (_service != null && wasActive)
            {
                _service.HandleDisconnect();
            }
        }

        private void OnNotSupported(NotSupportedException e)
        {
            _debug.WriteLine("[5] PelleRio: Send NotSupportedException: " + e.Message);
            IsActive = false;
            _service?.HandleDisconnect();
        }

        private void OnSocketException(SocketException e)
        {
            _debug.WriteLine("[6] PelleRio: RecieveMethod SocketException:" + e.Message);
            IsActive = false;
            _service?.HandleDisconnect();
        }

        /// <summary>
        /// SeqId is accepted only during a file receive. Outside that mode, and for any other id,
        /// the header is only logged and no payload is read.
        /// </summary>
        private void HandleHeader()
        {
            switch (_header!.Id)
            {
                case AwnHeaderId.SeqId:
                    if (_receivingFile)
                    {
                        ReceiveDataStream();
                        return;
                    }

                    break;
                case AwnHeaderId.MessageId:
                    ReceiveMessage();
                    return;
                case AwnHeaderId.SendId:
                    ReceiveSend();
                    return;
            }

            _debug.WriteLine("[7] PelleRio: Unhandled echo " + _header?.ToString());
        }

        /// <summary>
        /// The listed reference ids either start a file receive or go straight to the service. A
        /// non-Delete echo is reflected to the peer and not forwarded, while a Delete echo is
        /// forwarded. Reference ids not listed are dropped without a log entry.
        /// </summary>
        private void HandleSend()
        {
            switch (_send!.Reference.Id)
            {
                case AwnReferenceId.VehicleType:
                case AwnReferenceId.Customer:
                case AwnReferenceId.LicensePlate:
                case AwnReferenceId.VehicleIdentificationNumber:
                case AwnReferenceId.Order:
                case AwnReferenceId.Config:
                case AwnReferenceId.LiveStream:
                case AwnReferenceId.Remote:
                case AwnReferenceId.Config2:
                case AwnReferenceId.Install:
                    if (_send.DataType == AwnDataType.File)
                    {
                        BeginFileReceive();
                        return;
                    }

                    ForwardSend();
                    return;
                case AwnReferenceId.TimeSync:
                    LogFileStreamClosed();
                    ForwardSend();
                    return;
                case AwnReferenceId.Echo:
                    if (_send.Operation == AwnOperation.Delete)
                    {
                        ForwardSend();
                        return;
                    }

                    try
                    {
                        // The same object is changed to Delete before it is written back, so the
                        // peer can see it as the reply.
                        _send.Operation = AwnOperation.Delete;
                        WriteObject(_send);
                    }
                    catch (AwnIllegalOperationException ex)
                    {
                        _debug.WriteLine("[16] PelleRio: Caught exception: " + ex.Message);
                    }
                    catch (AwnIllegalNumberException ex2)
                    {
                        _debug.WriteLine("[16] PelleRio: Caught exception: " + ex2.Message);
                    }

                    return;
            }
        }

        /// <summary>
        /// A chunk that fails to load is logged but its data is still written to the file stream. A
        /// chunk flagged End finishes the file; any other chunk is acknowledged with a ready object
        /// so the peer sends the next one.
        /// </summary>
        private void ReceiveDataStream()
        {
            DataChunk dataStream = new DataChunk
            {
                Header = _header!
            };
            try
            {
                if (dataStream.LoadFromStream(_stream, false))
                {
                    _debug.WriteLine("[11] PelleRio: DataStream.New successful " + dataStream.ToString());
                }
                else
                {
                    _debug.WriteLine("[12] PelleRio: DataStream.New fail " + dataStream.ToString(), true);
                }

                if (_fileStream != null)
                {
                    dataStream.WriteData(_fileStream);
                    _fileStream.Flush();
                }

                if (dataStream.GetCompression() == DataChunkFlag.End)
                {
                    CompleteFileReceive();
                }
                else
                {
                    SendReady();
                }
            }
            catch (SocketException e)
            {
                OnSocketException(e);
            }
            catch (EndOfStreamException e2)
            {
                OnEndOfStream(e2);
            }
            catch (IOException e3)
            {
                OnIOException(e3);
            }
            catch (AwnIllegalNumberException ex)
            {
                _debug.WriteLine("[13] PelleRio RecieveDataStreamMethod Exception: " + ex.Message);
            }
            catch (NotSupportedException e4)
            {
                OnNotSupported(e4);
            }
        }

        /// <summary>
        /// The message body follows the header already read; it is forwarded only if loading it
        /// does not throw.
        /// </summary>
        private void ReceiveMessage()
        {
            _message = new AwnMessage
            {
                Header = _header!
            };
            try
            {
                _message.LoadFromStream(_stream, false);
                ForwardMessage();
            }
            catch (SocketException e)
            {
                OnSocketException(e);
            }
            catch (EndOfStreamException e2)
            {
                OnEndOfStream(e2);
            }
            catch (IOException e3)
            {
                OnIOException(e3);
            }
            catch (NotSupportedException e4)
            {
                OnNotSupported(e4);
            }
        }

        /// <summary>
        /// Loading the send and routing it are in one try, so failures while starting a file
        /// receive or writing an echo reply also end here.
        /// </summary>
        private void ReceiveSend()
        {
            _send = new AwnSend
            {
                Header = _header!
            };
            try
            {
                _send.LoadFromStream(_stream, false);
                HandleSend();
            }
            catch (SocketException e)
            {
                OnSocketException(e);
            }
            catch (EndOfStreamException e2)
            {
                OnEndOfStream(e2);
            }
            catch (IOException e3)
            {
                OnIOException(e3);
            }
            catch (AwnIllegalNumberException ex)
            {
                _debug.WriteLine("[14] PelleRio: Recieve Send Exception: " + ex.Message);
            }
            catch (NotSupportedException e4)
            {
                OnNotSupported(e4);
            }
        }

        /// <summary>
        /// Every iteration reads one header and its payload on this thread, so the header, send and
        /// file fields are never touched concurrently by the loop.
        /// </summary>
        private void ReceiveMethod()
        {
            _debug.WriteLine("[17] PelleRio: " + _thread.Name);

            try
            {
                while (IsActive)
                {
                    _header = new AwnHeader();
                    try
                    {
                        _debug.WriteLine("[18] PelleRio: RecieveMethod : Recieving header ");
                        if (!_header!.LoadFromStream(_stream))
                        {
                            // Assigned directly instead of through IsActive, so this thread skips
                            // the setter's close and join; finally still closes the stream.
                            _m_active = false;
                            _debug.WriteLine("[19] PelleRio: RecieveMethod : Header.Load failed ");
                            _service?.HandleDisconnect();
                        }
                        else
                        {
                            _debug.WriteLine("[20] PelleRio: RecieveMethod Successful: Header.Load " + _header?.ToString() +
                                             " ");
                            HandleHeader();
                        }
                    }
                    catch (SocketException e)
                    {
                        OnSocketException(e);
                    }
                    catch (EndOfStreamException e2)
                    {
                        OnEndOfStream(e2);
                    }
                    catch (IOException e3)
                    {
                        OnIOException(e3);
                    }
                    catch (NotSupportedException e4)
                    {
                        OnNotSupported(e4);
                    }
                }
            }
            catch (ThreadAbortException ex)
            {
                _debug.WriteLine(ex.Message + " " + ex.ExceptionState);
                // Cancels the abort so the finally block can close the stream and log normally.
                Thread.ResetAbort();
                _m_active = false;
            }
            catch (ObjectDisposedException ex2)
            {
                _debug.WriteLine(ex2.Message);
            }
            finally
            {
                try
                {
                    _stream.Close();
                    _debug.WriteLine("[25] PelleRio: RecieveMethod: Stream Closed");
                }
                catch (IOException ex3)
                {
                    _debug.WriteLine("[26] PelleRio: Stream Exception " + ex3.Message);
                }
                catch (ObjectDisposedException ex4)
                {
                    _debug.WriteLine("[27] PelleRio: ObjectDisposedException Exception " + ex4.Message);
                }

                _debug.WriteLine("[28] PelleRio: Thread Ended");
                // Usually already false by here, and then the setter returns at once.
                IsActive = false;
            }
        }

        /// <summary>
        /// The ready object is built on first use and reused; only its header time changes on each
        /// call.
        /// </summary>
        private void SendReady()
        {
            if (_ready == null)
            {
                _ready = new AwnReady(_service.Ready)
                {
                    Repeat = AwnRepeat.Last,
                    RepeatSince = (DateTime)new AwnDateTime(AwnDateTimeType.NotUsed)
                };
            }

            _ready.Header.Time = new AwnDateTime(DateTime.Now);
            WriteObject(_ready);
        }

        /// <summary>
        /// Writes go to the same stream the loop reads from, and the flush sends the object before
        /// the next read.
        /// </summary>
        private void WriteObject(IAwnObject e)
        {
            e.SaveToStream(_stream, true);
            _stream.Flush();
        }

        private void LogFileStreamClosed()
        {
            _debug.WriteLine("[41] PelleRio: RecieveFile Stream Closed");
        }

        /// <summary>
        /// The ready goes out before the target stream exists; the next chunk is read on this same
        /// thread only after this method returns.
        /// </summary>
        private void BeginFileReceive()
        {
            _receivingFile = true;
            SendReady();
            try
            {
                if (_service.UseMemory)
                {
                    _fileStream = new MemoryStream(8192);
                }
                else
                {
                    // An unset or missing temp directory falls back to the system temp path, and
                    // the choice is stored on the service for later receives.
                    if (string.IsNullOrEmpty(_service.TempDir) || !Directory.Exists(_service.TempDir))
                    {
                        _service.TempDir = Path.GetTempPath();
                    }

                    string e = _service.TempDir + Path.DirectorySeparatorChar + CreateTempFileName();
                    FileStream r = new FileStream(e, FileMode.Create);
                    _fileStream = new BufferedStream(r);
                    ((AwnFile)_send!.Data!).FileName = e;
                    _debug.WriteLine("[42] PelleRio: RecieveFile Stream Created: " + e);
                }
            }
            catch (IOException ex)
            {
                _debug.WriteLine(ex.Message);
                // After a failure file mode stays on, so later chunks are read but discarded until
                // the End chunk.
                _fileStream?.Dispose();
                _fileStream = null;
            }
        }

        private void StartReceiveThread()
        {
            // A background thread, so an open connection does not keep the process alive.
            _thread = new Thread(ReceiveMethod)
            {
                Name = "RecieveMethod_" + _service.DId + "_" + _service.DLoc,
                IsBackground = true
            };
            _thread.Start();
        }

        private void ForwardSend()
        {
            _service.OnStreamReceived(_send!);
        }

        private void ForwardMessage()
        {
            _service.OnMessage(_message!);
        }
    }
}
