/*
 * Holds one sampled depth profile line with its millimetre scale and the parameters it was taken
 * with. DepthLineValue pairs each depth with a frequency count, and DepthLineParam groups the area
 * and thresholds. Width and index conversions both go through FactorMmPerPtX, so it must be set
 * before they give meaningful results.
 */
using LANNELIO;
using System.Linq;
using System.Drawing;

using LANNELIO.Algorithms.Wrapper;
using static LANNELIO.Algorithms.Wrapper.MapCalc;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.Window;

namespace Tirescan.Core
{
    public class DepthLine
    {
        public float FactorMmPerPtX { get; set; }
        /// <summary>
        /// Physical width is the sample count times mm per point, e.g. 200 samples at 0.5 mm/pt
        /// give 100 mm; a NaN factor or a missing Line yields 0.
        /// </summary>
        public float WidthAbs => float.IsNaN(FactorMmPerPtX) || Line == null ? 0 : Line.Length * FactorMmPerPtX;

        public DepthLineValue[] Line { get; set; }
        public int Length => Line == null ? 0 : Line.Length;

        public DepthLineParam Params { get; set; }

        public float[] GetValues()
        {
            var line = Line;
            if (line == null)
                return null;
            return line.Select((value) => value.DepthValue).ToArray();
        }

        /// <summary>
        /// Inverse of the scale: 50 mm at 0.5 mm/pt gives index 100. The result is fractional and
        /// unclamped, so callers must round and range-check it.
        /// </summary>
        public float GetIndexByMm(float mmValue)
        {
            return mmValue / FactorMmPerPtX;
        }
    }

    public struct DepthLineValue
    {
        public float DepthValue { get; set; }
        public int Frequency { get; set; }

        public static DepthLineValue Empty => default(DepthLineValue);

        public DepthLineValue(float depthValue, int frequency)
        {
            DepthValue = depthValue;
            Frequency = frequency;
        }

        public override string ToString()
        {
            return $"{DepthValue} [{Frequency}x]";
        }
    }

    public struct DepthLineParam
    {
        public RectangleF Area { get; set; }

        public float MinDepth { get; set; }
        public float LaneWidth { get; set; }
        public RangeF DepthsThreshold { get; set; }

        public bool IsEmpty => Area == default(RectangleF) && MinDepth == default && LaneWidth == default && DepthsThreshold.IsEmpty;
    }
}
