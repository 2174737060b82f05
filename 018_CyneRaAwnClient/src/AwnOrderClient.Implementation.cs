/*
 * Manages an order client whose orders live as sends in shared collections. InitObjects creates
 * the connection, the three send collections and a stopped response timer, and InitClient relies
 * on that connection to open a download channel, wire its events and load settings. StopClient
 * stops the response timer and disconnects. ProcessOp closes the selected active order: it stamps
 * its end time, location, state and result, hands it to a per-state handler and passes the send to
 * AwnSendServer. A periodic timer posts a time info send, and the grid layout and saved sends are
 * restored from streams.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using Timer = System.Threading.Timer;
using CyneRa.AwnClient.Interface;
using CyneRa.AwnCollection;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Exceptions;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.AwnClient
{
	public sealed partial class AwnOrderClient : Component, ISupportInitialize
	{
		/// <summary>
		/// The selected send must hold an order in the Active state, otherwise
		/// AwnWrongStateException is thrown; a send without an order only refreshes the view.
		/// </summary>
		private void ProcessOp(AwnOrderState state, AwnResult result, string resultText, string data, string extra)
		{
			int index = SelectedOrderIndex;
			// A negative index is an error in multi-order mode; in single-order mode it falls back
			// to the remembered last order and stores a reference for it only when both its
			// location and the data are non-empty.
			if (index <= -1)
			{
				if (UseMultipleOrders)
				{
					throw new AwnInvalidIndexException(index.ToString(CultureInfo.InvariantCulture));
				}
				if (LastOrderIndex > -1 && LastOrder.Length > 0)
				{
					if (LastOrderDLoc.Length > 0 && data.Length > 0)
					{
						IAwnReference rf = AwnFactory.CreateAwnReference((IAwnReference)null);
						rf.SetIdAndReference(AwnReferenceId.IdStr_DLoc, LastOrderDLoc);
						rf.Order = LastOrder;
						AssignOrderReference(rf, 0, string.Empty, resultText, data, extra);
					}
					SelectedOrderIndex = -1;
					InitForm();
				}
				UpdateView();
				return;
			}
			IAwnSend snd;
			AwnOrder order;
			// Only the lookup is done under the collection lock; the order is changed after the
			// lock is released.
			lock (CurrentSendCollection.SyncRoot)
			{
				snd = CurrentSendCollection[index];
				order = snd.Data as AwnOrder;
			}
			if (order == null)
			{
				UpdateView();
				return;
			}
			AwnOrderState os = order.OrderState;
			if (os != AwnOrderState.Active)
			{
				throw new AwnWrongStateException(os.ToString());
			}
			order.OrderRealEnd = new AwnDateTime();
			order.OrderRealDLoc = Connection.DLoc;
			order.OrderState = state;
			order.ResultCode = result;
			if (!string.IsNullOrEmpty(resultText))
			{
				snd.Result = resultText;
			}
			// Info is the default operation, and only Terminated replaces it with OrderCancel
			// before its handler runs.
			snd.Operation = AwnOperation.Info;
			if (state == AwnOrderState.Failed)
			{
				ProcessOrderFailed(snd, order, data);
			}
			else if (state == AwnOrderState.Finished)
			{
				ProcessOrderFinished(snd, order, data);
			}
			else if (state == AwnOrderState.Interrupted)
			{
				ProcessOrderInterrupted(snd, order, data);
			}
			else if (state == AwnOrderState.Terminated)
			{
				snd.Operation = AwnOperation.OrderCancel;
				ProcessOrderTerminated(snd, order, data);
			}
			AwnSendServer.Send(snd);
			LayoutViewOnly = false;
			SelectedOrderIndex = -1;
			if (!initializing) InitForm();
			if (!string.IsNullOrEmpty(data))
			{
				// The new reference is built from the send's own reference and stored with the
				// send's position and the order id, and only when data is non-empty.
				IAwnReference rf = AwnFactory.CreateAwnReference(snd.Reference);
				AssignOrderReference(rf, snd.Pos, order.OrderDId, resultText, data, extra);
			}
			UpdateView();
		}
		private void TimeCheckUpdatesCallback(object state)
		{
			var s = AwnFactory.CreateAwnSend(null);
			// Each tick sends an Info send with the time reference id at position 0.
			s.Reference.Id = AwnReferenceId.IdInt64_Time;
			s.Operation = AwnOperation.Info;
			s.Pos = 0;
			AwnSendServer.Send(s);
		}
		private void InitClient()
		{
			Connection.Initialize(true, SynchronizationContext);
			if (AdapterGrid != null)
			{
				AdapterGrid.OwnDLoc = Connection.DLoc;
			}
			AwnSendServer = Connection.NewDownload(Connection.GetDownloadByDId(Connection.MainDId), AwnRepeat.Once);
			AwnSendServer.Address = DataNamespace;
			// Broadcasts are used only when no address is set, that is when DataNamespace is null
			// or empty.
			AwnSendServer.UseBroadcasts = string.IsNullOrEmpty(AwnSendServer.Address);
			AwnSendServer.ConnectEvent += HandleStart;
			AwnSendServer.DataWaitingEvent += HandleReceive;
			AwnSendServer.DisconnectEvent += AwnSendServer_Disconnect;
			if (AwnSendServerForAdapter != null)
			{
				AwnSendServer.MessageWaitingEvent += OnUpdateDataReceived;
			}
			AwnSendServer.Active = true;
			LoadSettings();
			InitForm();
		}
		private void StartTimeCheckUpdates()
		{
			if (timeCheckUpdates == null)
			{
				// The timer is created stopped and then started, with the first tick after one
				// TimerInterval; the null check makes repeated calls start it only once.
				timeCheckUpdates = new Timer(TimeCheckUpdatesCallback, null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
				timeCheckUpdates.Change(TimerInterval, TimerInterval);
			}
		}
		private void StopClient()
		{
			// The response timer is stopped but kept, and the flags are cleared before the service
			// is disconnected.
			timeProcessSends.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
			connected = false;
			dataWaiting = false;
			DisconnectService();
		}
		#region "Implementation"
		private void InitObjects()
		{
			objectsInitialized = true;
			SynchronizationContext = System.Threading.SynchronizationContext.Current;
			Connection = new JlMan.JlMan();
			OrderSendCollection = new AwnSameRefCollection();
			BaseSendCollection = new AwnSameRefCollection();
			ArchiveSendCollection = new AwnSameRefCollection();
			CurrentSendCollection = OrderSendCollection;
			timeProcessSends = new Timer(OnResponseTimer, null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
			// -1 marks that there is no last order, which is what ProcessOp checks for.
			LastOrderIndex = -1;
		}
		private void LoadGridAdapterFromLayout(Stream s)
		{
			try
			{
				using (var sr = new StreamReader(s))
				{
					string userLayout;
					var f = sr.ReadLine();
					if (f != null)
					{
						// The first line holds the view-only flag ("1"), the second a column count
						// of 1 to 9, and then one width per line; for example "3" followed by two
						// lines gives widths {w1, w2, 0}.
						LayoutViewOnly = f.StartsWith("1");
					}
					var h = sr.ReadLine();
					if (!string.IsNullOrEmpty(h))
					{
						var z = int.Parse(h, CultureInfo.InvariantCulture);
						if (z > 0 && z < 10)
						{
							var y1 = new int[z];
							for (var i = 0; i < z; i++)
							{
								userLayout = sr.ReadLine();
								if (userLayout != null)
								{
									y1[i] = int.Parse(userLayout, CultureInfo.InvariantCulture);
								}
							}
							if (AdapterGrid != null)
							{
								var ad = AdapterGrid as IGridAdapter;
								if (ad != null)
								{
									ad.ColumnWidths = y1;
								}
							}
						}
					}
				}
			}
			catch (IOException)
			{
			}
			catch (ArgumentNullException)
			{
			}
		}
		private void LoadOrderSendCollectionFromMemory(Stream s)
		{
			var tmpSend = new AwnSameRefCollection();
			// Both collections are cleared and refilled under the base lock, the order collection
			// also under its own, so readers never see a partial load. Non-order sends go only into
			// BaseSendCollection.
			lock (BaseSendCollection.SyncRoot)
			{
				BaseSendCollection.Clear();
				tmpSend.LoadFromStream(s);

				lock (OrderSendCollection.SyncRoot)
				{
					OrderSendCollection.Clear();
					foreach (IAwnSend i in tmpSend)
					{
						if (IsAwnOrder(i))
						{
							OrderSendCollection.Add(i);
						}
						BaseSendCollection.Add(i);
					}
				}
				// Switched off before Clear so that emptying the temporary collection does not
				// apply delete-on-remove to sends now held by the other collections.
				tmpSend.DeleteFileOnRemove = false;
				tmpSend.Clear();
				UpdateOrderServerData();
			}
		}
		#endregion
	}
}
