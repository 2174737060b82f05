namespace Tirescan.Data;

using System;
using LANNELIO;

public class CustomTireProject: TireMapProject
{
    public override string ProjectType => "Custom_Tire_Project";
    public override bool FixedTireLayout => false;

    public CustomTireProject() :
        base()
    {
        // A new custom project always starts with one tire.
        AddTire();
    }


    protected override IBaseMap CreateMap()
    {
        return new TireMap();
    }

    public ECustomVehicleType VehicleType { get; set; }

    /// <summary>
    /// adds a map to the axle on the side without specifing a map-key
    /// </summary>
    public virtual BaseTireMap AddTire()
    {
        var newTire = CreateTire();
        AddTire(newTire);
        return newTire;
    }

    /// <summary>
    /// adds a existing map to the axle on the side without specifing a map-key
    /// </summary>
    /// <param name="newTire">map to add</param>
    public virtual LANNELIO.TirePosition AddTire(BaseTireMap newTire)
    {
        // Every tire added this way gets the same empty position key, so Get(TirePosition.Empty)
        // returns all of them.
        TirePosition newKey = TirePosition.Empty;
        if (newTire == null)
            throw new ArgumentNullException(nameof(newTire));
        AddTire(newTire, newKey);
        return newKey;
    }
}
