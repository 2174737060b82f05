/*
 * Links a captured photo to a tire map; MeasurementProcess.AddTirePhoto collects these pairs.
 */
using Tirescan.Data;

namespace Tirescan.Core
{
   public class TirePhotoAssignment
   {
      public BaseTireMap Tire { get; set; }

      public TireScanPhoto Photo { get; set; }

      public TirePhotoAssignment(BaseTireMap tire, TireScanPhoto photo)
      {
         Tire = tire;
         Photo = photo;
      }
   }
}
