/*
 * Tracks one measurement run: its status, the cancellation token behind it, the tires to measure,
 * and the measured maps and photos collected so far. Each status change raises
 * MeasurementStatusChanged and then wakes threads blocked in WaitOnMeasureStatusChanged, so one
 * thread can drive the run while others wait for a stage or for the end. Reset makes the object
 * reusable by returning it to Preparing, while configuration such as device, positions and
 * parameters is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LANNELIO.Devices;
using Tirescan.Data;
using Tirescan.Forms;

namespace Tirescan.Core
{
   public class MeasurementProcess
   {
      public EMeasureStatus MeasureStatus
      {
         get => _measureStatus;
         // Assigning the current value does nothing: it raises no event and wakes no waiter.
         // Handlers run synchronously on the thread that assigns.
         set
         {
            if (value != MeasureStatus)
            {
               _measureStatus = value;
               MeasurementStatusChanged?.Invoke(this, new MeasurementEventArgs(this));
               // Waiters are woken after the handlers have run, so they resume only once
               // subscribers have seen the new status.
               lock (measureStatusChangedLock) { Monitor.PulseAll(measureStatusChangedLock); }
            }
         }
      }

      public StatusToken Status
      {
         get => _status;
         // CanBeCancelledByUser reads the token that is still stored, so a replacement token
         // inherits the previous token's cancel flag before the field is overwritten.
         private set
         {
            if (value != null)
            {
               value.CanBeCanceled = CanBeCancelledByUser;
            }
            _status = value;
         }
      }
      /// <summary>
      /// These three states end the run; both wait methods stop waiting as soon as any of them is
      /// reached.
      /// </summary>
      public bool Finished => MeasureStatus == EMeasureStatus.Successful || MeasureStatus == EMeasureStatus.Aborted || MeasureStatus == EMeasureStatus.Failed;

      public bool IsCancellationRequested => (Status == null) ? false : Status.IsCancellationRequested;

      /// <summary>
      /// Indicates if cancellation is possible
      /// </summary>
      public bool CanBeCancelledByUser { get => Status.CanBeCanceled; set => Status.CanBeCanceled = value; }

      public CancellationToken CancellationToken => Status == null ? CancellationToken.None : Status.CancellationToken;

      public Device MeasurementDevice { get; set; }

      public IMapProject Project { get; set; }

      public int TiresToMeasureCount { get { return TiresToMeasure?.Length ?? 0; } }

      public BaseTireMap[] TiresToMeasure { get; set; }

      public MapMeasurementInfo[] MeasuredDataInfos
      {
         get
         {
            // Returns a snapshot array; changes go through AddMeasuredDataInfo and
            // RemoveMeasuredDataInfo so that the events fire.
            return measuredDataInfos.ToArray();
         }
      }

      public IDeviceMeasurementParams DeviceMeasurementParams { get; set; }

      public EMeasureType MeasureType { get; set; } = EMeasureType.Default;

      public bool DelayedMeasurementForOcr { get; set; } = true;

      public bool OcrEnabled { get; set; }

      public ESensorStartPosition MeasurementStartPosition { get; set; }
      public ESensorEndPosition MeasurementEndPosition { get; set; }

      public float MeasurementStartPositionValue { get; set; } = float.NaN;
      public float MeasurementEndPositionValue { get; set; } = float.NaN;

      public bool LastObjectPositionEnabled { get; set; } = true;

      public float LastObjectPositionOffset { get; set; }

      public float LastObjectPosition { get; set; } = float.NaN;

      public bool HasLastObjectPosition => !float.IsNaN(LastObjectPosition);

      public bool EnableCaptureTirePhotoes { get; set; }

      public bool EnableCaptureVehiclePhotoes { get; set; }

      public TirePhotoAssignment[] CapturedTirePhotoes => capturedTirePhotoList.ToArray();

      public TireScanPhoto[] CapturedVehiclePhotoes => capturedVehiclePhotoList.ToArray();

      public ETireCameraCaptureTiming TireCameraCaptureTiming { get; set; }

      public MeasurementParam Params { get; set; }
      public MapSeparations MapSeparations { get; set; }

      public event MeasurementEventHandler MeasurementStatusChanged;

      public event EventHandler StatusTextChanged;

      public event MapMeasuredEventHandler TireMeasured;

      public event MapMeasuredEventHandler TireRemoved;
      public event PhotoAddedEventHandler TirePhotoAdded;
      public event PhotoAddedEventHandler VehiclePhotoAdded;

      List<MapMeasurementInfo> measuredDataInfos = new List<MapMeasurementInfo>();
      /// <summary>
      /// These lists are public, so adding to them directly skips the photo events; the Captured
      /// properties return copies of them.
      /// </summary>
      public List<TirePhotoAssignment> capturedTirePhotoList = new List<TirePhotoAssignment>();
      public List<TireScanPhoto> capturedVehiclePhotoList = new List<TireScanPhoto>();
      private readonly object measureStatusChangedLock = new object();
      private EMeasureStatus _measureStatus = EMeasureStatus.Preparing;
      private StatusToken _status = new StatusToken();

      public MeasurementProcess()
      {
      }

      public void AddMeasuredDataInfo(MapMeasurementInfo dataInfo)
      {
         measuredDataInfos.Add(dataInfo);
         TireMeasured?.Invoke(this, new MapMeasuredEventArgs(dataInfo));
      }

      public void RemoveMeasuredDataInfo(MapMeasurementInfo dataInfo)
      {
         // Only an entry that was actually removed raises TireRemoved. Removal uses reference
         // equality, since MapMeasurementInfo overrides no equality.
         if (measuredDataInfos.Remove(dataInfo))
         {
            TireRemoved?.Invoke(this, new MapMeasuredEventArgs(dataInfo));
         }
      }

      public void AddTirePhoto(TirePhotoAssignment tirePhoto)
      {
         if (tirePhoto == null) { return; }
         capturedTirePhotoList.Add(tirePhoto);
         // The event carries only the photo; a handler that needs the tire must look in
         // CapturedTirePhotoes.
         TirePhotoAdded?.Invoke(this, new PhotoAddedEventArgs(tirePhoto.Photo));
      }

      public void AddVehiclePhoto(TireScanPhoto photo)
      {
         if (photo == null) { return; }
         capturedVehiclePhotoList.Add(photo);
         VehiclePhotoAdded?.Invoke(this, new PhotoAddedEventArgs(photo));
      }

      public void Cancel()
      {
         // The status changes first, so status handlers and waiters see Aborted before any
         // callback registered on the token runs.
         MeasureStatus = EMeasureStatus.Aborted;
         Status?.Cancel();
      }

      public CancellationTokenRegistration RegisterCancellationCallback(Action callback)
      {
         if (Status != null)
         {
            return Status.CancellationToken.Register(callback);
         }

         // Without a token the default registration is returned and the callback is never
         // registered.
         return default;
      }

      public bool WaitOnMeasureStatusChanged(EMeasureStatus targetStatus, int timeoutMs = -1)
      {
         // Relies on the statuses being ordered so that later stages compare greater; a finished
         // run stops waiting even if the target was never reached. The check and the wait hold
         // the lock, so a change made after the check wakes the wait.
         lock (measureStatusChangedLock)
         {
            // The timeout restarts on every status change, so with 1000 ms and three intermediate
            // changes the total wait can add up to several seconds.
            while (!Finished && MeasureStatus < targetStatus)
            {
               // This call locks the same object again; Monitor.Wait inside it releases the lock
               // fully, so the status setter can pulse.
               if (!WaitOnMeasureStatusChanged(timeoutMs))
               {
                  return false;
               }
            }
            return MeasureStatus >= targetStatus;
         }
      }

      public bool WaitOnMeasureStatusChanged(int timeoutMs = -1)
      {
         // Only changes after this call wake the waiter. With the default of -1 the wait has no
         // time limit.
         lock (measureStatusChangedLock)
         {
            if (Finished)
            {
               return true;
            }
            // Returns false when the timeout passes without a pulse.
            return Monitor.Wait(measureStatusChangedLock, timeoutMs);
         }
      }

      public void Reset()
      {
         // The new token is set before the status goes back to Preparing, so handlers of that
         // change already see the fresh token.
         Status = new StatusToken();
         measuredDataInfos.Clear();
         capturedTirePhotoList.Clear();
         capturedVehiclePhotoList.Clear();
         MeasureStatus = EMeasureStatus.Preparing;
         MapSeparations = default;
      }
   }
}
