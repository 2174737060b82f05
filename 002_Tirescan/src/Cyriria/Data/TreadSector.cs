/*
 * Describes one tread or shoulder sector of a tire, with an area rectangle, an inner or outer
 * orientation and an optional result. A sector is valid when its area is non-empty or it has a
 * result. Enabled reads true only for a valid sector whose flag is set.
 */
using System.Drawing;

namespace Tirescan.Data
{
    public class TreadSector
    {
		/// <summary>
		/// The setter only stores the flag. Reading it combines the flag with IsValid, so setting
		/// true on a sector with an empty area and no result still reads false.
		/// </summary>
		public bool Enabled { get => _enabled && IsValid; set => _enabled = value; }
		public ETireSectors SectorType { get; }
		public Rectangle AreaIdx { get; set; }
		public EInnerOuterPos Orientation { get; set; }
		/// <summary>
		/// Without a result, the mode reports Automatically.
		/// </summary>
		public ECalcType CalcMode => Result?.CalcType ?? ECalcType.Automatically;
		public IMeasureResult? Result { get; set; }

		public bool IsShoulder => SectorType == ETireSectors.InnerShoulder || SectorType == ETireSectors.OuterShoulder;
		public bool IsTread => SectorType == ETireSectors.InnerTread || SectorType == ETireSectors.CenterTread || SectorType == ETireSectors.OuterTread;
		/// <summary>
		/// Rectangle.IsEmpty is true only when all four values are zero, so a zero-size area at a
		/// non-zero position still makes the sector valid.
		/// </summary>
		public bool IsValid => AreaIdx.IsEmpty == false || Result != null;

		/// <summary>
		/// Starts true, so a newly created valid sector is enabled.
		/// </summary>
		bool _enabled = true;

		public TreadSector(ETireSectors sectorType, Rectangle area, EInnerOuterPos orientation)
		{
			SectorType = sectorType;
			AreaIdx = area;
			Orientation = orientation;
		}

		public override string ToString()
		{
			return SectorType.ToString() + ": " + AreaIdx.ToString();
		}
	}
}
