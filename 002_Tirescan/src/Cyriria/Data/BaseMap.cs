/*
 * Holds a grid of values of type T in one flat row-major array, along with its size, name, photos,
 * measure points and custom properties, and tracks whether anything changed since the last
 * AcceptChanges. Every setter and collection handler funnels into RaisePropertyChanged or sets
 * HasChanges directly. Either way HasChanges flips to true and HasChangesChanged is raised once
 * per transition. Replacing or resizing the array happens under dataLock. CreatePinPtr keeps that
 * same lock held until FreePinPtr, so the array cannot be swapped while native code holds its
 * address. Derived maps supply parsing, minima and maxima.
 */
using LANNELIO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace Tirescan.Data;

/// <summary>
/// Base type for maps. A map is a regular 2D array where each point contain information about a 
/// specific property of the object of interest. An example of such a property is the tread depht, 
/// of a car tire. In the
/// case of the tread depht, the other properties inherited from this class is interpreted as object 
/// diameter, rather than thickness of the tire - and the rows and colums represents to circumferential
/// and axial direction.
/// </summary>
public abstract class BaseMap<T> : IBaseMap
{
	#region private	Fields

	/// <summary>
	/// Taken by Set(data, width, height), Resize and CreatePinPtr. CreatePinPtr keeps it until
	/// FreePinPtr, which blocks other threads from replacing the pinned array. The element-level
	/// Set and indexers write without it.
	/// </summary>
	protected readonly object dataLock = new();
	private readonly object hasChangedLock = new();
	protected GCHandle pinnedHandle;
	private readonly ObservableCollection<TireScanPhoto> _pictures = new();
	private string? _name;
	protected T[] _rawValues = new T[0];
	private int _width;
	private int _height;
	private bool _hasChanges;
	private EMeasurementStatus _measureStatus;

	#endregion

	#region Events

	public virtual event EventHandler? MapDataChanged;
	public virtual event EventHandler? SizeChanged;
	public virtual event EventHandler? HasChangesChanged;
	public virtual event PropertyChangedEventHandler? PropertyChanged;
	public virtual event NotifyCollectionChangedEventHandler? PicturesChanged;
	public virtual event NotifyCollectionChangedEventHandler? PicturesAdded;
	public virtual event NotifyCollectionChangedEventHandler? PicturesRemoved;
	public virtual event EventHandler? MeasureStatusChanged;
	public virtual event PictureDataChangedEventHandler? PictureDataChanged;
	public virtual event EventHandler? CustomPropertysChanged;
	public virtual event EventHandler? CustomPropertyCollectionChanged;
	public virtual event CustomPropertyEventHandler? CustomPropertyAdded;
	public virtual event CustomPropertyEventHandler? CustomPropertyRemoved;
	public virtual event CustomPropertyEventHandler? CustomPropertyValueChanged;
	public virtual event EventHandler? Disposed;
	#endregion

	#region Properties

	public virtual string? Name
	{
		get => _name;
		set
		{
			if (value != null)
				value = value.Trim();

			// The comparison runs after trimming, so setting " Left " when the name is already
			// "Left" raises nothing and does not mark the map as changed.
			if (value != Name)
			{
				_name = value;
				RaisePropertyChanged();
			}
		}
	}

	public virtual IMapProject? Project { get; set; }

	[Bindable(true)]
	public virtual int Width
	{
		get => _width;
		protected set
		{
			// Each accepted width raises SizeChanged and PropertyChanged even when the value is
			// unchanged, and the latter sets HasChanges through RaisePropertyChanged.
			if (value < 0)
				throw new ArgumentOutOfRangeException("The \"width\" property cannot be smaller than 0");

			_width = value;
			OnSizeChanged(EventArgs.Empty);

			RaisePropertyChanged();
		}
	}

	public virtual int Height
	{
		get => _height;
		protected set
		{
			if (value < 0)
				throw new ArgumentOutOfRangeException("The \"height\" property cannot be smaller than 0");

			_height = value;
			OnSizeChanged(EventArgs.Empty);

			RaisePropertyChanged();
		}
	}

	public Size Size => new(Width, Height);

	public int Length => RawValues.Length;

	public bool IsEmpty => RawValues.Length == 0;

	public static BaseMap<T>? Empty { get; }

	public abstract T Min(EAxis axis);
	public abstract T Max(EAxis axis);

	[Bindable(true)]
	public bool HasChanges
	{
		get => _hasChanges;
		set
		{
			lock (hasChangedLock)
			{
				if (value == _hasChanges)
					return;

				_hasChanges = value;
				OnHasChangesChanged(EventArgs.Empty);
				// With ignoreHasChanges the notification for HasChanges itself does not set
				// HasChanges back to true. Without it, AcceptChanges could never leave the flag
				// false.
				RaisePropertyChanged(ignoreHasChanges: true);
			}
		}
	}

	public MeasurePointCollection MeasurePoints { get; } = new();

	/// <summary>
	/// Only replacing the whole array raises MapDataChanged. Writes to single elements through Set
	/// or the indexers raise nothing but HasChanges.
	/// </summary>
	protected T[] RawValues
	{
		get => _rawValues;
		set
		{
			_rawValues = value;
			OnMapDataChanged(EventArgs.Empty);
		}
	}

	/// <summary>
	/// Returns a copy, so callers can modify the result without touching the map.
	/// </summary>
	public T[] Values => RawValues.ToArray();

	#endregion

	#region properties
	public EMeasurementStatus MeasureStatus
	{
		get => _measureStatus;
		set
		{
			if (value != _measureStatus)
			{
				_measureStatus = value;
				RaisePropertyChanged();
				MeasureStatusChanged?.Invoke(this, EventArgs.Empty);
			}
		}
	}

	public virtual ObservableCollection<TireScanPhoto> Pictures => _pictures;
	#endregion

	#region constrcutors

	public BaseMap()
	{
		Pictures.CollectionChanged += OnPicturesChanged;
		CustomProperties.PropertyChanged += OnCustomProperties_PropertyChanged;
		CustomProperties.CollectionChanged += OnCustomProperties_CollectionChanged;
		CustomProperties.PropertyAdded += OnCustomProperties_PropertyAdded;
		CustomProperties.PropertyRemoved += OnCustomProperties_PropertyRemoved;
		CustomProperties.PropertyValueChanged += OnCustomProperties_PropertyValueChanged;
	}

	public BaseMap(IMapProject project) : this()
	{
		Project = project;
		HasChanges = false;
	}

	/// <summary>
	/// The finalizer does not raise Disposed, because handlers must not run on the finalizer
	/// thread. No unmanaged state is released here.
	/// </summary>
	~BaseMap() // finalizer
	{
		GC.SuppressFinalize(this);
	}

	#endregion
	#region Methods
	public void Set(T[] data, int width, int height)
	{
		// Null data is accepted only for an empty grid. Otherwise the length must equal
		// width*height, e.g. width 3 and height 2 need exactly 6 values.
		if ((data is null && width * height > 0) || (data != null && data.Length != width * height))
			throw new ArgumentOutOfRangeException("The length of new data do not agree with width and height.");

		lock (dataLock)
		{
			// Width and Height are set one after the other, so SizeChanged fires twice and a
			// handler can see the new width with the old height, before MapDataChanged for the new
			// array.
			Width = width;
			Height = height;
			RawValues = data ?? new T[0];
		}

		if (!HasChanges)
			HasChanges = true;
	}

	public void Set(T value, int index)
	{
		// An out-of-range index is ignored silently here, while the indexers let the array throw
		// IndexOutOfRangeException.
		if (index < 0 || index >= Length)
			return;

		_rawValues[index] = value;

		if (!HasChanges)
			HasChanges = true;
	}

	/// <summary>
	/// Row-major addressing: with Width 4, point (x=1, y=2) maps to index 2*4+1 = 9. An x outside
	/// the width is not checked and lands in another row.
	/// </summary>
	public void Set(T value, int x, int y) => Set(value, y * Width + x);

	public virtual T this[int i]
	{
		get => _rawValues[i];
		set
		{
			_rawValues[i] = value;

			if (!HasChanges)
				HasChanges = true;
		}
	}

	public virtual T this[int x, int y]
	{
		get => this[y * Width + x];
		set => this[y * Width + x] = value;
	}
	public abstract bool ParseMap(string rawData, bool logError);
	public virtual void Resize(int width, int height)
	{
		if (width == Width && height == Height)
			return;

		int length = width * height;

		lock (dataLock)
		{
			// Array.Resize keeps values by flat index, not by 2D position. Going from 3x2 to 2x3
			// keeps all six values, but they reflow into rows of two. Growing pads with
			// default(T).
			Array.Resize(ref _rawValues, length);
			Width = width;
			Height = height;
			OnMapDataChanged(EventArgs.Empty);
		}

		HasChanges = true;
	}

	public virtual void Clear()
	{
		MeasurePoints.Clear();

		// Resizing to 0x0 empties the array and raises SizeChanged, MapDataChanged and HasChanges.
		// Pictures and custom properties are left as they are.
		Resize(0, 0);
	}

	public void AcceptChanges()
	{
		HasChanges = false;
	}

	public virtual object Clone()
	{
		// Maps which contains custom values must implement this method
		return Clone<BaseMap<T>>();
	}

	public virtual C Clone<C>() where C : BaseMap<T>
	{
		// The instance must already be a C, otherwise the cast yields null and the null-forgiving
		// dereference throws. MemberwiseClone gives the copy its own RawValues array only.
		// Pictures, custom properties, measure points, locks and event subscribers are shared with
		// the source.
		var map = (this as C)!.MemberwiseClone() as C;

		map!.RawValues = (RawValues.Clone() as T[])!;

		return map;
	}

	public void CopyTo(BaseMap<T> destination)
	{
		if (destination == null)
			return;

		// Copies every public, writable, non-indexed property whose name and type match between
		// the two runtime types. The values are assigned by reference. RawValues is protected and
		// absent from this list, so it is cloned separately afterwards.
		var destProps = destination.GetType().GetProperties();
		var sourceProps = GetType().GetProperties();

		foreach (var destProp in destProps)
		{
			var sourceProp = sourceProps.FirstOrDefault(sp => destProp.Name == sp.Name && destProp.PropertyType == sp.PropertyType);

			if (sourceProp != null && destProp.CanWrite && destProp.GetIndexParameters().Length == 0)
				destProp.SetValue(destination, sourceProp.GetValue(this));
		}

		destination.RawValues = (RawValues.Clone() as T[])!;
	}

	/// <summary>
	/// Create a pinning pointer to the data in RawValues.
	/// Don't forget to call the FreePinPtr method the freezing 
	/// to a minimum to enable the GC to relocate the
	/// data if needed.
	/// </summary>
	public IntPtr CreatePinPtr()
	{
		var ptr = IntPtr.Zero;

		// The lock is entered here and released only in FreePinPtr, so each call must be paired
		// with FreePinPtr on the same thread. This holds even when the map is empty and
		// IntPtr.Zero is returned.
		Monitor.Enter(dataLock);

		if (!pinnedHandle.IsAllocated && Length > 0)
			pinnedHandle = GCHandle.Alloc(RawValues, GCHandleType.Pinned);

		if (pinnedHandle.IsAllocated)
			ptr = pinnedHandle.AddrOfPinnedObject();

		return ptr;
	}

	/// <summary>
	/// Frees the pointer received from the CreatePinPtr method.
	/// </summary>
	public void FreePinPtr()
	{
		// Releases the pin and exits dataLock. Calling it without a preceding CreatePinPtr on this
		// thread makes Monitor.Exit throw.
		if (pinnedHandle.IsAllocated)
			pinnedHandle.Free();

		Monitor.Exit(dataLock);
	}

	public void OnSizeChanged(EventArgs e) => SizeChanged?.Invoke(this, e);
	public void OnHasChangesChanged(EventArgs e) => HasChangesChanged?.Invoke(this, e);

	protected virtual void OnMapDataChanged(EventArgs e)
	{
		RaiseMapDataChanged(e);
	}

	/// <summary>
	/// Raises an event that the contence of the map has been changed.
	/// </summary>
	public void RaiseMapDataChanged(EventArgs e)
	{
		MapDataChanged?.Invoke(this, e);
	}

	public virtual void RaisePropertyChanged([CallerMemberName] string propertyName = "", bool ignoreHasChanges = false)
	{
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

		// Any property notification, except the one raised by HasChanges itself, marks the map as
		// changed.
		if (!HasChanges && !ignoreHasChanges)
			HasChanges = true;
	}

	private void OnPicturesChanged(object? sender, NotifyCollectionChangedEventArgs e)
	{
		HasChanges = true;
		// Photos added to the collection are subscribed so that their image edits surface as
		// PictureDataChanged, and removed photos are unsubscribed. Other actions such as Replace
		// or Reset raise only PicturesChanged.
		if (e.Action == NotifyCollectionChangedAction.Add)
		{
			foreach (var pic in e.NewItems?.OfType<TireScanPhoto>() ?? Array.Empty<TireScanPhoto>())
				pic.ImageDataChanged += OnPhotoDataChanged;

			PicturesAdded?.Invoke(this, e);
		}
		else if (e.Action == NotifyCollectionChangedAction.Remove)
		{
			foreach (var pic in e.OldItems?.OfType<TireScanPhoto>() ?? Array.Empty<TireScanPhoto>())
				pic.ImageDataChanged -= OnPhotoDataChanged;

			PicturesRemoved?.Invoke(this, e);
		}

		PicturesChanged?.Invoke(this, e);
	}

	private void OnPhotoDataChanged(object? sender, EventArgs e)
	{
		if (sender is not TireScanPhoto changedPhoto)
			return;

		RaisePictureDataChanged(new PictureDataChangedEventArgs(changedPhoto));
		HasChanges = true;
	}

	protected virtual void RaisePictureDataChanged(PictureDataChangedEventArgs e)
	{
		PictureDataChanged?.Invoke(this, e);
	}
	#endregion
	#region Custom Prpperty and Pictures

	public CustomPropertyCollection CustomProperties { get; } = new();

	private void OnCustomProperties_PropertyChanged(object? sender, CustomPropertyEventArgs e) => HasChanges = true;

	private void OnCustomProperties_CollectionChanged(object? sender, EventArgs e)
	{
		HasChanges = true;
		CustomPropertysChanged?.Invoke(this, e);
		CustomPropertyCollectionChanged?.Invoke(this, e);
	}

	private void OnCustomProperties_PropertyAdded(object? sender, CustomPropertyEventArgs e) => CustomPropertyAdded?.Invoke(this, e);

	private void OnCustomProperties_PropertyRemoved(object? sender, CustomPropertyEventArgs e) => CustomPropertyRemoved?.Invoke(this, e);

	private void OnCustomProperties_PropertyValueChanged(object? sender, CustomPropertyEventArgs e)
	{
		HasChanges = true;
		CustomPropertyValueChanged?.Invoke(this, e);
	}

	#endregion

	#region IDisposable

	public bool IsDisposed { get; private set; } = false;

	public void Dispose()
	{
		if (IsDisposed)
			return;

		// The flag is set before raising Disposed, so a handler that calls Dispose again returns
		// immediately and the event fires only once.
		IsDisposed = true;

		Disposed?.Invoke(this, EventArgs.Empty);
	}

	#endregion
}

public class PictureDataChangedEventArgs
{
	public TireScanPhoto Photo { get; }

	public PictureDataChangedEventArgs(TireScanPhoto photo)
	{
		Photo = photo;
	}
}
