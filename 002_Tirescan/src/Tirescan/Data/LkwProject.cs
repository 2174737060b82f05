/*
 * Truck project whose maps are created as LkwTireMap; the layout constructor builds its tires from
 * a given TireLayout.
 */
namespace Tirescan.Data;

public class LkwProject: TireMapProject
{
    public override string ProjectType => "Truck";
    public override bool FixedTireLayout => false;

    public LkwProject() : base()
    {
    }

    public LkwProject(TireLayout tireLayout)
    {
        CreateTiresByLayout(tireLayout);
    }

    protected override IBaseMap CreateMap()
    {
        return  new LkwTireMap();
    }
}
