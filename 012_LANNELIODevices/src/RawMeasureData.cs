/*
 * Holds grabbed lines: one X per line, with Y and Z flattened row after row, MaxLineLength values
 * per line.
 */
using System.Collections.Generic;

namespace LANNELIO.Devices {
    public class RawMeasureData {
        public int MaxLineLength { get; set; }
        /// <summary>
        /// Number of lines stored so far; set to X.Count after each capture.
        /// </summary>
        public int DataCount { get; set; }
        public List<float> X { get; set; }
        public List<float> Y { get; set; }
        public List<float> Z { get; set; }
    }
}
