using LANNELIO;

namespace Tirescan.Data
{
    public class TriScanTireMap : TireMap
    {
        /// <summary>
        /// The 8192 maximum is meant to fit into an unsigned 16-bit integer.
        /// </summary>
        public const float CIRCUMFERENCE_MAX_COUNT = 8192f; // ist 8192, damit er in eine UInt-16 Integer passt
        public float CircumferenceSectionCount { get; set; }
        /// <summary>
        /// Gibt die Anzahl der horizontalen Messreihen zurück
        /// </summary>
        public float LaneCount => Width;
        /// <summary>
        /// Misst den Abstand zweier horizontaler Messreihen
        /// </summary>
        public float LaneDistance => FactorX;
        /// <summary>
        /// Gibt die nutzbare Profilbreite des Reifens zurück
        /// </summary>
        public float UserTireWidth
        {
            get
            {
                // NaN means no width is known and yields 0. Otherwise 1 is added, for example 99
                // gives 100.
                if (float.IsNaN(WidthAbs))
                    return 0f;
                else return WidthAbs + 1;
            }
        }

        public TirePosition Position { get; set; }

        public TriScanTireMap()
        {
        }
    }
}
