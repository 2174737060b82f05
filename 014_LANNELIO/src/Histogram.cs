using System;
using System.Linq;

namespace LANNELIO
{
	#pragma warning disable 661, 660
	/// <summary>
	/// Values are grouped into equal-width bins spanning MinValue to MaxValue, so the bin width is
	/// Range / BinCount rather than any requested step. Arithmetic on T goes through dynamic, so T
	/// must support subtraction, addition and division at runtime.
	/// </summary>
	public class Histogram<T> where T : System.IComparable<T>
	{
		private System.Collections.Generic.List<T>[] bins;

		#region Properties

		public int MaxFreq { get; private set; }	
		public int MaxFreqBin { get; private set; }
		public T _minValue;
		public T _maxValue;

		public int BinCount {
			get { return bins.Length; }
		}

		public T MinValue {
			get { return _minValue; }
			
			private set {
				// UpdateRange runs only on a real change, so setting a bound to its current value
				// leaves Range as it was.
				if (!value.Equals(_minValue)) {
					_minValue = value;
					UpdateRange ();
				}
			}
		}

		public T MaxValue {
			get { return _maxValue; }
			
			private set {
				if (!value.Equals(_maxValue)) {
					_maxValue = value;
					UpdateRange ();
				}
			}
		}

		public T Range { get; private set; }

		public int ValCount { get; protected set; }
		#endregion
		#region Constructors
		/// <summary>
		/// Histogram constructor
		/// </summary>
		/// <param name="values">An enumerable of the values being graphed</param>
		/// <param name="stepWidth">The width of each bin</param>
		public Histogram(System.Collections.Generic.IEnumerable<T> values, T stepWidth)
		{
			if (values != null && values.Any()) {
				dynamic min = values.Min();
				dynamic max = values.Max();
				MinValue = min;
				MaxValue = max;
				if (min != max) {
					// Bin count is Range / stepWidth rounded, so the real width can differ from
					// stepWidth; e.g. a range of 10 with a step of 3 gives 3 bins of width 3.33.
					bins = new System.Collections.Generic.List<T>[(int)Math.Round((dynamic)this.Range / stepWidth)];
				} else {
					//Degenerate case, all same values
					bins = new System.Collections.Generic.List<T>[0];
				}
				
				for (int i = 0; i < bins.Length; i++) {
					bins [i] = new System.Collections.Generic.List<T>();
				}
				AddDataPoints(values);
			} else {
				bins = new System.Collections.Generic.List<T>[0];
			}
		}
		/// <summary>
		/// Histogram constructor, if bin range is known already.
		/// </summary>
		/// <param name="num_bins">Num_bins.</param>
		/// <param name="min_val">Minimum value</param>
		/// <param name="max_val">Max_val.</param>
		public Histogram(int num_bins, T min_val, T max_val)
		{
			MinValue = min_val;
			MaxValue = max_val;
			bins = new System.Collections.Generic.List<T>[num_bins];
			for (int i = 0; i < bins.Length; i++) {
				bins[i] = new System.Collections.Generic.List<T>();
			}
		}
		#endregion
		#region Adding data

		/// <summary>
		/// Adds a collection of data points to the histogram
		/// </summary>
		/// <param name="dataPoints">Collection of data points to add</param>
		public void AddDataPoints(System.Collections.Generic.IEnumerable<T> dataPoints) {
			if (dataPoints != null) {
				foreach (T point in dataPoints) {
					AddDataPoint(point);
				}
			}
		}

		/// <summary>
		/// Adds a data point to a bin of the histogram
		/// </summary>
		/// <param name="dataPoint">Data point to add</param>
		public void AddDataPoint(T dataPoint) {
			// A histogram with zero bins (all values equal) ignores every point.
			if (BinCount == 0) {
				return;
			}
			int i = GetIndexByValue(dataPoint);
			// Points outside the bins are dropped and are not counted in ValCount.
			if (i >= 0 && i < this.bins.Length) {
				if (bins [i] == null) {
					bins [i] = new System.Collections.Generic.List<T>();
				}
				bins [i].Add (dataPoint);
				// A strict comparison means that on a tie the bin that reached the count first
				// stays MaxFreqBin.
				if (bins [i].Count > MaxFreq) {
					MaxFreq = bins [i].Count;
					MaxFreqBin = i;
				}
				ValCount++;
			}
		}
		#endregion
		#region Retrieving data

		public int GetFreq(int i) {
			return bins [i].Count;
		}

		public int GetFreqByValue(T value) {
			int i = GetIndexByValue(value);
			if (i < 0) {
				return -1;
			} 
			return GetFreq(i);
		}
		public BinRangeValue<T> FindNextOccurringValue(T value) {
			//Check the bin the value falls into
			int startIndex = GetIndexByValue(value, false);
			int freq = 0;
			if (startIndex > -1 && startIndex < BinCount) {
				freq = GetFreq(startIndex);
				if (freq > 0) {
					return this.GetBinRange(startIndex);
				}
			}
			//Search around the value for nonzero values
			//Start with a radius of 1 away, then increment the radius outwards in both directions
			for (int i = startIndex + 1 , j = startIndex - 1; freq == 0 && (j > -1 || i < BinCount); i++, j--) {
				if (i > -1 && i < BinCount && GetFreq (i) > 0) {
					//Return i, which is the closest value to the search start
					return this.GetBinRange(i);
				} 
				if (j > -1 && j < BinCount && GetFreq (j) > 0) {
					//Return j, which is the closest value to the search start
					return this.GetBinRange(j);
				}
			}
			// Index -1 marks that every bin is empty.
			return new BinRangeValue<T>(default(T), default(T), -1);
		}
		/// <summary>
		/// Retrieves the index of the bin that the value falls into
		/// </summary>
		/// <returns>The index.</returns>
		/// <param name="value">Value.</param>
		/// <param name="insideRanges">If set to <c>true</c> inside ranges.</param>
		public int GetIndexByValue(T value, bool insideRanges = true) {
			// With no bins or a non-positive range, no index can be computed, so -1 means "no
			// bin".
			if (BinCount == 0 || (dynamic)this.Range <= 0) {
				return -1;
			}
			// Bin index is floor((value - MinValue) / (Range / BinCount)); e.g. min 0, max 10 and
			// 5 bins give a width of 2, so 3 goes to bin 1 and 10 comes out as 5.
			int i = (int)Math.Floor((double)(value - (dynamic)MinValue) * BinCount / (double)(dynamic)this.Range);
			// MaxValue itself would land one past the last bin, so it is folded into the last bin
			// to keep the upper bound inclusive.
			if (i >= BinCount && value.CompareTo(MaxValue) == 0) {
				i = BinCount - 1;
			}
			// With insideRanges false, out-of-range indices such as -3 or BinCount + 2 are
			// returned as is, so FindNextOccurringValue can search outward from outside the bins.
			if (insideRanges) {
				if (i < 0 || i >= BinCount) {
					return -1;
				}
			}
			return i;
		}
		/// <summary>
		/// Gets the values of a certain bin.
		/// </summary>
		/// <returns>The bin values.</returns>
		/// <param name="i">Index of the bin</param>
		public System.Collections.Generic.List<T> GetBinValues(int i) {
			return bins [i];
		}
		/// <summary>
		/// Gets the range of values that correspond to a specific bin.
		/// </summary>
		/// <returns>The bin range.</returns>
		/// <param name="i">Index of the bin.</param>
		public BinRangeValue<T> GetBinRange(int i) {
			if (BinCount == 0) {
				return new BinRangeValue<T>(default(T), default(T), -1);
			}
			dynamic binWidth = (dynamic)this.Range / BinCount;
			dynamic minVal = (dynamic)MinValue + ((dynamic)i * binWidth);
			dynamic maxVal = (minVal + binWidth);
			return new BinRangeValue<T>(minVal, maxVal, i);
		}
		/// <summary>
		/// Gets the min value of a specific bin.
		/// </summary>
		/// <returns>The min value.</returns>
		/// <param name="i">Index of the bin.</param>
		public T GetBinStartValue(int i) {
			if (BinCount == 0) {
				return default(T);
			}
			dynamic binWidth = (dynamic)this.Range / BinCount;
			dynamic minVal = ((dynamic)i * binWidth) + MinValue;
			return minVal;
		}
		/// <summary>
		/// Gets the max value of a specific bin.
		/// </summary>
		/// <returns>The max value.</returns>
		/// <param name="i">Index of the bin.</param>
		public T GetBinEndValue(int i) {
			if (BinCount == 0) {
				return default(T);
			}
			dynamic binWidth = (dynamic)this.Range / BinCount;
			dynamic maxVal = (((dynamic)(i+1) * binWidth) + MinValue);
			return maxVal;
		}
		public T GetBinMidValue(int i) {
			if (BinCount == 0) {
				return default(T);
			}
			dynamic binWidth = (dynamic)this.Range / BinCount;
			// The half-bin offset makes the product non-integral, so for integer T the cast back
			// to T may lose the fraction; e.g. min 0 with a width of 3 gives 1.5 for bin 0.
			dynamic minVal = (((dynamic)(i + 0.5)) * binWidth) + MinValue;
			return (T)minVal;
		}

		void UpdateRange() {
			Range = (dynamic)MaxValue - MinValue;
		}
		#endregion
	}
}
