/*
 * Holds four precomputed tread depth figures for one measurement, and returns one of them through
 * GetValue according to DepthSelection, which defaults to Auto.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Tirescan.Core
{
    public class TreadDepthResultValues
    {
        public enum DepthSelectionType
        {
            Highest,
            Auto
        }
        public DepthSelectionType DepthSelection { get; set; } = DepthSelectionType.Auto; 

        public float MedianAverage { get; }
        public float FrequentAverage { get; }
        public float FrequentMedianAverage { get; }
        public float MaximumValue { get; }

        public TreadDepthResultValues(float medianAverage, float frequentAverage, float frequentMedianAverage, float maximumValue)
        {
            MedianAverage = medianAverage;
            FrequentAverage = frequentAverage;
            FrequentMedianAverage = frequentMedianAverage;
            MaximumValue = maximumValue;
        }

        /// <summary>
        /// Auto returns the largest of the three averages, and Highest also weighs MaximumValue
        /// against them. Any enum value outside the two named ones throws
        /// InvalidOperationException.
        /// </summary>
        public float GetValue()
        {
            if (DepthSelection == DepthSelectionType.Auto)
                return GetBestValue();
            if (DepthSelection == DepthSelectionType.Highest)
                return GetHighestValue();
            throw new InvalidOperationException(DepthSelection + " unknown");
        }

        private float GetBestValue()
        {
            return Math.Max(Math.Max(MedianAverage, FrequentAverage), FrequentMedianAverage);
        }

        private float GetHighestValue()
        {
            // Example: averages of 3.1, 3.4 and 3.3 with a MaximumValue of 4.0 give 3.4 under Auto
            // and 4.0 under Highest.
            return Math.Max(MaximumValue, GetBestValue());
        }
    }
}
