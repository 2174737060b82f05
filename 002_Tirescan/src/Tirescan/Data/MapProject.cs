using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

using LANNELIO;

namespace Tirescan.Data;

/// <summary>
/// Tiremap project generic class
/// </summary>
public abstract class MapProject<T>: IMapProject, INotifyPropertyChanged, INotifyPropertyChanging, IDisposable
{
    private DateTime? _date;
    private bool _hasChanges;
    private MeasurementDevice _measurementDevice;

    public abstract string ProjectType { get; }

    /// <summary>
    /// maps holds the key/map pairs and mapsOrder holds the insertion order. Every add and remove
    /// has to update both under elementsLock.
    /// </summary>
    private List<KeyValuePair<T, IBaseMap>> maps = new();

    /// <summary>
    /// All maps in the Project Ordered by Add Time
    /// </summary>
    private List<IBaseMap> mapsOrder = new();

    /// <summary>
    /// Collection of TireMaps in the Project
    /// </summary>
    public virtual KeyValuePair<T, IBaseMap>[] Elements
    {
        get
        {
            lock (elementsLock)
            {
                // Returns a copy, so callers can enumerate it while maps are added or removed.
                return maps.ToArray();
            }
        }
    }

    /// <summary>
    /// Picture of a part of the project (e.g 1 Tire, the close-up of a tire, etc. ...).
    /// </summary>
    public ObservableCollection<TireScanPhoto> Pictures { get; } = new ObservableCollection<TireScanPhoto>();

    public CustomPropertyCollection CustomProperties { get; } = new CustomPropertyCollection();

    public MapProject()
    {
        Uid = Guid.NewGuid().ToString();
        Date = DateTime.Now;
        Pictures.CollectionChanged += OnPicturesChanged;

        CustomProperties.PropertyChanged += CustomProperties_PropertyChanged;
        CustomProperties.CollectionChanged += OnCustomProperties_CollectionChanged;
        CustomProperties.PropertyAdded += OnCustomProperties_PropertyAdded;
        CustomProperties.PropertyRemoved += OnCustomProperties_PropertyRemoved;
        CustomProperties.PropertyValueChanged += OnCustomProperties_PropertyValueChanged;
    }

    /// <summary>
    /// The finalizer does not dispose the maps or raise Disposed, because managed objects may
    /// already be finalized and handlers must not run on the finalizer thread.
    /// </summary>
    ~MapProject()
    {
        GC.SuppressFinalize(this);
    }


    private object hasChangesLock = new object();
    private object elementsLock = new object();

    public virtual event EventHandler IdChanged;

    /// <summary>
    /// Occurs when a tiremap was added to the project.
    /// </summary>
    public virtual event MapEventHandler MapAdded;

    /// <summary>
    /// Occurs when a tiremap was removed from the project.
    /// </summary>
    public virtual event MapEventHandler MapRemoved;

    /// <summary>
    /// Occurs when a tiremap was added or removed from the project.
    /// </summary>
    public virtual event EventHandler MapCollectionChanged;

    /// <summary>
    /// OccurS when a tiremap has Changes
    /// </summary>
    public virtual event MapEventHandler MapDataChanged;

    public virtual event PropertyChangedEventHandler MapPropertyChanged;

    /// <summary>
    /// Occurs when a property of the TireMapProject has changes
    /// </summary>
    public virtual event EventHandler HasChangesChanged;

    public virtual event PropertyChangingEventHandler PropertyChanging;
    public virtual event PropertyChangedEventHandler PropertyChanged;

    public virtual event NotifyCollectionChangedEventHandler PicturesChanged;

    public virtual event EventHandler CustomPropertyCollectionChanged;
    public virtual event CustomPropertyEventHandler CustomPropertyAdded;
    public virtual event CustomPropertyEventHandler CustomPropertyRemoved;
    public virtual event CustomPropertyEventHandler CustomPropertyValueChanged;

    public virtual event EventHandler Disposed;


    private string _uid = string.Empty;
    public string Uid
    {
        get => _uid;
        set
        {
            OnPropertyChanging();
            _uid = value;
            OnPropertyChanged();
        }
    }

    private string _id = "";
    /// <summary>
    /// Project-Code e.g 001234 or 5.00R20
    /// </summary>
    public string Id
    {
        get => _id;
        set
        {
            // A null value stays null. Surrounding whitespace is trimmed before the comparison, so
            // " 12 " and "12" are the same Id.
            value = value?.Trim();
            if (value != _id)
            {
                OnPropertyChanging();
                // Id changes also announce Name, so bindings on Name refresh too.
                OnPropertyChanging(nameof(Name));
                _id = value;
                IdChanged?.Invoke(this, EventArgs.Empty);
                OnPropertyChanged();
                OnPropertyChanged(nameof(Name));
            }
        }
    }

    /// <summary>
    /// The project is named by its Id.
    /// </summary>
    public string Name => Id;

    private string _filePath = "";
    /// <summary>
    /// Path where the file was saved or load from
    /// </summary>
    public string FilePath
    {
        get => _filePath;
        set
        {
            if (value != _filePath)
            {
                OnPropertyChanging();
                _filePath = value;
                OnPropertyChanged();
            }
        }
    }

    public DateTime? Date
    {
        get => _date;
        set
        {
            // An unchanged date (such as the date picker's binding writes back) leaves the project unchanged.
            if (value != _date)
            {
                _date = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Count of Elements in the Project
    /// </summary>
    public int Count => maps.Count;

    /// <summary>
    /// Get true when the project has changes
    /// </summary>
    public bool HasChanges
    {
        get => _hasChanges;
        set
        {
            // The lock serializes the compare-and-set. The events are raised inside the lock, so
            // handlers run while it is held.
            lock (hasChangesLock)
            {
                if (value != _hasChanges)
                {
                    OnPropertyChanging();
                    _hasChanges = value;
                    OnHasChangesChanged(this, EventArgs.Empty);
                    OnPropertyChanged();
                }
            }
        }
    }

    /// <summary>
    /// HasMapChanges is separate from HasChanges, which only a map change toward true sets.
    /// </summary>
    public bool HasMapChanges => Elements.Where(m => m.Value.HasChanges).Any();

    private string _comment = "";
    [Bindable(true)]
    public string Comment
    {
        get => _comment;
        set
        {
            // An unchanged comment (such as the vehicle page's binding writes back) leaves the project unchanged.
            if (value != _comment)
            {
                _comment = value;
                OnPropertyChanged();
            }
        }
    }

    [DefaultValue(null)]
    public MeasurementDevice MeasurementDevice
    {
        get => _measurementDevice;
        set
        {
            if (value != MeasurementDevice)
            {
                _measurementDevice = value;
                OnPropertyChanged(nameof(MeasurementDevice));
            }
        }
    }

    public bool IsDisposed { get; private set; }

    public IEnumerable<IBaseMap> this[T key] { get => Get(key); set => AddMaps(key, value); }

    /// <summary>
    /// Add a TireMap
    /// </summary>
    /// <param name="key">key</param>
    /// <param name="map">The TireMap</param>
    public virtual void AddMap(T key, IBaseMap map)
    {
        if (key == null || map == null)
            return;
        // If the map is already present it is removed first and put back at its old position in
        // mapsOrder, so re-keying a map keeps its order.
        int oldIndex = -1;
        //delete map if exist
        if (Contains(map))
        {
            oldIndex = Remove(map);
        }
        lock (elementsLock)
        {
            maps.Add(new KeyValuePair<T, IBaseMap>(key, map));
            if (oldIndex > -1)
                mapsOrder.Insert(oldIndex, map);
            else
                mapsOrder.Add(map);
        }
        if (map != null)
        {
            RaiseMapAdded(new MapEventArgs(map));
            // Adding a map raises MapAdded, then MapCollectionChanged, and marks the project as
            // changed before MapDataChanged.
            OnMapDataChanged(new MapEventArgs(map));
        }
    }

    public virtual void AddMaps(T key, IEnumerable<IBaseMap> maps)
    {
        // Null or empty input is ignored. Each map goes through AddMap, so duplicates are moved
        // rather than doubled.
        if (key == null || maps == null || !maps.Any()) return;
        foreach (var map in maps)
        {
            this.AddMap(key, map);
        }
    }

    /// <summary>
    /// Get all maps ordered by added time
    /// </summary>
    public IBaseMap[] GetAllMapsAscending()
    {
        lock (elementsLock)
        {
            return mapsOrder
                .OrderBy(m => GetIndexOf(m))
                .ToArray();
        }
    }

    /// <summary>
    /// Accepts the changes since the project was loaded
    /// </summary>
    public void AcceptChanges()
    {
        foreach (var map in Elements)
        {
            map.Value?.AcceptChanges();
        }
        HasChanges = false;
    }

    /// <summary>
    /// clears all tiremaps Elements and removes map from the project
    /// </summary>
    public virtual void Clear()
    {
        T[]? keys = null;
        lock (elementsLock)
        {
            // The keys are copied under the lock. Removal then happens outside it, because
            // RemoveByKey takes its own snapshots.
            keys = maps.Select(m => m.Key).ToArray();
        }
        if (keys != null)
        {
            foreach (var key in keys)
            {
                RemoveByKey(key);
            }
        }
    }

    /// <summary>
    /// return true if the TireMap is part of the Project
    /// </summary>
    /// <param name="item">TireMap to check</param>
    public bool Contains(IBaseMap item)
    {
        return Elements.Any(e => e.Value == item);
    }

    /// <summary>
    /// Gets all maps from a specific key
    /// </summary>
    public IEnumerable<IBaseMap> Get(T key)
    {
        // Null keys cannot be stored, because AddMap rejects them, so Equals on a stored key is
        // always safe.
        return Elements.Where(e => e.Key.Equals(key)).Select(e => e.Value);
    }

    /// <summary>
    /// returns the first map in the list of elements
    /// </summary>
    /// <param name="key">key for the search</param>
    public IBaseMap GetFirst(T key)
    {
        // With no match, default(KeyValuePair).Value gives null instead of throwing.
        return Elements.FirstOrDefault(e => e.Key.Equals(key)).Value;
    }

    /// <summary>
    /// find the key from a map in the Elementlist
    /// </summary>
    /// <param name="map">map to find the key</param>
    /// <param name="key">result key</param>
    public bool FindKey(IBaseMap map, out T key)
    {
        foreach (var e in this.Elements)
        {
            if (e.Value == map)
            {
                key = e.Key;
                return true;
            }
        }
        key = default;
        return false;
    }

    /// <summary>
    /// returns a map from the list of elements by index
    /// </summary>
    /// <param name="index">index</param>
    public IBaseMap GetByIndex(int index)
    {
        // Indexes follow insertion order, not key order. An index out of range throws.
        lock (elementsLock)
        {
            return mapsOrder[index];
        }
    }

    /// <summary>
    /// get the index of a map
    /// </summary>
    public int GetIndexOf(IBaseMap map)
    {
        return mapsOrder.IndexOf(map);
    }

    /// <summary>
    /// remove a map from the project
    /// </summary>
    /// <param name="mapToRemove">map to remove</param>
    /// <returns>index where the map has been</returns>
    public int Remove(IBaseMap mapToRemove)
    {
        int index = -1;
        lock (elementsLock)
        {
            foreach (var e in maps.ToArray())
            {
                if (e.Value == mapToRemove)
                {
                    index = GetIndexOf(mapToRemove);
                    maps.Remove(e);
                    // The order index must be read before the removal, because it is returned to
                    // AddMap for re-insertion.
                    mapsOrder.RemoveAt(index);
                    // MapRemoved is raised while elementsLock is held. Handlers that call back
                    // into methods that take this lock on another thread can block.
                    RaiseMapRemoved(new MapEventArgs(mapToRemove));
                }
            }
        }
        return index;
    }

    /// <summary>
    /// Removes all Maps from specified key.
    /// </summary>
    public virtual bool RemoveByKey(T key)
    {
        var tires = Get(key);
        // Get never returns null, so this always returns true, even when nothing was removed.
        if (tires != null)
        {
            foreach (var tire in tires)
            {
                Remove(tire);
            }
            return true;
        }
        return false;
    }

    public IEnumerator GetEnumerator()
    {
        return Elements.GetEnumerator();
    }

    public virtual void RaiseMapAdded(MapEventArgs e)
    {
        if (e.Map == null)
        {
            return;
        }
        // Attaching the map sets its Project and subscribes to its changes. RaiseMapRemoved has to
        // undo exactly these steps.
        e.Map.Project = this;
        e.Map.HasChangesChanged += this.OnMapHasChangesChanged;
        if (e.Map is INotifyPropertyChanged property)
        {
            property.PropertyChanged += this.OnMapPropertyChanged;
        }
        MapAdded?.Invoke(this, e);
        RaiseMapCollectionChanged();
    }

    public virtual void RaiseMapRemoved(MapEventArgs e)
    {
        var map = e.Map;
        if (map == null)
            return;
        map.Project = null;
        map.HasChangesChanged -= this.OnMapHasChangesChanged;
        if (map is INotifyPropertyChanged property)
        {
            property.PropertyChanged -= this.OnMapPropertyChanged;
        }
        MapRemoved?.Invoke(this, e);
        RaiseMapCollectionChanged();
    }

    public virtual void OnMapDataChanged(MapEventArgs e)
    {
        MapDataChanged?.Invoke(this, e);
    }

    public void RaiseMapCollectionChanged()
    {
        // Every add or remove marks the project as changed.
        HasChanges = true;
        MapCollectionChanged?.Invoke(this, EventArgs.Empty);
    }

    public void OnHasChangesChanged(object sender, EventArgs e)
    {
        HasChangesChanged?.Invoke(sender, e);
    }

    private void OnMapHasChangesChanged(object sender, EventArgs e)
    {
        // Only a change toward true propagates. A map that accepts its changes does not clear the
        // project flag.
        if (((IBaseMap)sender).HasChanges)
        {
            this.HasChanges = true;
        }
    }

    private void OnMapPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        MapPropertyChanged?.Invoke(sender, e);
    }

    protected void OnPropertyChanging([CallerMemberName] string propertyName = "")
    {
        PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
    }

    protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        // Any property change except HasChanges and FilePath marks the project as dirty, so saving
        // to a new path alone does not.
        if (!HasChanges && propertyName != nameof(HasChanges) && propertyName != nameof(FilePath))
            HasChanges = true;
    }


    private void OnPicturesChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        HasChanges = true;
        PicturesChanged?.Invoke(this, e);
    }


    private void CustomProperties_PropertyChanged(object sender, CustomPropertyEventArgs e)
    {
        HasChanges = true;
    }

    private void OnCustomProperties_CollectionChanged(object sender, EventArgs e)
    {
        HasChanges = true;
        CustomPropertyCollectionChanged?.Invoke(this, e);
    }

    private void OnCustomProperties_PropertyAdded(object sender, CustomPropertyEventArgs e)
    {
        CustomPropertyAdded?.Invoke(this, e);
    }

    private void OnCustomProperties_PropertyRemoved(object sender, CustomPropertyEventArgs e)
    {
        CustomPropertyRemoved?.Invoke(this, e);
    }

    private void OnCustomProperties_PropertyValueChanged(object sender, CustomPropertyEventArgs e)
    {
        HasChanges = true;
        CustomPropertyValueChanged?.Invoke(this, e);
    }

    /// <summary>
    /// cleanup resources
    /// </summary>
    public virtual void Dispose()
    {
        if (IsDisposed)
        {
            return;
        }
        // The flag is set first, so a second call returns at once.
        IsDisposed = true;

        //dispose maps
        foreach (var map in GetAllMapsAscending())
        {
            map.Dispose();
        }
        Disposed?.Invoke(this, EventArgs.Empty);
    }
}

public class MapEventArgs : EventArgs
{
    public IBaseMap? Map { get; protected set; }

    public MapEventArgs()
    {

    }

    public MapEventArgs(IBaseMap changedMap) : this()
    {
        Map = changedMap;
    }
}

public class ProjectEventArgs : EventArgs
{
    public IMapProject? Project { get; protected set; }

    public ProjectEventArgs()
    {

    }

    public ProjectEventArgs(IMapProject project) : this()
    {
        Project = project;
    }
}
