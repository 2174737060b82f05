/*
 * Holds a vehicle's tires as maps keyed by TirePosition and ties them to vehicle data, a rating
 * and a scan sequence. Tires are added through AddTire, CreateTiresByLayout or SetPositionOfTire,
 * and every map add or remove raises TireLayoutChanged and refreshes the scan sequence's list.
 * GetTireLayout turns the current positions into a TireLayout, while CreateTiresByLayout rebuilds
 * the maps from one. Lookups match positions under a chosen ETirePositionMatching mode.
 * HasMixedTireSetup compares seasons, sizes, models and tread widths across all tires.
 */
using LANNELIO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Linq;
using System.Xml.Serialization;
using Tirescan.Data.Properties;

namespace Tirescan.Data
{
    public abstract class TireMapProject : MapProject<TirePosition>
    {
        String _vIN = "";
        String _vehicleManufacturer = "";
        String _vehicleModel = "";
        String _licensePlate = "";
        /// <summary>
        /// Starts at -1 instead of 0, so a mileage that was never set can be told apart from a real
        /// zero reading.
        /// </summary>
        int _mileage = -1;
        VehicleRating _rating;

        TireRatingParams _ratingParams = TireRatingParams.Empty;

        /// <summary>
        /// Replaced only through the ScanSequence setter, which moves the event subscription to the
        /// new instance.
        /// </summary>
        VehicleScanSequence _scanSequence;

        /// <summary>
        /// Set only while SetPositionOfTire moves a tire, so that the move raises a single
        /// TireLayoutChanged event instead of one for each map change.
        /// </summary>
        bool disableTireLayoutChangedEvent;

        /// <summary>
        /// Event is fired when tire rating was changed
        /// </summary>
        public event EventHandler RatingChanged;

        /// <summary>
        /// Event is fired when tire rating params were changed
        /// </summary>
        public event EventHandler RatingParamsChanged;

        /// <summary>
        /// When true, AddTire first removes whatever map holds the target position, so each
        /// position keeps at most one tire.
        /// </summary>
        public abstract bool FixedTireLayout { get; }

        public event EventHandler ScanSequenceChanged;

        /// <summary>
        /// Called by CreateTire and CreateTiresByLayout; CreateTire only keeps the result if it is
        /// a BaseTireMap.
        /// </summary>
        protected abstract IBaseMap CreateMap();

        /// <summary>
        /// Returns only TireMap entries, in GetAllMapsAscending order, and returns null if that
        /// call gives null.
        /// </summary>
        public TireMap[] Tires 
        {
            get {
                IBaseMap[] maps = GetAllMapsAscending();
                if (maps == null) return null;

                var tires = maps.OfType<TireMap>();
                if (tires == null) return null;

                return tires.ToArray();
            }
        }

        public String VIN
        {
            get { return _vIN; }
            set
            {
                if (value != _vIN)
                {
                    OnPropertyChanging("VIN");
                    _vIN = value;
                    OnPropertyChanged("VIN");
                }
            }
        }

        public String VehicleManufacturer
        {
            get { return _vehicleManufacturer; }
            set
            {
                if (value != _vehicleManufacturer)
                {
                    OnPropertyChanging("VehicleManufacturer");
                    _vehicleManufacturer = value;
                    OnPropertyChanged("VehicleManufacturer");
                }
            }
        }

        public String VehicleModel
        {
            get { return _vehicleModel; }
            set
            {
                if (value != _vehicleModel)
                {
                    OnPropertyChanging("VehicleModel");
                    _vehicleModel = value;
                    OnPropertyChanged("VehicleModel");
                }
            }
        }

        public String LicensePlate
        {
            get { return _licensePlate; }
            set
            {
                if (value != _licensePlate)
                {
                    OnPropertyChanging("LicensePlate");
                    _licensePlate = value;
                    OnPropertyChanged("LicensePlate");
                }
            }
        }

        public int Mileage
        {
            get { return _mileage; }
            set
            {
                if (value != _mileage)
                {
                    OnPropertyChanging("Mileage");
                    _mileage = value;
                    OnPropertyChanged("Mileage");
                }
            }
        }

        /// <summary>
        /// This is the highest axle number among the element keys, not a count of distinct axles.
        /// For example, positions on axles 1 and 3 give 3, and no positions or only axle 0 give 0.
        /// </summary>
        public int AxleCount
        {
            get
            {
                int count = 0;
                foreach (var pos in Elements.Select(e => e.Key))
                {
                    if (pos.Axle > count)
                    {
                        count = pos.Axle;
                    }
                }
                return count;
            }
        }
        

        /// <summary>
        /// True when every tire is Completed or Skipped, and also true when the project has no
        /// tires.
        /// </summary>
        public virtual bool Completed
        {
            get
            {
                foreach (var tire in Tires)
                {
                    switch (tire.MeasureStatus)
                    {
                        case EMeasurementStatus.Completed:
                        case EMeasurementStatus.Skipped:
                            break;
                        default:
                            return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Raises RatingChanged before PropertyChanged, and only when the new value differs from
        /// the current one.
        /// </summary>
        public VehicleRating Rating
        {
            get { return _rating; }
            set
            {
                if (value != Rating)
                {
                    _rating = value;
                    RatingChanged?.Invoke(this, EventArgs.Empty);
                    OnPropertyChanged("Rating");
                }
            }
        }

        /// <summary>
        /// Unlike Rating, this raises RatingParamsChanged on every assignment, even when the value
        /// is unchanged, and raises no PropertyChanged.
        /// </summary>
        public TireRatingParams RatingParams
        {
            get
            {
                return _ratingParams;
            }

            set
            {
                _ratingParams = value;
                RatingParamsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// CyriRia Sequence to measure all tires efficient 
        /// </summary>
        public VehicleScanSequence ScanSequence
        {
            get
            {
                return _scanSequence;
            }
            
            // Moves the handler from the old sequence to the new one, so events from a replaced
            // sequence stop reaching this project. The project's own event is raised with the
            // project as sender.
            protected set
            {
                if (ScanSequence != null)
                {
                    ScanSequence.ScanSequenceChanged -= OnScanSequenceChanged;
                }
                _scanSequence = value;
                if (ScanSequence != null)
                {
                    ScanSequence.ScanSequenceChanged += OnScanSequenceChanged;
                }
                ScanSequenceChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Starts with an empty-way sequence, so ScanSequence is non-null from construction on.
        /// </summary>
        public TireMapProject()
            : base()
        {
            ScanSequence = new VehicleScanSequence(ScanSequenceWay.Empty, this);
        }

        /// <summary>
        /// A null tire is ignored. The tire gets this project as owner before it is added, so
        /// handlers run by the add already see that link.
        /// </summary>
        public virtual void AddTire(BaseTireMap tire, TirePosition pos)
        {
            if (tire == null)
            {
                return;
            }

            tire.VehicleProject = this;
            if (FixedTireLayout)
            {
                RemoveByKey(pos);
            }

            AddMap(pos, tire);
        }

        /// <summary>
        /// A new TireMap takes its season from the last tire in ascending order. The new map is not
        /// added to the project; callers add it through AddTire.
        /// </summary>
        public BaseTireMap CreateTire()
        {
            var tire = CreateMap() as BaseTireMap;

            if (tire is TireMap map)
            {
                var last = Tires.LastOrDefault();
                if (last != null)
                {
                    map.Season = last.Season;
                }
            }

            return tire;
        }

        /// <summary>
        /// With filterNoneSeason set, tires whose season is None are left out; otherwise the result
        /// has one entry for each tire, duplicates included.
        /// </summary>
        public ETireSeasons[] GetTireSeasons(bool filterNoneSeason = false)
        {
            var seasons = Tires.Select(t => t.Season);
            if (filterNoneSeason)
            {
                seasons = seasons.Where(s => s != ETireSeasons.None);
            }
            return seasons.ToArray();
        }

        /// <summary>
        /// Each criterion stays null when its flag is not set, and false or true when it was
        /// checked. A tire with no value for a criterion is left out of that comparison.
        /// </summary>
        public MixedTireSetupResult HasMixedTireSetup(
            EMixedTireSetupDetermination settings = EMixedTireSetupDetermination.All,
            float treadWidthMaxDeviation = 0f)
        {
            bool? hasDifferentTireSeasons = null;
            if (settings.HasFlag(EMixedTireSetupDetermination.BySeason))
            {
                IEnumerable<ETireSeasons> seasons = GetTireSeasons(true);
                seasons = seasons.Distinct();
                hasDifferentTireSeasons = seasons.Count() > 1;
            }

            bool? hasDifferentTireSizes = null;
            if (settings.HasFlag(EMixedTireSetupDetermination.ByTireSizes))
            {
                var sizes = Tires.Select(tire =>
                {
                    if (string.IsNullOrEmpty(tire.TireSize))
                    {
                        return null;
                    }

                    // A size text that fails to parse becomes a default TireSize rather than being
                    // dropped, so it still takes part in the distinct count.
                    return TireSize.TryParse(tire.TireSize, out TireSize size)
                        ? size
                        : new TireSize();
                }).Where(size => size != null);

                sizes = sizes.Distinct();
                hasDifferentTireSizes = sizes.Count() > 1;
            }

            bool? hasDifferentTireModels = null;
            if (settings.HasFlag(EMixedTireSetupDetermination.ByTireModels))
            {
                // Models are lowercased before comparison, so models that differ only in letter
                // case count as one.
                var models = Tires.Select(tire => tire.Model?.ToLower()).Where(model => !string.IsNullOrEmpty(model));
                models = models.Distinct();

                hasDifferentTireModels = models.Distinct().Count() > 1;
            }

            bool? hasDifferentTreadWidths = null;
            // Skipped when the allowed deviation is 0 or less. Only positive widths count, and at
            // least two are needed. For example, widths 200 and 203 with a deviation of 2 give 3 >
            // 2, so the result is true.
            if (settings.HasFlag(EMixedTireSetupDetermination.ByTreadWidth) && treadWidthMaxDeviation > 0)
            {
                var widths = Tires.Select(tire => tire.CalculateTreadWidth()).Where(width => width > 0);
                if (widths.Count() > 1)
                {
                    hasDifferentTreadWidths = widths.Max() - widths.Min() > treadWidthMaxDeviation;
                }
            }

            return new MixedTireSetupResult()
            {
                HasDifferentSeasons = hasDifferentTireSeasons,
                HasDifferentTireSizes = hasDifferentTireSizes,
                HasDifferentTreadWidths = hasDifferentTreadWidths,
                HasDifferentTireModels = hasDifferentTireModels,
            };
        }

        /// <summary>
        /// The scan sequence list is refreshed even when TireLayoutChanged is held back during a
        /// move.
        /// </summary>
        public override void RaiseMapAdded(MapEventArgs e)
        {
            base.RaiseMapAdded(e);

            if (!disableTireLayoutChangedEvent)
            {
                TireLayoutChanged?.Invoke(this, EventArgs.Empty);
            }

            ScanSequence?.UpdateSequenceList();
        }

        /// <summary>
        /// <inheritdoc cref="MapCollection{TLocation}.RaiseMapRemoved(MapEventArgs)"/> Also fire <see cref="TireLayoutChanged"/>
        /// </summary>
        /// <param name="e">mapping data</param>
        public override void RaiseMapRemoved(MapEventArgs e)
        {
            base.RaiseMapRemoved(e);

            // Held back while SetPositionOfTire runs, which raises the event itself once the move
            // is done.
            if (!disableTireLayoutChangedEvent)
            {
                TireLayoutChanged?.Invoke(this, EventArgs.Empty);
            }

            ScanSequence?.UpdateSequenceList();
        }

        /// <summary>
        /// Get <see cref="TireLayout"/> from tires
        /// </summary>
        /// <returns>Tire layout</returns>
        public TireLayout GetTireLayout()
        {
            List<Axle> axles = new List<Axle>();

            // Tires with a vehicle position are merged into one Axle per axle number; all other
            // tires each add an axle 0 with no tire type.
            foreach (TireMap tire in Tires)
            {
                TirePosition pos = tire.GetLocation();
                if (pos.HasVehiclePos)
                {
                    EAxleSides axle;
                    switch(pos.AxlePos)
                    {
                        case ESide.Right:
                            axle = EAxleSides.Right;
                            break;
                        case ESide.Both:
                            axle = EAxleSides.Both;
                            break;
                        case ESide.Left:
                            axle = EAxleSides.Left;
                            break;
                        default:
                            axle = EAxleSides.None;
                            break;
                    }

                    Axle axleLayout = axles.Where(a => a.Number == pos.Axle).FirstOrDefault();
                    // An empty result means no axle with this number was collected yet. The first
                    // tire found on an axle sets its Single or Twin type, and later tires only add
                    // their side.
                    if (axleLayout.IsEmpty)
                    {
                        axleLayout = new Axle(pos.Axle,
                                              pos.TwinTirePos != ETwinType.none ? EAxleTireType.Twin : EAxleTireType.Single,
                                              axle,
                                              pos.VehicleLocation);
                    }
                    else
                    {
                        // The stored axle is removed and re-added after the side is combined in,
                        // so tires on Left and then Right give Sides Left | Right.
                        axles.Remove(axleLayout);
                        axleLayout.Sides |= axle;
                    }

                    axles.Add(axleLayout);
                }
                else
                {
                    axles.Add(new Axle(0, EAxleTireType.None, EAxleSides.None, pos.VehicleLocation));
                }
            }

            return new TireLayout(axles);
        }

        /// <summary>
        /// Clears every existing map first, so a null layout leaves the project empty. Otherwise
        /// one new map is added per position the layout produces.
        /// </summary>
        public void CreateTiresByLayout(TireLayout layout)
        {
            Clear();
            if (layout != null)
            {
                foreach (TirePosition pos in layout.CreateTirePositions())
                {
                    AddMap(pos, CreateMap());
                }
            }
        }

        /// <summary>
        /// Combines the matches for all given positions, and the HashSet drops a tire that matches
        /// more than one of them.
        /// </summary>
        public TireMap[] GetByLocations(IEnumerable<TirePosition> positions, ETirePositionMatching matching = ETirePositionMatching.Default)
        {
            HashSet<TireMap> tires = new HashSet<TireMap>();
            foreach (var position in positions)
            {
                var map = GetByLocation(position, matching);
                if (map != null && map.Any())
                {
                    foreach (var t in map)
                    {
                        tires.Add(t);
                    }
                }
            }
            return tires.ToArray();
        }

        /// <summary>
        /// Every element value is cast to TireMap, so a matching map of another type makes the cast
        /// throw.
        /// </summary>
        public TireMap[] GetByLocation(TirePosition position, ETirePositionMatching matching = ETirePositionMatching.Default)
        {
            return Elements
                .Where(e => e.Key.Equals(position, matching))
                .Select(e => e.Value)
                .Cast<TireMap>()
                .ToArray() ?? Array.Empty<TireMap>();
        }

        public TireMap[] GetByLocation(int axle, ESide axlePos, ETwinType twinPos, EVehicleSegment vehiclePos)
        {
            return GetByLocation(new TirePosition(axle, axlePos, twinPos, vehiclePos), ETirePositionMatching.Default);
        }

        /// <summary>
        /// The vehicle segment is passed as None and ignored by the matching mode.
        /// </summary>
        public TireMap[] GetByLocation(int axle, ESide axlePos, ETwinType twinPos)
        {
            return GetByLocation(new TirePosition(axle, axlePos, twinPos, EVehicleSegment.None), ETirePositionMatching.IgnoreVehicleSegment);
        }

        /// <summary>
        /// The twin position and segment are passed as none and matched with IgnoreLocation.
        /// </summary>
        public TireMap[] GetByLocation(int axle, ESide axlePos)
        {
            return GetByLocation(new TirePosition(axle, axlePos, ETwinType.none, EVehicleSegment.None), ETirePositionMatching.IgnoreLocation);
        }

        /// <summary>
        /// Only RightToLeft is supported. For each axle from 1 to AxleCount, right tires come
        /// first, then left, then both-side tires.
        /// </summary>
        public TireMap[] GetByDirection(EOrderDirection direction)
        {
            if (direction != EOrderDirection.RightToLeft)
            {
                throw new NotImplementedException("Other directions are not implemented");
            }
            
            List<TireMap> list = new List<TireMap>();
            for (int i = 1; i <= AxleCount; i++)
            {
                var tires = GetByLocation(i, ESide.Right);
                if (tires != null)
                {
                    foreach (var tire in tires)
                    {
                        list.Add(tire);
                    }
                }

                tires = GetByLocation(i, ESide.Left);
                if (tires != null)
                {
                    foreach (var tire in tires)
                    {
                        list.Add(tire);
                    }
                }
                
                tires = GetByLocation(i, ESide.Both);
                if (tires != null)
                {
                    foreach (var tire in tires)
                    {
                        list.Add(tire);
                    }
                }
            }

            // Appends tires the axle loop missed, such as those on axle 0, in ascending map order,
            // so each tire appears once.
            foreach (var tire in GetAllMapsAscending().OfType<TireMap>())
            {
                if (!list.Contains(tire))
                {
                    list.Add(tire);
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// Matches by the tire reference; if the tire is not in the project, the result is the
        /// default TirePosition.
        /// </summary>
        public TirePosition GetPositionOfTire(BaseTireMap tire)
        {
            var pos = Elements.FirstOrDefault(l => l.Value == tire).Key;
            return pos;
        }

        /// <summary>
        /// Returns early when the tire already has this position. Otherwise it throws
        /// WarningException if the tire is not in the project or another tire holds the position.
        /// </summary>
        public void SetPositionOfTire(BaseTireMap tire, TirePosition position)
        {
            TirePosition currentPos = tire.GetLocation();
            if (currentPos == position) return;

            var positions = Elements;
            if (!Contains(tire))
            {
                throw new WarningException(Strings.TireNotPartOfProject);
            }
            // Empty and spare-tire positions may be shared, so they are exempt from the occupied
            // check.
            if (!position.IsEmpty && !position.IsSpareTire && positions.Any(m => m.Key == position))
            {
                throw new WarningException(Strings.TirePositionAlreadyExists);
            }

            try
            {
                // The flag holds back per-map events during the move, and the finally block clears
                // it and raises one TireLayoutChanged even if AddMap throws.
                disableTireLayoutChangedEvent = true;
                AddMap(position, tire);
            }
            finally
            {
                disableTireLayoutChangedEvent = false;
                TireLayoutChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Builds a layout from the current tires and returns the lowest valid axle number, or 0
        /// when there are no valid axles.
        /// </summary>
        public int GetFirstAxle()
        {
            var layout = GetTireLayout();
            var axles = layout?.Axles?.Where(axle => axle.IsValid);
            if (axles == null || axles.Any() == false)
            {
                return 0;
            }
            return axles.Min(axle => axle.Number);
        }

        /// <summary>
        /// Returns the highest valid axle number from a freshly built layout, or 0 when no valid
        /// axle exists.
        /// </summary>
        public int GetLastAxle()
        {
            var layout = GetTireLayout();
            var axles = layout?.Axles?.Where(axle => axle.IsValid);
            if (axles == null || axles.Any() == false)
            {
                return 0;
            }
            return axles.Max(axle => axle.Number);
        }

        /// <summary>
        /// The sequence is assigned first so the setter moves the subscription, and then it is
        /// updated, so change events from the update reach this project's listeners.
        /// </summary>
        public void SetScanSequenceWay(ScanSequenceWay way)
        {
            ScanSequence = new VehicleScanSequence(way, this);
            ScanSequence.UpdateSequence();
        }

        /// <summary>
        /// Forwards the sequence's original sender and arguments rather than replacing them with
        /// the project.
        /// </summary>
        void OnScanSequenceChanged(object sender, EventArgs e)
        {
            ScanSequenceChanged?.Invoke(sender, e);
        }
        
        public event EventHandler TireLayoutChanged;   
    }

    /// <summary>
    /// Each flag is null when its criterion was not checked; IsMixedTireSetup treats null the same
    /// as false, so only an explicit true counts as mixed.
    /// </summary>
    public class MixedTireSetupResult
    {
        public bool? HasDifferentSeasons { get; set; }
        public bool? HasDifferentTireSizes { get; set; }
        public bool? HasDifferentTreadWidths { get; set; }
        public bool? HasDifferentTireModels { get; set; }
        public bool IsMixedTireSetup =>
            HasDifferentSeasons == true
            ||
            HasDifferentTireSizes == true
            ||
            HasDifferentTreadWidths == true
            ||
            HasDifferentTireModels == true;
    }
}
