using System;

namespace LANNELIO
{
    /// <summary>
    /// Range - provides a continuous span of values of type int. 
    /// Begin and End indicate and describe the values at the bounds of the range.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Range describes a span of int values.  The properties of a range are the Range.Begin,
    /// Range.End, and Range.Length.  The value of Range.Length is calculated by the formula:
    /// Range.End - Range.Begin.
    /// </para>
    /// <para>
    /// A range can be checked to see if it contains a specific value or not using the Range.Contains(int)
    /// method.
    /// </para>
    /// </remarks>
    public struct Range
    {
        public int Begin { get; set; }

        public int End { get; set; }

        /// <summary>
        /// Setting Length moves End and keeps Begin fixed.
        /// </summary>
        public int Length { get { return this.End - this.Begin; } set { this.End = this.Begin + value; } }

        public bool IsEmpty
        {
            get
            {
                // Any range from 0 to 0 counts as empty, including one set on purpose.
                return this.Begin == 0 && this.End == 0;
            }
        }

        public static Range Empty
        {
            get
            {
                return new Range(0, 0);
            }
        }

        /// <summary>
        /// Second argument is a length, not an end; use FromBeginEnd for bounds, e.g. (5, 3) spans
        /// 5 to 8.
        /// </summary>
        public Range(int begin, int length)
        {
            this.Begin = begin;
            this.End = begin + length;
        }

        public bool Contains(int value)
        {
            // Both bounds are inclusive and reversed ranges are allowed, e.g. Begin 8 End 5
            // contains 6.
            if (this.Begin < this.End)
                return value >= Begin && value <= End;
            else
                return value <= Begin && value >= End;
        }

        public static Range FromBeginEnd(int begin, int end)
        {
            return new Range() { Begin = begin, End = end };
        }

        public override string ToString()
        {
            return base.ToString() + " { " + Begin + " ; " + End + " }";
        }
    }
}
