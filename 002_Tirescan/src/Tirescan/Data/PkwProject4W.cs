/*
 * Car project preset in its constructor with two axles, each holding profiled tires on both sides,
 * whose layout then reports as fixed.
 */
namespace Tirescan.Data;

using LANNELIO;

public class PkwProject4W : TireMapProject
{
    public override string ProjectType => "Car";
    public override bool FixedTireLayout => this._fixedTireLayout;
    private bool _fixedTireLayout = true;

    public PkwProject4W() : base()
    {
        var tireLayout = new TireLayout();
        tireLayout.AddAxle(new Axle(1, EAxleTireType.profiled, EAxleSides.both));
        tireLayout.AddAxle(new Axle(2, EAxleTireType.profiled, EAxleSides.both));
        // The flag is false only while CreateTiresByLayout runs and is set back afterwards.
        this._fixedTireLayout = false;
        this.CreateTiresByLayout(tireLayout);
        this._fixedTireLayout = true;
    }

    protected override IBaseMap CreateMap()
    {
        return new TireMap();
    }
}
