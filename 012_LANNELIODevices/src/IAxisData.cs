namespace LANNELIO.Devices
{
    public interface IAxisData
    {
        int Length { get; }

        float InvalidValue { get; }

        float this[int i] { get; set; }

        float GetMin();
    }
}
