/*
 * Project holding a single TireMap, placed by default on axle 0, left side.
 */
namespace Tirescan.Data;

using System.Linq;
using LANNELIO;

public class SingleTireProject : TireMapProject
{
    public override string ProjectType => "Single_Tire";
    public TireMap? Tire => this.Elements.FirstOrDefault().Value as TireMap;

    public override bool FixedTireLayout => true;

    public SingleTireProject() : this(axle: 0, side: ESide.left) { }

    public SingleTireProject(int axle, ESide side) : base()
    {
        AddMap(new TirePosition(axle, side), new TireMap());
    }

    public override void AddMap(TirePosition key, IBaseMap map)
    {
        // Clear removes the current map first, so each add replaces it; a null key or map still
        // leaves the project empty.
        Clear();
        base.AddMap(key, map);
    }

    protected override IBaseMap CreateMap()
    {
        return new TireMap();
    }
}
