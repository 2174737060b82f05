/*
 * Holds one flag saying whether vehicle recommendations are allowed; it is false by default.
 */
namespace Tirescan.Data
{
    public struct VehicleRatingParams
    {
        public bool AllowVehicleRecommendations
        {
            get;
            set;
        }
    }
}
