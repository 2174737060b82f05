/*
 * Sets up the program log once, relays the events of project maps, runs the file cleaner, and runs
 * OCR on tire photos. SetMapEventHandlers hooks a map's events when the map is added and unhooks
 * them when it is removed. The handlers then clear the printout and cached map additions, rate
 * tires and vehicles, move the selection, and re-raise each event as a Controller event.
 * DisableMapDataNotification mutes most map-data and size notifications. OCR results are kept per
 * tire in mapAdditions under ADDITION_OCR_RESULT, so removing a map or changing its data drops its
 * result.
 */
using LANNELIO;
using LANNELIO.Devices;
using LANNELIO.Devices.Bsm;
using LANNELIO.Devices.Cameras;
using LANNELIO.Print;
using LANNELIO.Print.Pdf;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

using System.Text.Json;
using System.Xml.Linq;
using Tirescan.Core.Properties;
using Tirescan.Data;
using Tirescan.Ocr;

namespace Tirescan.Core;

/// <summary>
/// Provides functions for creating TireScan projects and handle communication with sensors
/// </summary>
public sealed partial class Controller : IDisposable
{
   #region Logging

   private static log4net.ILog logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

   public static readonly string LOG_PATH = ApplicationPaths.GetAppDataPath(false) + "app.log";

   private static bool isLoggerInitialized = false;

   private static bool _debugEnabled = false;

   private static readonly object lockLogging = new object();

   /// <summary>
   /// Writes the log of the program to <see cref="LOG_PATH"/> through log4net and routes the
   /// messages of <see cref="Logger"/> into it. Later calls do nothing.
   /// </summary>
   public static void InitializeLogging()
   {
      // The lock keeps concurrent first callers from attaching two appenders. The flag is set
      // before configuring, so if configuring throws, later calls still return at once and do not
      // retry.
      lock (lockLogging)
      {
         if (isLoggerInitialized)
            return;
         isLoggerInitialized = true;

         var layout = new log4net.Layout.PatternLayout("%date [%thread] %-5level %message%newline%exception");
         layout.ActivateOptions();
         // The log rolls by size. Each file is capped at 10MB and five backups are kept, so at
         // most six files, about 60MB, hold log text.
         var appender = new log4net.Appender.RollingFileAppender
         {
            File = LOG_PATH,
            AppendToFile = true,
            RollingStyle = log4net.Appender.RollingFileAppender.RollingMode.Size,
            MaxSizeRollBackups = 5,
            MaximumFileSize = "10MB",
            Layout = layout,
         };
         appender.ActivateOptions();
         log4net.Config.BasicConfigurator.Configure(log4net.LogManager.GetRepository(typeof(Controller).Assembly), appender);
         // This subscription runs only once because of the flag above, so each Logger message is
         // written a single time.
         Logger.NewLogMessage += OnNewLogMessage;
      }
   }

   #endregion

   #region Event Handlers

   /// <summary>
   /// Every handler is removed before it is added, so calling this twice with add true leaves one
   /// subscription, not two. With add false, the same code only unhooks. The type checks are
   /// separate ifs, so a map that matches several of these types gets each matching set of
   /// handlers.
   /// </summary>
   private void SetMapEventHandlers(IBaseMap map, bool add)
   {
      if (map == null)
         return;

      map.MeasurePoints.MeasurePointAdded -= OnMeasurePointAdded;
      map.MeasurePoints.MeasurePointRemoved -= OnMeasurePointRemoved;
      map.CustomPropertyCollectionChanged -= OnMap_CustomPropertyCollectionChanged;
      map.CustomPropertyAdded -= OnMap_CustomPropertyAdded;
      map.CustomPropertyRemoved -= OnMap_CustomPropertyRemoved;
      if (add)
      {
         map.MeasurePoints.MeasurePointAdded += OnMeasurePointAdded;
         map.MeasurePoints.MeasurePointRemoved += OnMeasurePointRemoved;
         map.CustomPropertyCollectionChanged += OnMap_CustomPropertyCollectionChanged;
         map.CustomPropertyAdded += OnMap_CustomPropertyAdded;
         map.CustomPropertyRemoved += OnMap_CustomPropertyRemoved;
      }

      if (map is BaseMap<float> baseMap)
      {
         baseMap.SizeChanged -= OnMapSizeChanged;
         baseMap.PicturesChanged -= OnMapPicturesChanged;
         baseMap.PictureDataChanged -= OnMapPictureDataChanged;

         if (add)
         {
            baseMap.SizeChanged += OnMapSizeChanged;
            baseMap.PicturesChanged += OnMapPicturesChanged;
            baseMap.PictureDataChanged += OnMapPictureDataChanged;
         }
      }
      if (map is BaseTireMap tireMap)
      {
         tireMap.MeasureStatusChanged -= OnTireStatusChanged;

         if (add)
         {
            tireMap.MeasureStatusChanged += OnTireStatusChanged;
         }
      }
      if (map is TireMap tire)
      {
         tire.TireSegmentsChanged -= OnTirePartsChanged;
         tire.TireSegmentAdded -= OnTireSegmentAdded;
         tire.TireSegmentRemoved -= OnTireSegmentRemoved;
         tire.SeasonChanged -= OnTireSeasonChanged;
         tire.TireDataSpecifiedChanged -= OnTireDataSpecifiedChanged;
         tire.TireDataChanged -= TireMap_TireDataChanged;
         tire.RdksStatusChanged -= OnTireRdksStatusChanged;
         if (add)
         {
            tire.TireSegmentsChanged += OnTirePartsChanged;
            tire.TireSegmentAdded += OnTireSegmentAdded;
            tire.TireSegmentRemoved += OnTireSegmentRemoved;
            tire.SeasonChanged += OnTireSeasonChanged;
            tire.TireDataChanged += TireMap_TireDataChanged;
            tire.TireDataSpecifiedChanged += OnTireDataSpecifiedChanged;
            tire.RdksStatusChanged += OnTireRdksStatusChanged;
         }
      }
   }

   private void OnMapAdded(object sender, MapEventArgs e)
   {
      if (e.Map == null)
         return;
      SetMapEventHandlers(e.Map, true);

      MapAdded?.Invoke(sender, e);
   }

   private void OnMapRemoved(object sender, MapEventArgs e)
   {
      if (e.Map == null)
         return;
      SetMapEventHandlers(e.Map, false);

      // Cached additions such as the OCR result are dropped with the map, so they do not outlive
      // its removal.
      mapAdditions.RemoveMap(e.Map);

      MapRemoved?.Invoke(sender, e);
   }

   public void OnMapSizeChanged(object sender, EventArgs e)
   {
      // The size event is passed on only when the sender is a map of the current project and
      // notifications are enabled. Events from maps of other projects are dropped.
      if (Project != null &&
          sender != null &&
          typeof(IBaseMap).IsAssignableFrom(sender.GetType()) &&
          Project.Contains((IBaseMap)sender) &&
          !DisableMapDataNotification)
         RaiseMapSizeChanged(new MapEventArgs((IBaseMap)sender));
   }

   public void OnHasChangesChanged(object sender, EventArgs e)
   {
      // Only a change to true clears IsProjectUntouched. If HasChanges later returns to false, the
      // project does not become untouched again.
      if (sender is IMapProject { HasChanges: true })
      {
         IsProjectUntouched = false;
      }
      HasChangesChanged?.Invoke(sender, e);
   }

   private void OnMapPropertyChanged(object sender, PropertyChangedEventArgs e)
   {
      // Any property change makes a generated printout stale, so the printout is discarded.
      if (PrintoutFile != null)
         ClearPrintout();
   }

   private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
   {
      if (PrintoutFile != null)
         ClearPrintout();
   }

   private void OnMeasurementStatusChanged(object sender, MeasurementEventArgs e)
   {
      try
      {
         // The printout is cleared on every status change, including aborts.
         ClearPrintout();

         // Only a finished measurement that was neither aborted nor failed, in a project that is
         // not yet complete, moves the selection to the next map of the scan sequence.
         if (e.Measurement.Finished &&
             e.Measurement.MeasureStatus != EMeasureStatus.Aborted &&
             e.Measurement.MeasureStatus != EMeasureStatus.Failed &&
             !this.IsProjectCompleted())
            this.SelectedMap = this.GetCurrentFromScanSequence();

         Controller.Log("Measurement status changed: " + e.Status.ToString(), ELogType.Info);

         MeasurementStatusChanged?.Invoke(sender, e);
      }
      catch (Exception ex)
      {
         // Exceptions from the subscribers of MeasurementStatusChanged are also caught here,
         // because the invoke sits inside the try. They are logged, not rethrown.
         Controller.Log("Error on OnMeasurementStatusChanged:" + ex.Message, ELogType.Error);
      }
   }

   public void RaiseMapDataChanged(MapEventArgs e)
   {
      // Data changes are routed through the project instead of being raised here. Nothing is sent
      // when there is no project or notifications are disabled.
      if (Project != null && !DisableMapDataNotification)
         Project.OnMapDataChanged(e);
   }

   private void OnMapDataChanged(object sender, MapEventArgs e)
   {
      if (e.Map == null)
         return;
      if (e.Map is RasteredMap map)
      {
         // This step finds user measures that have a non-empty point outside the map's absolute
         // rectangle or on a cell whose Z is Coordinate.InvalidValue. Both ToArray calls finish
         // the search before anything is removed, so the collection is not changed while it is
         // being enumerated.
         IUserMeasure[] emptyPoints = e.Map.MeasurePoints.ToArray().OfType<IUserMeasure>().Where(m =>
         {
            foreach (var point in m.GetPoints())
            {
               if (!point.IsEmpty && (!map.RectAbs.Contains(point.Location) || map.GetZbyAbs(point.Location) == Coordinate.InvalidValue))
                  return true;
            }
            return false;
         }).ToArray();

         foreach (IUserMeasure m in emptyPoints)
         {
            e.Map.MeasurePoints.Remove(m);
         }
      }
      if (e.Map is BaseTireMap tire)
      {
         // Tire and envelope caches are derived from the old data, so they are cleared before the
         // general additions.
         ClearTireAdditions(tire);
      }
      if (e.Map is IEnvelope envelope)
      {
         ClearEnvelope(envelope);
      }
      mapAdditions.RemoveMap(e.Map);

      if (e.Map is RasteredMap rasteredMap)
      {
         // A map that holds data becomes Okay2D. An empty map becomes Empty unless it is already
         // Failed, so a failed scan keeps its failure status after its data is cleared.
         if (!rasteredMap.IsEmpty)
         {
            rasteredMap.MeasureStatus = EMeasurementStatus.Okay2D;
         }
         else if (rasteredMap.MeasureStatus != EMeasurementStatus.Failed)
         {
            rasteredMap.MeasureStatus = EMeasurementStatus.Empty;
         }
      }
      // An emptied tire loses its inner/outer assignment, so a stale position is not kept without
      // data.
      if (e.Map is BaseTireMap tire2 && tire2.IsEmpty &&
          tire2.InnerOuterPosition != EInnerOuterPos.Undefined)
      {
         tire2.InnerOuterPosition = EInnerOuterPos.Undefined;
      }
      MapDataChanged?.Invoke(this, e);
      TeadDepthMapDataChanged?.Invoke(this, e);
   }

   private void RaiseMapSizeChanged(MapEventArgs e)
   {
      if (!DisableMapDataNotification)
         MapSizeChanged?.Invoke(this, e);
   }

   /// <summary>
   /// Trigger the MapCountChanged event
   /// </summary>
   /// <param name="e"></param>
   public void OnMapCountChanged(EventArgs e)
   {
      if (!DisableMapDataNotification)
         MapCountChanged?.Invoke(this, e);
   }

   private void OnMapCollectionChanged(object sender, EventArgs e)
   {
      if (!DisableMapDataNotification)
         OnMapCountChanged(e);
   }

   private void OnTireRatingChanged(BaseTireMap tire)
   {
      // A tire that is not in a vehicle project causes no notification and no vehicle rating.
      var project = tire.VehicleProject;
      if (project != null && !DisableMapDataNotification)
      {
         ClearPrintout();
         RaiseTireRatingChanged(new MapEventArgs(tire));
         tire.HasChanges = true;
         // Only non-empty tires with a finished rating are logged. A rating still in
         // BackgroundCalculation is skipped.
         if (!tire.IsEmpty && !tire.Rating.IsEmpty && tire.Rating.GeneralRatingLevel != ERatingLevel.BackgroundCalculation)
            Controller.Log(
               $"Tire {tire.GetLocationString()} rated with {tire.Rating.GeneralRatingLevel} (Tread: {tire.Rating.TreadDepthValue:n2}mm, Shoulder: {tire.Rating.ShoulderDepthValue:n2}mm, Wear: {tire.Rating.WearRating.WearPattern}, Plausible: {tire.Rating.IsRatingPlausible})");
      }
      // The vehicle is re-rated even while notifications are disabled, so the vehicle rating keeps
      // up with the tires.
      if (project != null) RateVehicle(project);
   }

   public void RaiseTireRatingChanged(MapEventArgs e)
   {
      TireRatingChanged?.Invoke(this, e);
   }

   private void OnTireStatusChanged(object sender, EventArgs e)
   {
      if (sender is not BaseTireMap tire)
         return;
      // The as-cast gives null when the tire's project is not a TireMapProject. UpdateScanSequence
      // and RateVehicle then get null.
      var project = tire.Project as TireMapProject;
      UpdateScanSequence(project);
      RateVehicle(project);

      // Failed and RdksError statuses are logged as errors, all others as info.
      Controller.Log("Tire status changed: " + tire.MeasureStatus.ToString(),
                     tire.MeasureStatus is EMeasurementStatus.Failed or EMeasurementStatus.RdksError ? ELogType.Error : ELogType.Info);

      TireStatusChanged?.Invoke(sender, new MapEventArgs(tire));
   }

   private void OnTirePartsChanged(object sender, EventArgs e)
   {
      // If the sender is not a map, the forwarded MapEventArgs holds null.
      TireSegmentChanged?.Invoke(sender, new MapEventArgs(sender as IBaseMap));
   }

   private void OnTireSegmentAdded(object sender, TireMapSegmentEventArgs e)
   {
      TireSegmentAdded?.Invoke(sender, e);
   }

   private void OnTireSegmentRemoved(object sender, TireMapSegmentEventArgs e)
   {
      // When the removed segment is the current selection, the selection moves to its parent tire,
      // so it does not point at a removed segment.
      if (e.TireSegment is not null && e.TireSegment == this.SelectedMap)
         this.SelectedMap = e.TireSegment.ParentTire;
      TireSegmentRemoved?.Invoke(sender, e);
   }

   private void OnTireSeasonChanged(object sender, EventArgs e)
   {
      TireSeasonChanged?.Invoke(sender, new MapEventArgs(sender as IBaseMap));
   }

   private void OnTireDataSpecifiedChanged(object sender, EventArgs e)
   {
      TireDataSpecifiedChanged?.Invoke(sender, new MapEventArgs(sender as IBaseMap));
   }

   private void TireMap_TireDataChanged(object sender, PropertyChangedEventArgs e)
   {
      TireDataChanged?.Invoke(sender, e);
   }

   private void OnTireRdksStatusChanged(object sender, EventArgs e)
   {
      TireRdksStatusChanged?.Invoke(sender, new MapEventArgs(sender as IBaseMap));
   }

   private void OnMeasurePointAdded(object sender, MeasurePointEventArgs e)
   {
      MeasurePointAdded?.Invoke(sender, e);
   }

   private void OnMeasurePointRemoved(object sender, MeasurePointEventArgs e)
   {
      MeasurePointRemoved?.Invoke(sender, e);
   }


   private void OnMapPicturesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
   {
      MapPicturesChanged?.Invoke(sender, e);
   }

   private void OnVehiclePicturesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
   {
      ProjectPicturesChanged?.Invoke(sender, e);
   }

   private void OnMapPictureDataChanged(object sender, PictureDataChangedEventArgs e)
   {
      MapPictureDataChanged?.Invoke(sender, e);
   }

   private void RaiseMeasurePointsDataChanged(MapEventArgs e)
   {
      MeasurePointsDataChanged?.Invoke(this, e);
   }

   #endregion

   #region FileCleaner

   /// <summary>
   ///   Change the file cleaning settings to the actual needs
   /// </summary>
   /// <param name="cleaningPath">The path to clean</param>
   /// <param name="deleteDuration">Amount of time elapsed since last modification to delete an element</param>
   /// <param name="cleanInterval">Amount of time between to cleanings</param>
   public void ConfigureFileCleaner(string cleaningPath, TimeSpan deleteDuration, TimeSpan cleanInterval,
                                    EDeleteWay deleteWay)
   {
      // The path, age and interval are set from the arguments, but the interval type is always
      // Days.
      fileCleaner.CleaningPath = cleaningPath;
      fileCleaner.DeleteDuration = deleteDuration;
      fileCleaner.CleanInterval = cleanInterval;
      fileCleaner.CleanIntervalType = ECleanIntervalTypes.Days;
      fileCleaner.DeleteWay = deleteWay;
   }

   /// <summary>
   ///   Starts the cleaning of elements selected by <see cref="ConfigureFileCleaner(string, TimeSpan, TimeSpan, EDeleteWay)" />
   /// </summary>
   /// <returns>The Files deleted</returns>
   public async Task<string[]> StartManualClean(DateTime deleteTime, EDeleteWay deleteWay, CancellationToken cancellation)
   {
      // The configured cleaning path is used, but deleteTime and deleteWay come from the
      // arguments, not from ConfigureFileCleaner.
      return await FileCleaner.ManualClean(fileCleaner.CleaningPath, deleteTime, deleteWay, cancellation);
   }

   /// <summary>
   ///   Initializes the FileCleaner service
   /// </summary>
   public void StartFileCleaner(double startDelayMs = 0.0)
   {
      fileCleaner.Start(startDelayMs);
   }

   /// <summary>
   ///   Resume a paused file cleaner service
   /// </summary>
   public void ResumeFileCleaner()
   {
      // Resuming a cleaner that was never started does nothing.
      if (fileCleaner.IsStarted)
         fileCleaner.ResumeCleaning();
   }

   /// <summary>
   ///   Pauses the file cleaner and returns <see langword="true" /> if the file cleaner was started
   /// </summary>
   public bool PauseFileCleaner()
   {
      if (fileCleaner.IsStarted)
      {
         fileCleaner.PauseCleaning();
         return true;
      }

      return false;
   }

   /// <summary>
   ///   Stops the filecleaner
   /// </summary>
   public void StopFileCleaner()
   {
      fileCleaner.Stop();
   }

   private void OnFileCleaningStarting(object sender, CancelEventArgs e)
   {
      // Cancelling here skips a cleaning run while a measurement is active, so files are not
      // deleted in the middle of a scan.
      if (IsMeasurementActive)
         e.Cancel = true;
   }

   private void OnFileCleaningStarted(object sender, EventArgs e)
   {
      FileCleanerStarted?.Invoke(sender, e);
      // The logged age shows whole days only. A DeleteDuration of 36 hours is logged as 1 day.
      Controller.Log($"File cleaner started at {DateTime.Now}. All files will be deleted older than {fileCleaner.DeleteDuration.Days} days.");
   }

   private void OnFileCleaningEnded(object sender, CleanedEventArgs e)
   {
      FileCleanerEnded?.Invoke(sender, e);
      // The run is logged as ended or interrupted depending on e.Error. Either way, each deleted
      // element is then logged on its own line.
      if (e.Error == null)
         Controller.Log($"File cleaner ended at {DateTime.Now} ({e.DeletedElements.Length} files/directories deleted).");
      else
         Controller.Log($"File cleaner interrupted at {DateTime.Now} ({e.DeletedElements.Length} files/directories deleted) with error:\n{e.Error.Message}.");

      foreach (var element in e.DeletedElements)
      {
         Controller.Log($"File cleaner deleted \"{element}\"");
      }
   }
   #endregion
   #region Feature recognition

   public bool SetOcrTokenKey(string tokenKey)
   {
      return ocr.SetTokenKey(tokenKey);
   }

   public async Task<TireMapOcrResult> StartOcrOnTireAsync(BaseTireMap tire,
                                                    TireScanPhoto tirePhoto,
                                                    CancellationToken cancellation,
                                                    bool showAll = false)
   {
      // A missing photo or image returns null without logging or starting the stopwatch.
      if (tirePhoto == null || tirePhoto.Image == null)
         return null;

      Stopwatch stopwatch = new Stopwatch();
      stopwatch.Start();
      Log("Starting OCR recognition for tire " + tire?.GetLocationString());

      try
      {
         string imageId = tirePhoto.ImageID;
         // A photo without an ImageID gets a random GUID, so every request carries an identifier.
         if (string.IsNullOrWhiteSpace(imageId))
         {
            imageId = Guid.NewGuid().ToString();
         }
         TireOcrResult result = null;
         OcrResultInfo resultInfo = null;
         // The clone is sent and disposed right after the upload. The later download step gets the
         // caller's own tirePhoto.Image.
         using (var localPhoto = (TireScanPhoto)tirePhoto.Clone())
         {
            resultInfo = await ocr.ExecuteOcrOnTireAsync(localPhoto.Image, imageId);
         }
         // Cancellation is checked only after the upload. A cancelled run returns null rather than
         // throwing.
         if (resultInfo == null || cancellation.IsCancellationRequested)
            return null;

         result = await ocr.GetOrDownloadResultAsync(resultInfo, tirePhoto.Image, tire, cancellation);
         // A missing result becomes a WarningException. It is rethrown below unless cancellation
         // was requested by then.
         if (result == null)
            throw new WarningException(ErrorStrings.OCR_NOT_POSSIBLE);

         // Unless showAll is set, license, speed index, load index and label-code speed index
         // features are removed from the result.
         if (!showAll && result.Features != null && result.Features.Any())
         {
            result.Features = result.Features.Where(f => f.Type != EOcrLabelType.License
                                                      && f.Type != EOcrLabelType.SpeedIndex
                                                      && f.Type != EOcrLabelType.LoadIndex
                                                      && f.Type != EOcrLabelType.TireLabelCodeSpeedIndex
            ).ToArray();
         }
         stopwatch.Stop();
         Controller.Log($"OCR process tooks {stopwatch.ElapsedMilliseconds}ms for tire {tire?.GetLocationString()} " +
            $"(UID: {result.InternalUuid}).");
         return new TireMapOcrResult(result);
      }
      catch (Exception ex)
      {
         // Once cancellation is requested, any exception, including the WarningException above, is
         // turned into a null result. Otherwise the exception reaches the caller.
         if (cancellation.IsCancellationRequested)
         {
            Log("OCR recognition aborted");
            return null;
         }
         throw;
      }
   }

   public TireMapOcrResult GetTireOcrResult(TireMap tire, bool onlyOwnResult = false)
   {
      TireMapOcrResult ocrResult = null;
      // A null tire yields null. The result is read from mapAdditions, where AddOcrResult stores
      // it.
      if (tire != null)
         mapAdditions.TryGet(tire, ADDITION_OCR_RESULT, ref ocrResult);

      // With onlyOwnResult, a stored result whose SourceTire is a different tire object is hidden
      // and null is returned.
      if (onlyOwnResult && ocrResult != null && ocrResult.SourceTire != tire)
         return null;
      return ocrResult;
   }

   public TireMapOcrResult[] GetAllTireOcrResults()
   {
      return GetAllTireOcrResults(Project as TireMapProject);
   }

   public TireMapOcrResult[] GetAllTireOcrResults(TireMapProject project)
   {
      List<TireMapOcrResult> result = new List<TireMapOcrResult>();
      if (project != null)
      {
         // All tires of the project are checked, but only TireMap instances. Tires without a
         // stored result are skipped, so the array can be shorter than the tire count, or empty
         // when project is null.
         var tires = GetAllTires(project, false).OfType<TireMap>();
         foreach (var tire in tires)
         {
            TireMapOcrResult ocrResult = this.GetTireOcrResult(tire);
            if (ocrResult != null)
            {
               result.Add(ocrResult);
            }
         }
      }
      return result.ToArray();
   }

   public void AddOcrResult(TireMapOcrResult tireOcrResult, TireMap tire)
   {
      ArgumentNullException.ThrowIfNull(tireOcrResult);
      ArgumentNullException.ThrowIfNull(tire);

      // Set replaces any earlier result for this tire, and subscribers are notified every time.
      mapAdditions.Set(tire, ADDITION_OCR_RESULT, tireOcrResult);
      OcrResultsChanged?.Invoke(this, new MapEventArgs(tire));
   }

   public bool RemoveOcrResult(TireMap tire)
   {
      var ocrResult = this.GetTireOcrResult(tire);
      // we don't use the own only result filter here, to delete also old results that are no longer present in the tire.
      if (mapAdditions.RemoveKey(tire, ADDITION_OCR_RESULT))
      {
         OcrResultsChanged?.Invoke(this, new MapEventArgs(tire));
         return true;
      }
      return false;
   }

   public async Task OcrSubmitFeedbackAsync(TireOcrResult ocrResult)
   {
      // Exceptions from submitting the feedback are not caught and reach the caller. Only the
      // cleanup below is guarded.
      await ocr.SubmitFeedbackAsync(ocrResult);
      try
      {
         // The feedback folder is cleaned at most once per Controller. The flag is set only after
         // the cleanup succeeds or is skipped, so a failed cleanup is tried again on the next
         // submit.
         if (!ocrCleanupDone)
         {
            // The cutoff is today minus (days - 1). A setting of 30 gives today minus 29 days, and
            // 0 gives tomorrow.
            if (Settings.Default.OcrFeedbackCleanupDays > -1)   // -1 = never delete
               await FileCleaner.ManualClean(OcrRApi.FeedbackSaveDir, DateTime.Today - TimeSpan.FromDays(Settings.Default.OcrFeedbackCleanupDays - 1), EDeleteWay.FinalDelete);
            ocrCleanupDone = true;
         }
      }
      catch (Exception ex)
      {
         Log("OCR feedback cleanup failed: " + ex?.ToString(), ELogType.Error);
      }
   }

   public Task<OcrUses> GetOcrUseCounterAsync()
   {
      // This overload lets ocr use its own token. The overload below passes the given token.
      return ocr.GetUseCounterAsync();
   }

   public Task<OcrUses> GetOcrUseCounterAsync(string token)
   {
      return ocr.GetUseCounterAsync(token);
   }

   public async Task SaveOcrLabelListAsync(string filepath)
   {
      await ocr.SaveLabelListAsync(filepath);
   }

   #endregion
}
