/*
 * Collects every rating result for one tire: depth values and levels, a depth ValueRating, a
 * WearRating, visual inspections and per-sector levels. Reflection finds each public property
 * whose type implements IRating. GetAllRatings joins those with the visual inspections, sorted
 * from the highest level down, and GeneralRatingLevel, CountDefects and Clear all build on that
 * lookup. IsEmpty compares against a shared rating made without a tire. Rating thresholds come
 * from the tire's project when that project has set any.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Tirescan.Data
{
    public class TireRating
    {
        public BaseTireMap? Tire
        {
            get;
        }

        public ERatingLevel GeneralRatingLevel
        {
            get
            {
                // Starts at Unknown and rises to the largest RatingLevel found, so the result
                // follows the enum's order; with no ratings, Unknown is returned.
                ERatingLevel hr = ERatingLevel.Unknown;
                foreach (var IRating in this.GetAllRatings())
                {
                    if (IRating.RatingLevel > hr)
                    {
                        hr = IRating.RatingLevel;
                    }
                }
                return hr;
            }
        }

        public ERatingLevel TreadDepthRatingLevel
        {
            get;
            set;
        } = ERatingLevel.Unknown;

        /// <summary>
        /// -1 marks a depth that has not been set, which is also the value Empty holds.
        /// </summary>
        public float TreadDepthValue
        {
            get;
            set;
        } = -1;

        public ERatingLevel ShoulderDepthRatingLevel
        {
            get;
            set;
        } = ERatingLevel.Unknown;

        public float ShoulderDepthValue
        {
            get;
            set;
        } = -1;

        public ValueRating DepthRating
        {
            get { return _depthRating; }
            set
            {
                // Null is replaced with a fresh empty rating, so DepthRating, like WearRating
                // below, is never null and GetAllRatings always finds it.
                _depthRating = (value != null) ? value : new ValueRating();
            }
        }
        private ValueRating _depthRating = new ValueRating();

        /// <summary>
        /// Takes whichever of the tread and shoulder levels has the larger enum value.
        /// </summary>
        public ERatingLevel DepthRatingLevel => TreadDepthRatingLevel > ShoulderDepthRatingLevel ? TreadDepthRatingLevel : ShoulderDepthRatingLevel;

        public WearRating WearRating
        {
            get { return _wearRating; }
            set
            {
                _wearRating = (value != null) ? value : new WearRating();
            }
        }
        private WearRating _wearRating = new WearRating();

        public float Value => TreadDepthValue;

        public VisualInspectionCollection VisualInspections
        {
            get;
        } = new VisualInspectionCollection();

        public bool IsRatingPlausible
        {
            get;
            set;
        } = true;

        public ECalcType CalcType
        {
            get;
            set;
        }

        public Dictionary<ETireSectors, ERatingLevel> SectorRatings { get; } = new Dictionary<ETireSectors, ERatingLevel>();

        /// <summary>
        /// A shared instance with no tire and every field at its initial value; IsEmpty compares
        /// other ratings against it.
        /// </summary>
        public static TireRating Empty => _empty;
        private static readonly TireRating _empty = new TireRating(null);

        public bool IsEmpty
        {
            get
            {
                TireRating emptyRating = TireRating.Empty;
                // A rating counts as empty only while its levels, depth values, depth and wear
                // ratings and inspection list all match their starting state. SectorRatings,
                // CalcType and IsRatingPlausible are not part of this check.
                if ((GeneralRatingLevel == emptyRating.GeneralRatingLevel) && this.DepthRating.IsEmpty
                    && (this.DepthRatingLevel == emptyRating.DepthRatingLevel)
                    && (this.TreadDepthRatingLevel == emptyRating.TreadDepthRatingLevel))
                    if (this.TreadDepthValue.Equals(emptyRating.TreadDepthValue))
                        if ((this.ShoulderDepthRatingLevel == emptyRating.ShoulderDepthRatingLevel))
                            if (this.ShoulderDepthValue.Equals(emptyRating.ShoulderDepthValue))
                                if (this.WearRating.IsEmpty)
                                    if (this.VisualInspections.Count == 0)
                                        return true;

                return false;
            }
        }

        public TireRating(BaseTireMap? tire)
        {
            this.Tire = tire;
        }

        public IEnumerable<IRating> GetAllRatings()
        {
            var propertyInfos = GetAllRatingProperties();
            var ratings = new List<IRating>();
            foreach (var pi in propertyInfos)
            {
                var rating = pi.GetValue(this) as IRating;
                if (rating != null)
                    ratings.Add(rating);
            }

            // Visual inspections are appended after the reflected ratings. OrderByDescending is a
            // stable sort, so ratings with equal levels keep this order behind the higher ones.
            ratings.AddRange(GetOrderedVisualInspections());

            return OrderRatings(ratings);
        }

        public static IOrderedEnumerable<IRating>? OrderRatings(IEnumerable<IRating>? unorderedRatings)
        {
            if (unorderedRatings is null)
                return null;

            return unorderedRatings.OrderByDescending(vi => vi.RatingLevel);
        }

        public IOrderedEnumerable<VisualInspection> GetOrderedVisualInspections()
        {
            return VisualInspections.OrderByDescending(vi => vi.RatingLevel);
        }

        /// <summary>
        /// Counts only Marginal and Critical results; every other level is not a defect.
        /// </summary>
        public int CountDefects() => GetAllRatings().Where(r => r.RatingLevel == ERatingLevel.Marginal || r.RatingLevel == ERatingLevel.Critical).Count();

        public void Clear(bool automaticOnly)
        {
            var propertyInfos = GetAllRatingProperties();

            foreach (var pi in propertyInfos)
            {
                // A rating is replaced by a new default instance of its runtime type when it was
                // not set manually, or in every case when automaticOnly is false. For example,
                // Clear(true) keeps a WearRating marked Manually.
                var rating = pi.GetValue(this) as IRating;
                if (rating != null)
                    if (!rating.Manually || !automaticOnly)
                        pi.SetValue(this, Activator.CreateInstance(pi.GetValue(this)!.GetType()));
            }

            // Visual inspections are cleared only when automaticOnly is false, and then all of
            // them are removed, automatic ones included.
            if (!automaticOnly)
                this.VisualInspections.Clear();
        }

        private IEnumerable<PropertyInfo> GetAllRatingProperties()
        {
            PropertyInfo[] properties = this.GetType().GetProperties();

            // GetType makes the search include properties added by a derived class. A property is
            // picked when its declared type implements IRating.
            return properties.Where(pi => typeof(IRating).IsAssignableFrom(pi.PropertyType));
        }

        public TireRatingParams GetTireRatingParams()
        {
            // Starts from Empty, whose four depths are -1. The project's parameters replace it
            // only when the tire belongs to a TireMapProject whose parameters differ from Empty.
            TireRatingParams trp = TireRatingParams.Empty;

            var project = this.Tire?.Project as TireMapProject;
            if (project is not null)
                if (!project.RatingParams.IsEmpty)
                    trp = project.RatingParams;

            return trp;
        }

        public ResultInfo[] GetResultInfos()
        {
            return new ResultInfo[0];
        }

        public void SetResultInfos(ResultInfo[]? results)
        {
        }

        public float GetRoundedValue(uint decimals) => RoundValue(this.Value, decimals);

        public static float RoundValue(float value, uint decimals) => MeasureResultHelper.GetRoundedValue(value, decimals);
    }
}
