/*
 * Holds one bin's start value, end value and index, and computes the bin's midpoint when it is
 * read.
 */
namespace LANNELIO
{
    public struct BinRangeValue<T>
    {
        public T BinStartValue { get; set; }

        public T BinEndValue { get; set; }

        public int BinIndex { get; set; }

        /// <summary>
        /// The midpoint is worked out with dynamic arithmetic at run time, so T must support + and
        /// division by an int. An int bin of 3 to 4 gives 3.
        /// </summary>
        public T BinMidValue => (T)(((dynamic)BinStartValue + (dynamic)BinEndValue) / 2);

        public BinRangeValue(T binStartValue, T binEndValue, int binIndex)
        {
            BinStartValue = binStartValue;
            BinEndValue = binEndValue;
            BinIndex = binIndex;
        }
    }
}
