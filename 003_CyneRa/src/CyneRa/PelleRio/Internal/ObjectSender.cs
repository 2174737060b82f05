using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.PelleRio.Internal
{
	/// <summary>
	/// Writes queued items to the stream on one background thread and owns closing that stream when
	/// the loop ends.
	/// </summary>
	internal sealed class ObjectSender
	{
		private readonly AwnDebug debug;

		private readonly Stream stream;

		private readonly ObjectQueue queue;

		private readonly AwnService service;

		private volatile bool running;

		private Thread thread;

		/// <summary>Starts the sender thread on the stream.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal ObjectSender(AwnService service, Stream stream, ObjectQueue queue, AwnDebug debug)
		{
			this.service = service;
			this.stream = stream;
			this.queue = queue;
			this.debug = debug;
			running = true;
			StartThread();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal bool IsRunning()
		{
			return running;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void SetRunning(bool value)
		{
			// Only a real change acts, so the call from Run's finally is a no-op when the flag is
			// already false.
			if (running == value)
			{
				return;
			}
			running = value;
			if (value)
			{
				return;
			}
			try
			{
				// Wakes a reader blocked on an empty queue so it can see the stop and exit; a
				// non-empty queue will wake it anyway.
				if (queue.GetCount() == 0)
				{
					queue.Signal();
				}
			}
			catch (Exception ex)
			{
				debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(652) + thread.Name + HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(656) + ex.Message);
			}
			// Waits at most 500 ms for the thread; when Run itself calls this the join is on its
			// own thread and simply times out.
			thread.Join(500);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Run()
		{
			if (HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.IDMDBGHABEGNJENGMBFJGOOJFBPHEEFPHEKL(152))
			{
				return;
			}
			debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(716) + thread.Name);
			IAwnObject item = null;
			try
			{
				// After a stop the loop keeps going until the queue is drained, so queued items
				// are still sent.
				while (IsRunning() || queue.GetCount() > 0)
				{
					// An item is kept across passes after a socket error, so the same item is
					// retried until it is written or dropped.
					if (item == null)
					{
						item = queue.Dequeue();
					}
					if (item != null)
					{
						try
						{
							debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(900) + ((item != null) ? item.ToString() : null));
							item.SaveToStream(stream, true);
							stream.Flush();
							AwnLinkRecord actionObject = item as AwnLinkRecord;
							if (actionObject != null)
							{
								// Writing happens before this check, so the logoff or announce
								// message itself is always sent before the service is stopped.
								if ((actionObject.GetAction() == AwnAction.Logoff && service.DisableOnLogout) || (actionObject.GetAction() == AwnAction.Announce && service.ConnectOnActive()))
								{
									debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(904));
									running = false;
									service.Active = false;
								}
							}
							item = null;
						}
						catch (SocketException ex)
						{
							debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(908) + ex.Message);
						}
						catch (IOException ex2)
						{
							debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(676) + ex2.Message);
							// On an IO failure the item is dropped and sending stops only when
							// this service check is true; otherwise the same item is tried again.
							if (service.ConnectOnActive())
							{
								running = false;
								service.Active = false;
								item = null;
							}
						}
						catch (NotSupportedException ex3)
						{
							debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(912) + ex3.Message);
							SetRunning(false);
							item = null;
						}
						catch (Exception ex4)
						{
							debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(916) + ex4.Message);
							if (service.ConnectOnActive())
							{
								running = false;
								service.Active = false;
								item = null;
							}
						}
					}
				}
			}
			catch (ThreadAbortException ex5)
			{
				debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(920) + ex5);
				// Cancels the abort so the finally block can close the stream and the thread can
				// end normally.
				Thread.ResetAbort();
				running = false;
			}
			catch (ObjectDisposedException ex6)
			{
				debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(740) + ex6);
			}
			catch (Exception ex7)
			{
				debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(916) + ex7.Message);
			}
			finally
			{
				try
				{
					// The stream is always closed here, whatever way the loop ended.
					stream.Close();
					stream.Dispose();
					debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(924));
				}
				catch (IOException ex8)
				{
					debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(928) + ex8.Message);
				}
				catch (ObjectDisposedException ex9)
				{
					debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(740) + ex9.Message);
				}
				debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(744));
				SetRunning(false);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void StartThread()
		{
			(thread = new Thread(Run)).Name = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(932) + service.DId + HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(208) + service.DLoc;
			// Background so a sender left running does not keep the process alive.
			thread.IsBackground = true;
			thread.Start();
		}
	}
}
