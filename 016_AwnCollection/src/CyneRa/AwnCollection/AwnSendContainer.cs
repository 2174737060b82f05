/*
 * Wraps a send item and its optional order payload as a bindable row for a view. Each property
 * reads live from the send, its header and reference, or the order, and falls back to a default
 * when the payload is not an order. The constructor subscribes to change events on the send, its
 * reference and the order. The private handler re-raises those events under this object's property
 * names so bound views refresh. Dispose undoes those subscriptions and also disposes the wrapped
 * send.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.AwnCollection
{
	public class AwnSendContainer : IDisposable, INotifyPropertyChanged
	{
		#region Fields

		private readonly IAwnOrder _awnOrder;
		private readonly IAwnSend _awnSend;

		private bool _selected;
		private readonly bool _hasVehicle;
		private readonly bool _matchingOrder;
		private readonly string _ownDestination;
		private readonly bool _isOwnOrder;

		#endregion

		#region Constructors

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnSendContainer(IAwnSend send, string ownDLoc) : this(send, ownDLoc, false, false)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnSendContainer(IAwnSend send, string ownDLoc, bool matchingOrder, bool hasVehicle)
		{
			_awnSend = send;
			// Null when the payload is not an IAwnOrder; every order-backed property checks this
			// and returns its fallback, such as an empty text or AwnResult.None.
			_awnOrder = send.Data as IAwnOrder;
			_ownDestination = ownDLoc;
			_matchingOrder = matchingOrder;
			_hasVehicle = hasVehicle;
			// Fixed at construction, so a later change to the order's destination leaves OwnOrder
			// as it was.
			_isOwnOrder = _awnOrder != null && _awnOrder.OrderRealDLoc == ownDLoc;
			_awnSend.PropertyChanged += OnPropertyChanged;
			// Both send and send.Reference are dereferenced here without a check, so neither may
			// be null.
			_awnSend.Reference.PropertyChanged += OnPropertyChanged;
			if (_awnOrder != null)
			{
				_awnOrder.PropertyChanged += OnPropertyChanged;
			}
		}

		#endregion

		#region Properties

		public String DateTime
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _awnSend.Header.Time.ToString(); }
		}

		public IAwnSend Item
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _awnSend; }
		}

		public Boolean HasVehicle
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _hasVehicle; }
		}

		public String LicensePlate
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _awnOrder != null ? _awnOrder.VehicleLicensePlate : _awnSend.Reference.LicensePlate; }
		}

		public Boolean MatchingOrder
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _matchingOrder; }
		}

		public string Order
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _awnSend.Reference.Order; }
		}

		public String OrderTxt
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _awnOrder != null ? _awnOrder.OrderText : string.Empty; }
		}

		public string OwnDLoc
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _ownDestination; }
		}

		public Boolean OwnOrder
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _isOwnOrder; }
		}

		public String Pos
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _awnSend.Pos.ToString(CultureInfo.InvariantCulture); }
		}

		public String Result
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _awnSend.Result; }
		}

		public AwnResult ResultCode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _awnOrder != null ? _awnOrder.ResultCode : AwnResult.None; }
		}

		public bool Selected
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _selected; }

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Raises the notification on every set, even when the value is unchanged.
				_selected = value;
				OnPropertyChanged("Selected");
			}
		}

		public String Service
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _awnSend.Header.DId; }
		}

		public AwnOrderState State
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _awnOrder != null ? _awnOrder.OrderState : AwnOrderState.Discard; }
		}

		#endregion

		#region IDisposable

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			// Removes exactly the handlers the constructor added, so the wrapped objects stop
			// holding a reference to this container.
			_awnSend.PropertyChanged -= OnPropertyChanged;
			_awnSend.Reference.PropertyChanged -= OnPropertyChanged;
			if (_awnOrder != null)
			{
				_awnOrder.PropertyChanged -= OnPropertyChanged;
			}
		    // Disposes the wrapped send as well, so the container owns it and the send must not be
		    // used after this.
		    _awnSend.Dispose();
		}

		#endregion

		#region Events

		public event PropertyChangedEventHandler PropertyChanged;

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void OnPropertyChanged(string name)
		{
		    // With no subscribers nothing is raised.
		    if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnPropertyChanged(Object sender, PropertyChangedEventArgs eventArgs)
		{
			// Source names that differ from this object's are translated. For example,
			// "ResultString" from the send becomes "Result", and "VehicleLicencePlate" becomes
			// "LicensePlate". Any other name is forwarded unchanged.
			if (eventArgs.PropertyName == "ResultString")
			{
				OnPropertyChanged("Result");
				return;
			}
			if (eventArgs.PropertyName == "VehicleLicencePlate")
			{
				OnPropertyChanged("LicensePlate");
				return;
			}
			OnPropertyChanged(eventArgs.PropertyName);
		}

		#endregion
	}
}
