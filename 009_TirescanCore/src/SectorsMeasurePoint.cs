/*
 * Represents a measure made of tread sectors rather than sampled points, so its point and result
 * members return empty or null values or ignore their input. Its real work is on the sectors' own
 * results. Callers can list the sectors whose result is flagged as not plausible and accept them,
 * which clears the flag, either one sector at a time or all at once.
 */
using System.Drawing.Drawing2D;
using System.Linq;
using Tirescan.Data;

namespace Tirescan.Core;

public class SectorsMeasurePoint : IMeasure
{
    #region Fields

    public TireTreadSectors Sectors { get; } = new();
    public string Name { get; set; } = string.Empty;
    public EInnerOuterPos Orientation { get; }
    public DepthLine DepthLine { get; set; }
    public int PointsCount => 0;
    public bool IsValid => true;
    public GrooveParams GrooveParams { get; set; }
    public DepthLineParam DepthLineParams { get; set; }
    public SectorParams SectorParams { get; set; }

    #endregion Fields

    #region Constructors

    public SectorsMeasurePoint(TireTreadSectors sectors, EInnerOuterPos orientation)
    {
        Sectors = sectors ?? throw new ArgumentNullException(nameof(sectors));
        Orientation = orientation;
    }

    #endregion Constructors

    #region Methods

    public DataPoint[] GetPoints()
    {
        return [];
    }

    public void SetPoints(IEnumerable<DataPoint> pts)
    {
        // Nothing to do.
    }

    public IMeasureResult? GetResult()
    {
        return null;
    }

    public void SetResult(IMeasureResult result)
    {
        // Nothing to do.
    }

    public bool HasAnyUnplausibleResult()
    {
        return GetSectorsWithUnplausibleResult().Length != 0;
    }

    public TreadSector[] GetSectorsWithUnplausibleResult()
    {
        // Enumerating TireTreadSectors always yields all five sectors, whatever TreadValueCount
        // is; a sector with no result counts as plausible.
        return Sectors.Where(sector => sector.Result?.IsNotPlausible ?? false).ToArray();
    }

    public bool ApplyUnplausibleSectorResult(TreadSector sector)
    {
        ArgumentNullException.ThrowIfNull(sector, nameof(sector));

        var applied = false;
        // This returns true only when a flag was actually cleared, so a second call on the same
        // sector returns false.
        if ((sector.Result is not null) && sector.Result.IsNotPlausible)
        {
            applied = true;
            sector.Result.IsNotPlausible = false;
        }

        return applied;
    }

    public bool ApplyAllUnplausibleResults()
    {
        var applied = false;
        var sectors = GetSectorsWithUnplausibleResult();

        if (sectors is not null)
        { 
            foreach (var sector in sectors)
            {
                // Every flagged sector is cleared; the overall result is true if at least one was.
                if (ApplyUnplausibleSectorResult(sector))
                {
                    applied = true;
                }
            }
        }

        return applied;
    }

    #endregion Methods
}
