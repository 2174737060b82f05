/*
 * Pairs a measured map with its validity flag and lost-capture count; the constructor leaves
 * RelatedMap null, so it must be set separately.
 */
using Tirescan.Data;

namespace Tirescan.Core
{
   public class MapMeasurementInfo
   {
      public RasteredMap MapData { get; set; }

      public RasteredMap RelatedMap { get; set; }

      public int LostCaptures { get; set; }

      public bool IsMeasuredDataValid { get; set; }

      public MapMeasurementInfo(RasteredMap mapData, bool isMapDataValid, int lostCaptures)
      {
         MapData = mapData;
         IsMeasuredDataValid = isMapDataValid;
         LostCaptures = lostCaptures;
      }
   }
}
