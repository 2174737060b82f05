using System.Collections.Generic;
using System.Linq;
using LANNELIO;

namespace Tirescan.Data
{
    /// <summary>
    /// How a <see cref="VehicleScanSequence"/> orders the tires. A value type: a copy taken from a
    /// sequence can be changed and compared with the stored way before it is set back.
    /// </summary>
    public struct ScanSequenceWay
    {
        /// <summary>
        /// Unsorted, no start location and no custom order.
        /// </summary>
        public static ScanSequenceWay Empty => default;

        public ESequenceDirection Direction { get; set; }

        public ESequenceStartLocation DefaultStartLocation { get; set; }

        public ETwinPriority TwinPriority { get; set; }

        /// <summary>
        /// Tire positions in the order the user chose; null when there is no custom order.
        /// </summary>
        public IEnumerable<TirePosition>? CustomSequence { get; set; }

        public bool HasCustomSequence => CustomSequence?.Any() == true;

        public ScanSequenceWay(ESequenceDirection direction, ESequenceStartLocation defaultStartLocation) : this()
        {
            Direction = direction;
            DefaultStartLocation = defaultStartLocation;
        }
    }
}
