using System;

namespace Tirescan.Core
{
   /// <summary>
   /// Status and Finished are read live from the process, so a handler that runs late may see a
   /// newer status than the one that raised the event.
   /// </summary>
   public class MeasurementEventArgs : EventArgs
   {
      public MeasurementProcess Measurement { get; private set; }

      /// <summary>
      /// Returns the current measurement status.
      /// </summary>
      public EMeasureStatus Status { get { return Measurement.MeasureStatus; } }

      /// <summary>
      /// Returns whether the measurement finished.
      /// </summary>
      public bool Finished { get { return Measurement.Finished; } }

      public MeasurementEventArgs(MeasurementProcess measurement)
      {
         // The live getters dereference the process, so null is rejected here.
         Measurement = measurement ?? throw new ArgumentNullException(nameof(measurement));
      }
   }

   /// <summary>
   /// Represents the event arguments for events related to added photoes.
   /// </summary>
   public class PhotoAddedEventArgs : EventArgs
   {
      public Data.TireScanPhoto Photo { get; }

      public PhotoAddedEventArgs(Data.TireScanPhoto photo)
      {
         Photo = photo;
      }
   }

   /// <summary>
   /// Represents the event arguments for events related to added tires.
   /// </summary>
   public class MapMeasuredEventArgs : EventArgs
   {
      public MapMeasurementInfo MeasuredData { get; }

      public MapMeasuredEventArgs(MapMeasurementInfo map)
      {
         MeasuredData = map;
      }
   }
}
