using LANNELIO;
using LANNELIO.Algorithms.Wrapper;
using System;
using System.Linq;
using Tirescan.Data;


namespace Tirescan.Core
{
    public struct SectorParams
    {
        /// <summary>
        /// Specifies an advancement in points to move the sector search area.
        /// </summary>
        public float TreadOffset { get; set; }

        /// <summary>
        /// Specifies an advancement in points to move the sector search area.
        /// </summary>
        public float ShoulderOffset { get; set; }

        /// <summary>
        /// The top/bottom range of an tire sector, where the shoulder and groove is located. 
        /// The Shoulder takes highest points in this range rather then a weighted value, 
        /// ignoring the groove using OTSU.
        /// </summary>
        public RangeF ShoulderArea { get; set; }

        ///<summary>
        ///if on the Tread only one height is present take the highest value not weighted
        ///</summary>
        public Boolean TreadTakeHighestValue { get; set; }

        ///<summary>
        ///if on the Shoulder only one height is present take the highest value not weighted and no Groove discrimination
        ///na klar man legt ja den Punkt auf Bereiche ohne Profil
        ///</summary>
        public Boolean ShoulderForceTakeHighestValue { get; set; }

        ///<summary>
        /// Checks before analysing if the sector has enough profile for both side by measuring the defferences between values on the outer right Tread and 2. / 3.
        /// Example: when the value i substracted 3. from 2. is higher as 1mm, ForceHighestValue is on, else of.
        ///</summary>
        public float ShoulderAutoForceHighestValueByTreadDiff { get; set; }

        /// <summary>
        /// Only treads next to or on the center groove will be analyzed.
        /// The MaxDeviation is defined in number of treads. At 1 only tread 1, 2, 3, 4 an 5 would be analyzed.
        /// Value under 1 deactivates that filter.
        /// </summary>
        public float CenterGrooveMaxDeviation { get; set; }
    }

    /// <summary>
    /// Finds the weighted, rounded area of the bin with the <see cref="Histogram{T}.MaxFreqBin"/> in a defined area of a heightmap.
    /// </summary>
    public class SectorAreaResult : SectorBaseResult
    {
        /// <summary>
        /// Reports -1 while no value has been set.
        /// </summary>
        public override float ValueRaw
        {
            get { if (float.IsNaN(_value)) return -1; else return _value; }
            set { _value = value; }
        }

        private float _value = float.NaN;
    }

    public class SectorGrooveResult : SectorBaseResult
    {
        /// <summary>
        /// Depth comes from the groove; setting a value has no effect, and no groove reads as -1.
        /// </summary>
        public override float ValueRaw
        {
            get { if (Groove == null)
                    return -1;
                return Groove.Depth;
            }
            set
            {
                return;
            }
        }

        public Groove Groove { get; set; } = null;
    }

    public class SectorStriveResult : SectorBaseResult
    {
        public override float ValueRaw { get; set; }

        public System.Drawing.Rectangle AreaOfInterest { get; set; }
        public System.Drawing.Point[] AoiPoints { get; set; }
    }
}
