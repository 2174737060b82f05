using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.PelleRio.Internal
{
	/// <summary>
	/// Queue of IAwnObject items handed from producers to a single sender thread, with a
	/// manual-reset event that wakes the reader when an item arrives or on shutdown.
	/// </summary>
	internal sealed class ObjectQueue : IDisposable
	{
		private readonly AwnDebug debug;

		private bool disposed;

		private Queue queue;

		private ManualResetEvent signal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal ObjectQueue(AwnDebug debug)
		{
			this.debug = debug;
			queue = new Queue();
			signal = new ManualResetEvent(false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int GetCount()
		{
			return queue.Count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Signal()
		{
			signal.Set();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Clear()
		{
			queue.Clear();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Close()
		{
			Dispose(disposing: true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal IAwnObject Dequeue()
		{
			if (queue == null)
			{
				return null;
			}
			if (queue.Count == 0)
			{
				debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(884));
				signal.WaitOne();
			}
			// The event is read into a local because Dispose may null the field while this thread
			// is waking.
			ManualResetEvent currentSignal = signal;
			if (currentSignal != null)
			{
				currentSignal.Reset();
			}
			// Dispose can run while the reader waits, so the queue may be gone after the wait.
			if (queue == null)
			{
				return null;
			}
			debug.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(888));
			// A wake from Signal with nothing queued returns null, which the caller treats as no
			// item.
			if (queue.Count != 0)
			{
				return (IAwnObject)queue.Dequeue();
			}
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Enqueue(IAwnObject item)
		{
			queue.Enqueue(item);
			AwnDebug log = debug;
			string[] array = new string[5]
			{
				HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(892),
				null,
				null,
				null,
				null
			};
			array[1] = ((item != null) ? item.ToString() : null);
			array[2] = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(656);
			// Count is logged after the enqueue, so the first item logs 1.
			array[3] = queue.Count.ToString(CultureInfo.InvariantCulture);
			array[4] = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(896);
			log.WriteLine(string.Concat(array));
			// Set comes last so the reader never wakes before the item is in the queue.
			signal.Set();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Dispose(bool disposing)
		{
			// Repeat calls from Close, Dispose or the finalizer do nothing after the first.
			if (disposed)
			{
				return;
			}
			// The event is released only on explicit disposal, never from the finalizer.
			if (disposing)
			{
				signal.Close();
				signal = null;
				queue = null;
			}
			disposed = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		~ObjectQueue()
		{
			Dispose(disposing: false);
		}
	}
}
