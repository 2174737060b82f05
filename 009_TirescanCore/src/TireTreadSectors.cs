/*
 * Holds a tire tread's five sectors as fixed instances, from inner shoulder through inner, center
 * and outer tread to outer shoulder, and hands them out in several groupings. TreadValueCount only
 * decides whether the ordered inner-to-outer and outer-to-inner lists include the shoulders. The
 * plain list, the running and shoulder groups and enumeration always use fixed sets. The area
 * helpers merge the sectors' index rectangles into one bounding rectangle.
 */
using System.Collections;
using System.Drawing;
using Tirescan.Data;

namespace Tirescan.Core;

public class TireTreadSectors : IEnumerable<TreadSector>
{
    #region Properties

    /// <summary>
    /// Each sector starts with Rectangle.Empty as its area and Inner as its position.
    /// </summary>
    public TreadSector InnerShoulderSector { get; } = new TreadSector(ETireSectors.InnerShoulder, Rectangle.Empty, EInnerOuterPos.Inner);

    public TreadSector InnerTreadSector { get; } = new TreadSector(ETireSectors.InnerTread, Rectangle.Empty, EInnerOuterPos.Inner);
    public TreadSector CenterTreadSector { get; } = new TreadSector(ETireSectors.CenterTread, Rectangle.Empty, EInnerOuterPos.Inner);
    public TreadSector OuterTreadSector { get; } = new TreadSector(ETireSectors.OuterTread, Rectangle.Empty, EInnerOuterPos.Inner);

    public TreadSector OuterShoulderSector { get; } = new TreadSector(ETireSectors.OuterShoulder, Rectangle.Empty, EInnerOuterPos.Inner);

    public ETreadValueCount TreadValueCount { get; set; } = ETreadValueCount.ThreeTreadsPlusShoulder;

    #endregion Properties

    #region Methods

    public Rectangle GetTotalSectorArea()
    {
        // Rectangle.Union takes plain min/max bounds, so a sector whose area is still empty pulls
        // the result to the origin, e.g. (10,10,5,5) joined with Empty gives (0,0,15,15).
        return Rectangle.Union(Rectangle.Union(Rectangle.Union(Rectangle.Union(InnerShoulderSector.AreaIdx, InnerTreadSector.AreaIdx), CenterTreadSector.AreaIdx), OuterTreadSector.AreaIdx), OuterShoulderSector.AreaIdx);
    }

    public Rectangle GetAreaWithoutShoulder()
    {
        return Rectangle.Union(Rectangle.Union(InnerTreadSector.AreaIdx, CenterTreadSector.AreaIdx), OuterTreadSector.AreaIdx);
    }

    public TreadSector[] GetSectorsFromInnerToOuter()
    {
        // Any other count value yields only the three running-tread sectors.
        if (TreadValueCount == ETreadValueCount.ThreeTreadsPlusShoulder)
        {
            return [InnerShoulderSector, InnerTreadSector, CenterTreadSector, OuterTreadSector, OuterShoulderSector];
        }
        else
        {
            return [InnerTreadSector, CenterTreadSector, OuterTreadSector];
        }
    }

    public TreadSector[] GetSectorsFromOuterToInner()
    {
        // Because it reverses the count-dependent order, the shoulders are left out here too
        // unless the count is ThreeTreadsPlusShoulder.
        return [.. GetSectorsFromInnerToOuter().Reverse()];
    }

    public TreadSector[] GetSectors()
    {
        // This always returns the fixed five-sector list and ignores TreadValueCount; both
        // enumerators are built on it.
        return [InnerShoulderSector, InnerTreadSector, CenterTreadSector, OuterTreadSector, OuterShoulderSector];
    }

    public TreadSector[] GetRunningTreadSectors()
    {
        return [InnerTreadSector, CenterTreadSector, OuterTreadSector];
    }

    public TreadSector[] GetShoulderSectors()
    {
        return [InnerShoulderSector, OuterShoulderSector];
    }

    public IEnumerator<TreadSector> GetEnumerator()
    {
        // The cast is needed because arrays implement the generic IEnumerable explicitly; their
        // public GetEnumerator returns the non-generic enumerator.
        return ((IEnumerable<TreadSector>)GetSectors()).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetSectors().GetEnumerator();
    }

    #endregion Methods
}
