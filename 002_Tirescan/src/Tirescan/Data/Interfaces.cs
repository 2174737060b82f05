using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using LANNELIO;

namespace Tirescan.Data
{
    /// <summary>
    /// A map of a project, whatever its value type (see <see cref="BaseMap{T}"/>).
    /// </summary>
    public interface IBaseMap : INotifyPropertyChanged, ICloneable, IDisposable
    {
        event EventHandler? MapDataChanged;
        event EventHandler? SizeChanged;
        event EventHandler? HasChangesChanged;
        event NotifyCollectionChangedEventHandler? PicturesChanged;
        event NotifyCollectionChangedEventHandler? PicturesAdded;
        event NotifyCollectionChangedEventHandler? PicturesRemoved;
        event EventHandler? MeasureStatusChanged;
        event PictureDataChangedEventHandler? PictureDataChanged;
        event EventHandler? CustomPropertyCollectionChanged;
        event CustomPropertyEventHandler? CustomPropertyAdded;
        event CustomPropertyEventHandler? CustomPropertyRemoved;
        event CustomPropertyEventHandler? CustomPropertyValueChanged;
        event EventHandler? Disposed;

        string? Name { get; set; }
        IMapProject? Project { get; set; }
        int Width { get; }
        int Height { get; }
        Size Size { get; }
        int Length { get; }
        bool IsEmpty { get; }
        bool HasChanges { get; set; }
        bool IsDisposed { get; }
        EMeasurementStatus MeasureStatus { get; set; }
        MeasurePointCollection MeasurePoints { get; }
        ObservableCollection<TireScanPhoto> Pictures { get; }
        CustomPropertyCollection CustomProperties { get; }

        void Resize(int width, int height);
        void Clear();
        void AcceptChanges();
        IntPtr CreatePinPtr();
        void FreePinPtr();
        void RaiseMapDataChanged(EventArgs e);
        void RaisePropertyChanged(string propertyName = "", bool ignoreHasChanges = false);
    }

    /// <summary>
    /// A project holding maps (see <see cref="MapProject{T}"/>).
    /// </summary>
    public interface IMapProject : INotifyPropertyChanged, INotifyPropertyChanging, IDisposable
    {
        event EventHandler IdChanged;
        event MapEventHandler MapAdded;
        event MapEventHandler MapRemoved;
        event EventHandler MapCollectionChanged;
        event MapEventHandler MapDataChanged;
        event PropertyChangedEventHandler MapPropertyChanged;
        event EventHandler HasChangesChanged;
        event NotifyCollectionChangedEventHandler PicturesChanged;
        event EventHandler CustomPropertyCollectionChanged;
        event CustomPropertyEventHandler CustomPropertyAdded;
        event CustomPropertyEventHandler CustomPropertyRemoved;
        event CustomPropertyEventHandler CustomPropertyValueChanged;
        event EventHandler Disposed;

        string ProjectType { get; }
        string Uid { get; set; }
        string Id { get; set; }
        string FilePath { get; set; }
        DateTime? Date { get; set; }
        string Comment { get; set; }
        int Count { get; }
        bool HasChanges { get; set; }
        bool HasMapChanges { get; }
        bool IsDisposed { get; }
        MeasurementDevice MeasurementDevice { get; set; }
        ObservableCollection<TireScanPhoto> Pictures { get; }
        CustomPropertyCollection CustomProperties { get; }

        IBaseMap[] GetAllMapsAscending();
        IBaseMap GetByIndex(int index);
        int GetIndexOf(IBaseMap map);
        bool Contains(IBaseMap item);
        int Remove(IBaseMap mapToRemove);
        void AcceptChanges();
        void Clear();
        void RaiseMapCollectionChanged();
        void OnMapDataChanged(MapEventArgs e);
    }

    /// <summary>
    /// A measurement placed on a map: its points and its result.
    /// </summary>
    public interface IMeasure
    {
        string Name { get; set; }
        int PointsCount { get; }
        bool IsValid { get; }
        DataPoint[] GetPoints();
        void SetPoints(IEnumerable<DataPoint> pts);
        IMeasureResult? GetResult();
        void SetResult(IMeasureResult result);
    }

    /// <summary>
    /// A measurement the user placed; it is saved with the project as XML.
    /// </summary>
    public interface IUserMeasure : IMeasure, IXmlLoadSave
    {
    }

    /// <summary>
    /// The result of a measurement.
    /// </summary>
    public interface IMeasureResult : IXmlLoadSave
    {
        float Value { get; }
        float ValueRaw { get; set; }
        float Offset { get; set; }
        bool IsOffsetSet { get; }
        ECalcType CalcType { get; set; }
        bool IsValid { get; }
        bool IsNotPlausible { get; set; }
        ResultInfo[] GetResultInfos();
        float GetRoundedValue(uint decimals);
    }

    /// <summary>
    /// One rating of a tire (see <see cref="TireRating.GetAllRatings"/>).
    /// </summary>
    public interface IRating
    {
        ERatingLevel RatingLevel { get; set; }
        RatingNote Note { get; set; }
        bool Manually { get; set; }
        bool IsEmpty { get; }
    }

    /// <summary>
    /// A map that carries an envelope map and its step widths.
    /// </summary>
    public interface IEnvelope
    {
        EnvelopeMap Envelope { get; set; }
        float EnvStepWidthAxial { get; set; }
        float EnvStepWidthRadial { get; set; }
    }

    /// <summary>
    /// A user defined property of a project or map (see <see cref="CustomPropertyBase"/>).
    /// </summary>
    public interface ICustomProperty : ICloneable
    {
        event EventHandler? NameChanged;
        event EventHandler? ValueChanged;

        string Name { get; set; }
        string? DisplayName { get; set; }
        bool HasDisplayName { get; }
        bool HasValue { get; }
        string? StringValue { get; set; }
        string? GetTranslatedDisplayName();
        ICustomProperty ClearValue();
    }
}
