/*
 * Holds four depth thresholds, critical and marginal for both tread and shoulder, and compares
 * instances by those four values. Each threshold is -1 until it is set. Empty is the instance with
 * all four at -1, so IsEmpty means nothing has been set. The two Valid properties check that at
 * least one threshold of their pair is positive.
 */
namespace Tirescan.Data
{
    public struct TireRatingParams
    {
        public static TireRatingParams Empty
        {
            get;
        } = new TireRatingParams();

        private float _criticalDepth;
        private float _marginalDepth;

        /// <summary>
        /// Sets every threshold to -1. default(TireRatingParams) and array elements skip this
        /// constructor and hold zeros instead, and IsEmpty does not treat zeros as empty.
        /// </summary>
        public TireRatingParams()
        {
            _criticalDepth = -1;
            _marginalDepth = -1;
            _criticalShoulderDepth = -1;
            _marginalShoulderDepth = -1;
        }

        public float CriticalDepth
        {
            readonly get => _criticalDepth;
            set => _criticalDepth = value;
        }

        public float MarginalDepth
        {
            readonly get => _marginalDepth;
            set => _marginalDepth = value;
        }

        private float _criticalShoulderDepth;
        public float CriticalShoulderDepth
        {
            readonly get => _criticalShoulderDepth;
            set => _criticalShoulderDepth = value;
        }

        private float _marginalShoulderDepth;
        public float MarginalShoulderDepth
        {
            readonly get => _marginalShoulderDepth;
            set => _marginalShoulderDepth = value;
        }

        public bool IsEmpty => this.Equals(TireRatingParams.Empty);

        /// <summary>
        /// True when either tread threshold is above zero; for example CriticalDepth 1.6 with
        /// MarginalDepth -1 is valid.
        /// </summary>
        public bool TreadParamsValid => (this.CriticalDepth > 0) || (this.MarginalDepth > 0);

        public bool ShoulderTreadParamsValid => (this.CriticalShoulderDepth > 0) || (this.MarginalShoulderDepth > 0);

        public override bool Equals(object? obj)
        {
            return obj is TireRatingParams param ? this == param : false;
        }

        public static bool operator ==(TireRatingParams obj1, TireRatingParams obj2)
        {
            // Floats are compared exactly with ==, so a NaN threshold makes two instances unequal.
            return (obj1.MarginalDepth == obj2.MarginalDepth) && (obj1.CriticalDepth == obj2.CriticalDepth)
                                                              && (obj1.MarginalShoulderDepth == obj2.MarginalShoulderDepth)
                                                              && (obj1.CriticalShoulderDepth == obj2.CriticalShoulderDepth);
        }

        public static bool operator !=(TireRatingParams obj1, TireRatingParams obj2) => !(obj1 == obj2);

        public override int GetHashCode() => base.GetHashCode();
    }
}
