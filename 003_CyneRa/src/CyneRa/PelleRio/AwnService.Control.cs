/*
 * Handles the service's connection life cycle: it checks settings, finishes an asynchronous
 * connect, tears down the socket and locks on disconnect or timeout, and raises events. Event
 * raising is deferred: pending flags record what happened, and FireEvents later raises each
 * flagged event once, logging any exception a handler throws. Connected and data-received events
 * are posted through SynchronizationContext when one is set, and are otherwise invoked on the
 * calling thread. After a connected event, queued sends are flushed: a login if needed, every
 * queued message, then a logout. In broadcast mode, a failed connect or a disconnect clears the
 * address and returns to the Broadcast state.
 */
#region REFS
using System;
using System.IO;
using System.Net.Sockets;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Threading;
using System.Collections;
using CyneRa.PelleRio.Exceptions;
using Timer = System.Timers.Timer;
using static System.String;
#endregion REFS
using CyneRa.PelleRio.Interfaces;
using CyneRa.PelleRio.Internal;

// ReSharper disable SpecifyACultureInStringConversionExplicitly
// ReSharper disable InconsistentNaming

namespace CyneRa.PelleRio
{
	public sealed partial class AwnService : Component, ISupportInitialize, IAwnService
	{
		#region METHODS

		#region (PRI) Output

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void OnServiceState(AwnServiceState vState)
		{
			// The state is set before FireEvents, so any flags it records are raised in this same
			// call.
			SetServiceState(vState);
            FireEvents();
        }
		#endregion (PRI) Output

		#region (PRI)(CON) Control

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void ValidateSettings()
		{
			// The checks run in a fixed order and the first failure throws, so only one problem is
			// reported per call.
			if (header.DId.Length == 0) throw new AwnIllegalServiceException(Strings.GetMessage(240));
			if (header.DLoc.Length == 0) throw new AwnIllegalServiceException(Strings.GetMessage(244));
			if (Address.Length == 0) throw new AwnIllegalServiceException(Strings.GetMessage(1088));
			// Only the pair NoSave with NoCreate is rejected; either value alone passes.
			if (loginRecord.DIQuality == AwnDIQuality.NoSave && loginRecord.DOQuality == AwnDOQuality.NoCreate) throw new AwnIllegalServiceException(Strings.GetMessage(1092));
			if (loginRecord.License.Length == 0) throw new AwnIllegalServiceException(Strings.GetMessage(1096));
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void CloseSocket()
		{
			try
			{
				if (socket != null)
				{
					socket.Shutdown(SocketShutdown.Both);
					socket.Close();
				}
			}
			catch (IOException)
			{
			}
			catch (SocketException)
			{
			}
			// Reached even after Shutdown or Close throws one of the two caught exceptions, so the
			// socket field is always cleared on those paths.
			socket = null;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void ReleaseLocks()
		{
            if (_stateLock != null && _stateLock.IsHeld())
            {
                // Each lock field is nulled whether or not the lock was held. The socket closes
                // between the two releases, while the socket lock is still held.
                _stateLock.Release(false);
            }
            _stateLock = null;
            CloseSocket();
            if (_socketLock != null && _socketLock.IsHeld())
            {
                _socketLock.Release(false);
            }
            _socketLock = null;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void ConnectCallback(IAsyncResult vResult)
		{
			// AsyncState carries the socket given when the connect began, so the connect is ended
			// on that same object.
			Socket vSocket = (Socket)vResult.AsyncState;
			try
			{
				vSocket.EndConnect(vResult);
				debug.WriteLine(Strings.GetMessage(1100));
				OnServiceState(AwnServiceState.Connected);
			}
			catch (Exception vException)
			{
				debug.WriteLine(Strings.GetMessage(1104));
				debug.WriteLine(vException.Message);
				CloseSocket();
				// In broadcast mode a failed connect drops the address and switches to Broadcast.
				// Otherwise only a state-changed event is flagged and the state is left as it was.
				if (_broadcastMode)
				{
					address = null;
					OnServiceState(AwnServiceState.Broadcast);
				}
				else
				{
					_statePending = true;
					FireEvents();
				}
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void RaiseFatal(string vText)
		{
            AwnMessage vAwnMessage = new AwnMessage
			{
				Text = vText,
				Severity = AwnMessageSeverity.Fatal,
				Number = 0
			};
			// The message is stored before OnError, so error handlers can read it from the sender.
			this.message = vAwnMessage;
			OnError(this);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void OnTimeoutElapsed(Object vSender, ElapsedEventArgs vArgs)
		{
			// The disconnect runs first, so state and locks are reset before the fatal error is
			// reported.
			HandleDisconnect();
			RaiseFatal(Strings.GetMessage(1108));
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void FireEvents()
		{
			if (_connectedPending)
			{
				// The flag is cleared before the handler runs, so a nested FireEvents call from a
				// handler does not raise the event twice.
				_connectedPending = false;
				try
				{
					RaiseConnected(this);
				}
				catch (Exception vException)
				{
					debug.WriteLine(Strings.GetMessage(1112) + vException);
				}
				// This runs even when the connected handler threw, because the catch only logs.
				FlushSendQueue();
			}
			if (_statePending)
			{
				_statePending = false;
				try
				{
					RaiseStateChanged(this);
				}
				catch (Exception vException)
				{
					debug.WriteLine(Strings.GetMessage(1116) + vException);
				}
			}
			if (_dataPending)
			{
				_dataPending = false;
				try
				{
					RaiseDataReceived(this);
				}
				catch (Exception vException)
				{
					debug.WriteLine(Strings.GetMessage(1120) + vException);
				}
			}
			if (_messagesPending)
			{
				_messagesPending = false;
				try
				{
					OnError(this);
				}
				catch (Exception vException)
				{
					debug.WriteLine(Strings.GetMessage(1124) + vException);
				}
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		internal void HandleDisconnect()
		{
			// HandleDisconnect does not call FireEvents itself. The flagged state change is raised
			// on a later FireEvents call.
			_statePending = true;
			state = AwnServiceState.NotConnected;
			if (_broadcastMode)
			{
				address = null;
				SetServiceState(AwnServiceState.Broadcast);
			}
			ReleaseLocks();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void FlushSendQueue()
		{
			// An empty queue returns before any login or logout. With three queued sends and no
			// login, this does Login, three Sends in queue order, then Logout.
			if (messageQueue.Count <= 0) return;
			if (_loggedIn == false)
			{
				Login();
			}
			while (messageQueue.Count > 0)
			{
				AwnSend vSend = messageQueue.Dequeue() as AwnSend;
				Send(vSend);
			}
			DisableOnLogout = true;
			Logout();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeService()
		{
			// Each instance takes the next instanceCount number for its debug writer.
			AwnDebug vAwnDebug = new AwnDebug(false, ++instanceCount, this);
			header = new AwnHeader();
			ready = new AwnReady();
			loginRecord = new AwnLinkRecord();
			logoffRecord = new AwnLinkRecord();
			_syncLock = new AwnTransport.SyncLock(vAwnDebug);
			_broadcastMode = true;
			_receiver = AwnTransport.Factory.CreateReceiver(vAwnDebug);
			_receiver.Received += new AwnTransport.ReceiveHandler(OnReceived);
			TempDir = null;
			debug = vAwnDebug;
			state = AwnServiceState.Broadcast;
			messageQueue = new Queue();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void RaiseConnected(Object vSender)
		{
			// Post returns at once and the handler runs later on the context. If Post throws
			// ObjectDisposedException, the connected event is dropped.
			if (SynchronizationContext != null)
			{
				try
				{
					SendOrPostCallback f = InvokeConnected;
					SynchronizationContext.Post(f, vSender);
				}
				catch (ObjectDisposedException)
				{
				}
			}
			else
			{
				InvokeConnected(vSender);
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void InvokeConnected(object obj)
		{
			ConnectEvent?.Invoke(obj, EventArgs.Empty);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void RaiseDataReceived(object vSender)
		{
			if (SynchronizationContext != null)
			{
				// Unlike RaiseConnected, an exception from Post here is not caught. It reaches
				// FireEvents, which logs it.
				SendOrPostCallback f = InvokeDataReceived;
				SynchronizationContext.Post(f, vSender);
			}
			else
			{
				InvokeDataReceived(vSender);
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void InvokeDataReceived(object vSender)
		{
			if (DataWaitingEvent != null)
				DataWaitingEvent(vSender, System.EventArgs.Empty);
		}
        #endregion (PRI)(CON) Control
		#endregion METHODS
	}
}
