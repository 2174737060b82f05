using System;

namespace LANNELIO
{
    /// <summary>
    /// RangeF - provides a continuous span of values of type float. 
    /// Begin and End indicate and describe the values at the bounds of the range.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Range describes a span of float values.  The properties of a range are the Range.Begin, 
    /// Range.End, and Range.Length.  The value of Range.Length is calculated by the formula: 
    /// Range.End - Range.Begin.
    /// </para>
    /// <para>
    /// A range can be checked to see if it contains a specific value or not using the Range.Contains(float) 
    /// method.
    /// </para>
    /// </remarks>
    public struct RangeF
    {
        public float Begin { get; set; }
        public float End { get; set; }
        /// <summary>
        /// Setting Length moves End and keeps Begin fixed.
        /// </summary>
        public float Length { get { return this.End - this.Begin; } set { this.End = this.Begin + value; } }

        public bool IsEmpty
        {
            get
            {
                // Exact float comparison with zero; a tiny non-zero bound is not empty.
                return this.Begin == 0 && this.End == 0;
            }
        }

        public static RangeF Empty
        {
            get { return new RangeF(0, 0); }
        }

        /// <summary>
        /// Second argument is a length, not an end; use FromBeginEnd for bounds.
        /// </summary>
        public RangeF(float begin, float length)
        {
            this.Begin = begin;
            this.End = begin + length;
        }

        public bool Contains(float value)
        {
            // Inclusive on both ends and allows reversed ranges; a NaN value is never contained.
            if (this.Begin < this.End)
                return value >= Begin && value <= End;
            else
                return value <= Begin && value >= End;
        }

        public static RangeF FromBeginEnd(float begin, float end)
        {
            return new RangeF() { Begin = begin, End = end };
        }

        public override string ToString()
        {
            return base.ToString() + " { " + Begin + " ; " + End + " }";
        }
    }
}
