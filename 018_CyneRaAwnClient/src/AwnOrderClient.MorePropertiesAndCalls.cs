/*
 * Exposes the order client's designer settings and runtime state: the selected order, filtered or
 * full list view, sort key, timeout and sync context, plus initialization and order-completion
 * calls. The selection is stored as a position plus order number rather than a list index, so the
 * getter finds it again by search in whichever list is current. Access to the current list happens
 * under its SyncRoot lock. FinishOrder and AbortOrder both feed ProcessOp, differing in state and
 * weight.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using CyneRa.AwnClient.Interface;
using CyneRa.AwnCollection;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.AwnClient
{
	public sealed partial class AwnOrderClient : Component, ISupportInitialize
	{
		[Browsable(false)]
		[ReadOnly(true)]
		public int SelectedOrderIndex
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				lock (currentSends.SyncRoot)
				{
					// A match needs both Pos and order number to agree; with nothing selected, or
					// no match in the current list, the result is -1.
					if (selectedPos > -1 && selectedOrderNumber.Length > 0)
					{
						for (int index = 0; index < currentSends.Count; index++)
						{
							if (currentSends[index].Pos == selectedPos && currentSends[index].Reference.Order == selectedOrderNumber)
							{
								return index;
							}
						}
					}
					return -1;
				}
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				IAwnSend awnSend;
				lock (currentSends.SyncRoot)
				{
					// Out-of-range values such as -1 clear the selection, while an in-range index
					// that IsSelectableOrder rejects keeps the previous selection; OnDataChanged
					// is raised in every case.
					if (value > -1 && value < currentSends.Count)
					{
						if (IsSelectableOrder(value))
						{
							awnSend = currentSends[value];
							selectedPos = awnSend.Pos;
							selectedOrderNumber = awnSend.Reference.Order;
							selectedLicensePlate = awnSend.Reference.LicensePlate;
						}
					}
					else
					{
						selectedPos = -1;
						selectedOrderNumber = string.Empty;
						selectedLicensePlate = string.Empty;
					}
				}
				OnDataChanged();
			}
		}

		[DefaultValue(false)]
		[Category("Behavior")]
		[Description("Show all orders if true")]
		public bool ShowAllOrders
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return showAllOrders;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (showAllOrders == value)
				{
					return;
				}
				showAllOrders = value;
				lock (currentSends.SyncRoot)
				{
					// True switches to baseSends and false to orderSends; the swap happens under
					// the outgoing list's lock.
					currentSends = ((!showAllOrders) ? orderSends : baseSends);
				}
				if (displayAdapter != null)
				{
					displayAdapter.ShowAllOrders = value;
					// The stored selection is searched again in the newly current list, so the
					// adapter may receive -1 if the order is absent there.
					displayAdapter.Index = SelectedOrderIndex;
					IGridAdapter iGridAdapter = displayAdapter as IGridAdapter;
					if (iGridAdapter != null)
					{
						iGridAdapter.Refresh();
					}
				}
			}
		}

		[Description("The key used to sort the order list")]
		[Category("Behavior")]
		[DefaultValue(AwnCollectionSortKey.Entry)]
		public AwnCollectionSortKey SortKey
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				lock (currentSends.SyncRoot)
				{
					return currentSends.SortKey;
				}
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Both lists get the key so switching ShowAllOrders keeps the same ordering, while
				// the getter reports only the current list's key.
				lock (orderSends.SyncRoot)
				{
					orderSends.SortKey = value;
				}
				lock (baseSends.SyncRoot)
				{
					baseSends.SortKey = value;
				}
			}
		}

		[Browsable(false)]
		[Description("Context used to synchronize events")]
		[ReadOnly(true)]
		public SynchronizationContext SynchronizationContext
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return synchronizationContext;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				synchronizationContext = value;
			}
		}

		[Description("query timeout in ms")]
		[DefaultValue(5000)]
		[Category("milanix")]
		public int Timeout
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return timeout;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				timeout = value;
			}
		}

		[DefaultValue(false)]
		[Category("Behavior")]
		[Description("Enable use of multiple orders")]
		public bool UseMultipleOrders
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return useMultipleOrders;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				useMultipleOrders = value;
			}
		}

		[ReadOnly(true)]
		[Browsable(false)]
		public AwnVehicle Vehicle
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				int index = SelectedOrderIndex;
				// Returns null when nothing is selected or the service is inactive.
				if (index <= -1 || !awnService.Active)
				{
					return null;
				}
				string order;
				string licensePlate;
				lock (currentSends.SyncRoot)
				{
					IAwnSend awnSend = currentSends[index];
					licensePlate = awnSend.Reference.LicensePlate;
					order = awnSend.Reference.Order;
				}
				// The archive is searched by license plate first and by order number second; the
				// first match returns, and the cast yields null if its Data is not an AwnVehicle.
				lock (archiveSends.SyncRoot)
				{
					foreach (IAwnSend item in archiveSends)
					{
						if (item.Reference.LicensePlate == licensePlate)
						{
							return item.Data as AwnVehicle;
						}
					}
				}
				lock (archiveSends.SyncRoot)
				{
					foreach (IAwnSend item in archiveSends)
					{
						if (item.Reference.Order == order)
						{
							return item.Data as AwnVehicle;
						}
					}
				}
				return null;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void BeginInit()
		{
			initializing = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void EndInit()
		{
			initializing = false;
			// Client start is held back until initialization ends and never runs in the designer.
			if (!DesignMode && active)
			{
				InitClient();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AbortOrder(AwnResult result, string order, string flags)
		{
			ProcessOp(AwnOrderState.Abort, result, order, flags, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AbortQuery()
		{
			// Only raises a flag, and only while a query is running; otherwise the call does
			// nothing.
			if (queryRunning)
			{
				queryAborted = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ClearList()
		{
			ClearPendingOrders();
			ClearDisplayedOrders();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void FinishOrder(AwnResult result, string order, string flags, string weight = null)
		{
			// Unlike AbortOrder, which passes null, this call forwards the optional weight.
			ProcessOp(AwnOrderState.Success, result, order, flags, weight);
		}
	}
}
