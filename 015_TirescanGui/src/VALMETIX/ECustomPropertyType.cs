namespace VALMETIX
{
    /// <summary>
    /// Whether the mobile app asks for the vehicle's or the tires' custom fields.
    /// </summary>
    public enum ECustomPropertyType
    {
        Car,
        Tire
    }
}
