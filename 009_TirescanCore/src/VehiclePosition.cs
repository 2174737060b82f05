namespace Tirescan.Core
{
    /// <summary>Axle numbers of a car as <see cref="LANNELIO.TirePosition.Axle"/> holds them.</summary>
    internal static class VehiclePosition
    {
        internal static class EAxle
        {
            public const int Front = 1;
            public const int Rear = 2;
        }
    }
}
