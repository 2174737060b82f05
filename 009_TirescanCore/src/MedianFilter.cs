using System;
using System.Threading.Tasks;

namespace Tirescan.Core
{
    /// <summary>
    /// Options for Median1D. FilterRestriction defaults to the enum's zero value, and cells equal
    /// to InvalidValue are skipped.
    /// </summary>
    internal class MedianFilterParams
    {
        public int FilterLengthPerSide { get; set; }
        public IterationOrientation Orientation { get; set; }
        public FilterRestriction FilterRestriction { get; set; }
        public float InvalidValue { get; set; } = float.NaN;

        public MedianFilterParams(int filterLengthPerSide, IterationOrientation orientation, float invalidValue = float.NaN)
        {
            this.InvalidValue = invalidValue;
            this.FilterLengthPerSide = filterLengthPerSide;
            this.Orientation = orientation;
        }

        public MedianFilterParams(int filterLengthPerSide, IterationOrientation orientation, FilterRestriction filterRestriction, float invalidValue = float.NaN) : this(filterLengthPerSide, orientation, invalidValue)
        {
            this.FilterRestriction = filterRestriction;
        }
    }

    internal class TsCoreFilter
    {
        /// <summary>
        /// Applies the one-dimensional median filter on each column of a given value map.
        /// </summary>
        /// <param name="valueMap"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="filterParams"></param>
        /// <returns>Statisful result of the filter method</returns>
        /// <exception cref="InvalidOperationException"></exception>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public static float[] Median1D(float[] valueMap, int width, int height, MedianFilterParams filterParams)
        {
            // Null or empty input gives an empty array, not an exception.
            if(valueMap == null || valueMap.Length == 0)
            {
                return System.Array.Empty<float>();
            }
            // Nothing to be done?
            if (filterParams.FilterLengthPerSide < 0)
            {
                return valueMap;
            }
            ArgumentNullException.ThrowIfNull(filterParams);
            if (valueMap.Length != (width * height))
            {
                throw new InvalidOperationException("The length of the array differs from width and height.");
            }

            // A window of 2 × perSide + 1 cells, e.g. 5 for perSide 2; edge cells get a smaller
            // window.
            int filterLength = (filterParams.FilterLengthPerSide * 2) + 1;

            float[] outValues = new float[valueMap.Length];
            float invalidValue = filterParams.InvalidValue;
            int filterLengthPerSide = filterParams.FilterLengthPerSide;
            FilterRestriction restriction = filterParams.FilterRestriction;
            var orientation = filterParams.Orientation;
            // Convert all float values to their median corresponding to the filter settings

            ParallelOptions options = new ParallelOptions
            {
                MaxDegreeOfParallelism = System.Environment.ProcessorCount
            };
            // Each x column is handled by its own task. Reads come only from valueMap and each
            // task writes only its own cells, so the tasks never touch each other's results.
            Parallel.For(0, width, options,(int x)=>
            {
                // Temporary array for all values that will be filtered
                float[] helpArray = new float[filterLength];

                for (int height_index = 0; height_index < height; height_index++)
                {
                    // the index of the current value in outValues
                    int currentValueIndex = height_index * width + x;

                    float actualValue = valueMap[currentValueIndex];

                    // Equals also matches NaN, so NaN cells are passed through as well.
                    if (actualValue.Equals(invalidValue))
                    {
                        // Value is invalid and not touched -> will not be calculated
                        outValues[currentValueIndex] = actualValue;
                        continue;
                    }

                    int new_index = 0;
                    // The index is row-major: y * width + x. Horizontal uses neighbours in the
                    // same row, otherwise those in the same column.
                    if (orientation == IterationOrientation.Horizontal)
                    {
                        // From start to end of the heights respectively.
                        int valueStart = Math.Max(x - filterLengthPerSide, 0);
                        int valueEnd = Math.Min(x + filterLengthPerSide, width - 1);
                        for (int width_index = valueStart; width_index <= valueEnd; width_index++)
                        {
                            // Next read index. Array used as 2-dim field
                            int readIndex = height_index * width + width_index;
                            // Actual value
                            float tmpValue = valueMap[readIndex];


                            if (!tmpValue.Equals(invalidValue))
                            {
                                // Copy value to help array for sorting later
                                helpArray[new_index++] = tmpValue;
                            }
                        }
                    }
                    else
                    {
                        // From start to end per each height->precending heights and following
                        int valueStart = Math.Max(height_index - filterLengthPerSide, 0);
                        int valueEnd = Math.Min(height_index + filterLengthPerSide, height - 1);
                        for (int tmpHeight = valueStart; tmpHeight <= valueEnd; tmpHeight++)
                        {
                            // Next read index. Array used as 2-dim field
                            int readIndex = tmpHeight * width + x;
                            // Actual value
                            float tmpValue = valueMap[readIndex];

                            if (!tmpValue.Equals(invalidValue))
                            {
                                // Copy value to help array for sorting later
                                helpArray[new_index++] = tmpValue;
                            }
                        }
                    }


                    // Did we find values for calculation?
                    if (new_index > 0)
                    {
                        // Sort values in the array that are in the filter mask
                        Array.Sort(helpArray, 0, new_index);

                        float tmp_value;
                        // An even count averages the two middle values, e.g. {1,3,5,9} gives 4.
                        if ((new_index % 2) == 0)
                        {
                            // Even count of current values
                            tmp_value = ((helpArray[(int)(new_index / 2f) - 1] + helpArray[(int)(new_index / 2)]) / 2);
                        }
                        else
                        {
                            // Odd count of current values
                            tmp_value = helpArray[(int)(new_index / 2f)];
                        }
                        // Applying filter restrictions?
                        if ((restriction == FilterRestriction.NotHigher) && (tmp_value > actualValue))
                        {
                            outValues[currentValueIndex] = actualValue;
                            continue;
                        }
                        if ((restriction == FilterRestriction.NotLower) && (tmp_value < actualValue))
                        {
                            outValues[currentValueIndex] = actualValue;
                            continue;
                        }

                        outValues[currentValueIndex] = tmp_value;
                    }
                    else
                    {
                        // If every value in the window is invalid, the cell keeps its original
                        // value.
                        outValues[currentValueIndex] = actualValue;
                    }

                }
            });
            return outValues;
        }

        /// <summary>
        /// Standard implementation of the index getter for this class
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        private static int DefaultGetIndex(int x, int y, int width)
        {
            return ((y * width) + x);
        }

        // Implementation of Quick Select algorithm
        private static float QuickSelect(float[] arr, int length, int k)
        {
            int left = 0, right = length - 1;
            while (true)
            {
                if (left == right)
                    return arr[left];

                int pivotIndex = Partition(arr, left, right);

                if (k == pivotIndex)
                    return arr[k];
                else if (k < pivotIndex)
                    right = pivotIndex - 1;
                else
                    left = pivotIndex + 1;
            }
        }

        /// <summary>
        /// Lomuto partition around arr[right]; returns the final index of the pivot.
        /// </summary>
        private static int Partition(float[] arr, int left, int right)
        {
            float pivotValue = arr[right];
            int storeIndex = left;
            for (int i = left; i < right; i++)
            {
                if (arr[i] < pivotValue)
                {
                    // Tausche arr[storeIndex] und arr[i]
                    (arr[storeIndex], arr[i]) = (arr[i], arr[storeIndex]);
                    storeIndex++;
                }
            }
            float temp = arr[storeIndex];
            arr[storeIndex] = arr[right];
            arr[right] = temp;

            return storeIndex;
        }

        public TsCoreFilter()
        {
        }
    }
}
