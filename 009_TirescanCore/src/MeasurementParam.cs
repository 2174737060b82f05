/*
 * Groups tuning values for a measurement in a mutable struct; MeasurementProcess.Params hands out
 * a copy, so changing one member means assigning the whole value back.
 */
namespace Tirescan.Core
{
   public struct MeasurementParam
   {
      public float MedianFilterAxial { get; set; }

      public float MedianFilterRadial { get; set; }

      public float EnvelopeStepWidthAxial { get; set; }

      public float EnvelopeStepWidthRadial { get; set; }

      public int MinAreaCount { get; set; }

      public float ObjectsMinGapMm { get; set; }

      public bool AutoCutTireMapEnabled { get; set; }

      public bool CropWheelInImage { get; set; }

      public bool BlurWheelBackgroundInImage { get; set; }
   }
}
