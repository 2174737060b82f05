/*
 * Deletes, on a timer, the files and directories under one folder that StorageManager returns as
 * older than a cutoff, either permanently or through the recycle bin. Each timer tick computes the
 * cutoff from DeleteDuration and CleanIntervalType. It then runs the instance cleaning pass, which
 * raises CleaningStarting, CleaningStarted and CleaningEnded around the static deletion loop.
 * Pause, resume and stop act only after Start. Pausing and stopping cancel the shared status token
 * so a running pass quits between items, and a reset event holds later ticks until resumed. Static
 * ManualClean runs the same loop on the thread pool without events.
 */
using System;
using Tirescan.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Tirescan.Data;

namespace Tirescan.Core
{
    public class FileCleaner : IDisposable
    {
        /// <summary>
        /// Static, so it is shared by every FileCleaner: while one instance's timed pass runs, a
        /// pass from any other instance is skipped rather than queued. ManualClean does not take
        /// it.
        /// </summary>
        private static object lockFileCleaner = new object();

        public event EventHandler<ErrorEventArgs>? ErrorOccuredEventHandler;

        public string CleaningPath { get; set; }
        /// <summary>
        /// Deletes data which are older than the defined duration
        /// </summary>
        public TimeSpan DeleteDuration { get; set; }

        /// <summary>
        /// the interval, in which the cleaning process will take place
        /// </summary>
        public TimeSpan CleanInterval { get; set; }

        /// <summary>
        /// The cleaning interval (minutes or day)
        /// </summary>
        public ECleanIntervalTypes CleanIntervalType { get; set; } = ECleanIntervalTypes.Days;

        /// <summary>
        /// True only while the instance FileClean(DateTime) holds lockFileCleaner, including the
        /// time spent in the event handlers.
        /// </summary>
        public bool IsCleaningProcessActive { get; protected set; }

        public EDeleteWay DeleteWay { get; set; }

        public bool IsDisposed { get; private set; }

        public bool IsPaused { get; private set; }

        public bool IsStarted { get; private set; }

        /// <summary>
        /// Handlers may set Cancel to skip a pass; then neither CleaningStarted nor CleaningEnded
        /// is raised for it.
        /// </summary>
        public event CancelEventHandler? CleaningStarting;


        public event EventHandler? CleaningStarted;

        /// <summary>
        /// Raised with the deleted paths after a pass, and also with an empty list and Error set
        /// when a tick fails.
        /// </summary>
        public event CleanedEventHandler? CleaningEnded;

        /// <summary>
        /// Its first interval is the start delay; the first tick replaces it with CleanInterval.
        /// </summary>
        private System.Timers.Timer checkFileCleanTimer = new System.Timers.Timer();
        /// <summary>
        /// Starts signaled; PauseCleaning resets it so a tick blocks in WaitOne until
        /// ResumeCleaning or Stop sets it again.
        /// </summary>
        private ManualResetEvent pauseResetEvent = new ManualResetEvent(true);

        /// <summary>
        /// Held by a tick for its whole run; Stop locks it to wait for a running tick to finish.
        /// </summary>
        object interval_lock = new object();
        /// <summary>
        /// Cancelled by PauseCleaning and StopTimer and replaced by Start and ResumeCleaning. Its
        /// CancellationToken is what the deletion loop checks.
        /// </summary>
        StatusToken statusToken;

        public FileCleaner()
        {
            checkFileCleanTimer.Elapsed += OnFileCleanerIntervalTick;
            statusToken = new StatusToken();
        }

        /// <summary>
        /// Sets only the schedule; DeleteWay keeps its default and nothing is cleaned until Start
        /// is called.
        /// </summary>
        public FileCleaner(string path, TimeSpan deleteDuration, TimeSpan cleanInterval, ECleanIntervalTypes cleanIntervalType = ECleanIntervalTypes.Days) : this()
        {
            CleaningPath = path;
            DeleteDuration = deleteDuration;
            CleanInterval = cleanInterval;
            CleanIntervalType = cleanIntervalType;
        }

        /// <summary>
        /// Reached only when Dispose was not called, since Dispose suppresses finalization.
        /// </summary>
        ~FileCleaner()
        {
            Dispose();
        }

        /// <summary>
        /// Starts the cleaning timer which is the process of cleaning the 
        /// begins immediately
        /// </summary>
        public void Start(double startDelayMs = 0)
        {
            if (IsStarted == false)
            {
                statusToken = new StatusToken();
                // A delay of zero or less becomes 1 ms, so the first pass starts almost at once;
                // Start(5000) first cleans after five seconds, then every CleanInterval.
                if (startDelayMs > 0)
                {
                    checkFileCleanTimer.Interval = startDelayMs;
                }
                else
                {
                    checkFileCleanTimer.Interval = 1;
                }
                IsStarted = true;
                StartTimer();
            }
        }

        /// <summary>
        /// Stops the cleaning process completely
        /// </summary>
        public void Stop()
        {
            if (IsStarted == true)
            {
                StopTimer();
                // Empty lock that blocks until a running tick releases interval_lock. StopTimer
                // has already cancelled the token and set the reset event, so such a tick stops at
                // its next cancellation check instead of waiting.
                lock (interval_lock) { /* nothing todo */ }
                IsStarted = false;
            }
        }


        /// <summary>
        /// Pauses the cleaning process until ResumeCleaning() is called or the cleaning is forced
        /// </summary>
        public void PauseCleaning()
        {
            // Cancelling makes a running pass return between items, and resetting the event makes
            // the next tick wait; the timer itself keeps firing while paused.
            if (IsStarted && statusToken.IsCancellationRequested == false)
            {
                statusToken.Cancel();
                pauseResetEvent.Reset();
                IsPaused = true;
            }
        }

        /// <summary>
        /// Resumes the cleaning process
        /// </summary>
        public void ResumeCleaning()
        {
            if (IsPaused == true)
            {
                // The new token is made before the event is set, so a tick blocked in WaitOne sees
                // an uncancelled token and goes on to clean.
                statusToken = new StatusToken();
                // The timer is off when the first tick found the token cancelled and did not
                // restart it after changing its interval; StartTimer then restarts it and sets the
                // event.
                if (checkFileCleanTimer.Enabled == false)
                {
                    StartTimer();
                }
                else
                {
                    pauseResetEvent.Set();
                    IsPaused = false;
                }
            }
        }


        /// <summary>
        /// Starts the internal timer for cleaning
        /// </summary>
        private void StartTimer()
        {
            checkFileCleanTimer.Start();
            // Releases any tick still waiting from an earlier pause.
            pauseResetEvent.Set();
            IsPaused = false;
        }

        /// <summary>
        /// Stops the internal timer for cleaning and sets the IsCancel property to true
        /// </summary>
        private void StopTimer()
        {
            // Cancelling before setting the event lets a tick waiting in WaitOne wake, see the
            // cancellation and return.
            statusToken.Cancel();
            pauseResetEvent.Set();
            checkFileCleanTimer.Stop();
        }

        /// <summary>
        /// Manually clean all files older than ' deleteTime'
        /// </summary>
        /// <param name="deleteTime"></param>
        /// <returns>Array of the paths of all deleted files</returns>
        /// <exception cref="System.Exception">Error on deleting while old File Management is used</exception>
        /// <exception cref="ArgumentException">_dirs is null pointer</exception>

        public async static Task<String[]> ManualClean(string cleaningpath, DateTime deleteTime, EDeleteWay deleteWay)
        {
            return await ManualClean(cleaningpath, deleteTime, deleteWay, CancellationToken.None);
        }

        /// <summary>
        /// Manually clean all files older than 'deleteTime'
        /// </summary>
        /// <param name="deleteTime"></param>
        /// <servicePred>The object the cannot react while performing cleaning work over time is performed in a background task. token can allow early abort of the process</servicePred>
        /// <returns>Array of the paths of all deleted files</returns>
        /// <exception cref="System.Exception">Error on deleting while old File Management is used</exception>
        /// <exception cref="ArgumentException">_dirs is null pointer</exception>
        public async static Task<String[]> ManualClean(string cleaningpath, DateTime deleteTime, EDeleteWay deleteWay, CancellationToken token)
        {
            // Unlike timed passes this takes no lockFileCleaner and raises no events, so it can
            // run alongside one.
            return await Task.Run(() => { return FileClean(cleaningpath, deleteTime, deleteWay, token); });
        }


        /// <exception cref="System.Exception">Error on deleting while old File Management is used</exception>
        /// <exception cref="ArgumentException">_dirs is null pointer</exception>
        private string[] FileClean(DateTime deleteTime)
        {
            // TryEnter does not wait: if another pass holds the static lock, this one is dropped
            // and reports nothing, not even CleaningEnded.
            if (Monitor.TryEnter(lockFileCleaner) == false)
            {
                return Array.Empty<string>();
            }
            try
            {
                IsCleaningProcessActive = true;
                CancelEventArgs eventArgs = new CancelEventArgs();
                CleaningStarting?.Invoke(this, eventArgs);
                if (eventArgs.Cancel == true)
                {
                    return Array.Empty<string>();
                }
                CleaningStarted?.Invoke(this, EventArgs.Empty);
                // An exception from the loop leaves through the finally block without
                // CleaningEnded here; the tick handler reports it.
                string[] deletedPaths = FileClean(CleaningPath, deleteTime, DeleteWay, statusToken.CancellationToken);
                CleaningEnded?.Invoke(this, new CleanedEventArgs(deletedPaths));
                return deletedPaths;
            }
            finally
            {
                IsCleaningProcessActive = false;
                Monitor.Exit(lockFileCleaner);
            }
        }

        /// <summary>
        /// Returns all deleted paths of the current cleaning process
        /// </summary>
        /// <param name="deleteTime"></param>
        /// <returns></returns>
        /// <exception cref="System.Exception">Error on deleting while old File Management is used</exception>
        /// <exception cref="ArgumentException">_dirs is null pointer</exception>
        private static string[] FileClean(string cleaningPath, DateTime deleteTime, EDeleteWay deleteWay, CancellationToken token)
        {
            List<String> deletedPaths = new List<string>();
            Stopwatch sw = new Stopwatch();
            sw.Start();
            // A token already cancelled yields an empty array before the folder is read.
            if (token.IsCancellationRequested == true)
            {
                return deletedPaths.ToArray();
            }
            if (Directory.Exists(cleaningPath) == true)
            {
                String[] files = LANNELIO.StorageManager.GetFilesOlderThan(cleaningPath, deleteTime);
                String[] dirs = LANNELIO.StorageManager.GetDirsOlderThan(cleaningPath, deleteTime);


                // Files go before directories, and a path is recorded only after its delete call
                // returned.
                foreach (string file in files)
                {
                    if (token.IsCancellationRequested == true)
                    {
                        return deletedPaths.ToArray();
                    }
                    try
                    {
                        if (deleteWay == EDeleteWay.FinalDelete)
                        {
                            File.Delete(file);
                        }
                        else
                        {
                            // Only error dialogs are shown, and with UICancelOption.DoNothing a
                            // user cancelling such a dialog raises no exception.
                            Microsoft.VisualBasic.FileIO.FileSystem.DeleteFile(file,
                                                 Microsoft.VisualBasic.FileIO.UIOption.OnlyErrorDialogs,
                                                 Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin,
                                                 Microsoft.VisualBasic.FileIO.UICancelOption.DoNothing);
                        }
                        deletedPaths.Add(file);
                    }
                    catch (Exception)
                    {
                        // After cancellation a failure just ends the pass with what was deleted so
                        // far. Otherwise the pass aborts with a message naming only the file, and
                        // the remaining files and all directories stay.
                        if (token.IsCancellationRequested == true)
                        {
                            return deletedPaths.ToArray();
                        }
                        throw new System.Exception("File could not be deleted: " + Path.GetFileName(file));
                    }
                }

                foreach (string dir in dirs)
                {
                    if (token.IsCancellationRequested == true)
                    {
                        return deletedPaths.ToArray();
                    }
                    try
                    {
                        if (deleteWay == EDeleteWay.FinalDelete)
                        {
                            // Recursive, so each directory's contents are deleted with it.
                            Directory.Delete(dir, true);
                        }
                        else
                        {
                            Microsoft.VisualBasic.FileIO.FileSystem.DeleteDirectory(dir,
                                                 Microsoft.VisualBasic.FileIO.UIOption.OnlyErrorDialogs,
                                                 Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin,
                                                 Microsoft.VisualBasic.FileIO.UICancelOption.DoNothing);
                        }
                        deletedPaths.Add(dir);
                    }
                    catch (Exception)
                    {
                        if (token.IsCancellationRequested == true)
                        {
                            return deletedPaths.ToArray();
                        }
                        throw new System.Exception("Directory could not be deleted: " + dir);
                    }
                }
                // The time is logged only when the folder existed and both loops ran to the end.
                sw.Stop();
                Console.WriteLine("File cleaner: Cleaning took {0} ms", sw.ElapsedMilliseconds);
            }
            else
            {
                Console.WriteLine("File cleaner: Directory not exists \"" + cleaningPath + "\"");
            }

            return deletedPaths.ToArray();
        }


        private void OnFileCleanerIntervalTick(object? sender, ElapsedEventArgs e)
        {
            // Only one thread at a time!!!
            if (!Monitor.TryEnter(interval_lock))
            {
                return;
            }
            try
            {
                // Swaps the start delay for CleanInterval once. If the token is already cancelled,
                // the timer is left stopped and ResumeCleaning restarts it.
                if (checkFileCleanTimer.Interval != CleanInterval.TotalMilliseconds)
                {
                    checkFileCleanTimer.Stop();
                    checkFileCleanTimer.Interval = CleanInterval.TotalMilliseconds;
                    if (statusToken.IsCancellationRequested == false)
                    {
                        checkFileCleanTimer.Start();
                    }
                }

                // Blocks while paused and still holds interval_lock, so ticks arriving meanwhile
                // fail TryEnter and are dropped.
                pauseResetEvent.WaitOne();
                if (statusToken.IsCancellationRequested == true)
                {
                    return;
                }
                DateTime deleteUpTo = DateTime.MinValue;

                switch (CleanIntervalType)
                {
                    case ECleanIntervalTypes.Minutes:
                        // Seconds are dropped before subtracting: at 14:37:52 with a
                        // DeleteDuration of 30 minutes the cutoff is 14:07:00.
                        var currentTime = DateTime.Now;
                        var truncatedCurrentTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, currentTime.Hour, currentTime.Minute, 0);
                        deleteUpTo = truncatedCurrentTime - DeleteDuration;
                        break;
                    case ECleanIntervalTypes.Days:
                        // Counts back from the coming midnight: with a DeleteDuration of 7 days,
                        // the cutoff is the midnight that starts the day six days before today.
                        deleteUpTo = DateTime.Today.AddDays(1) - DeleteDuration;
                        break;
                    default:
                        // Caught below and reported like a failed pass.
                        throw new Exception("Clean interval type not known");
                }

                FileClean(deleteUpTo);
            }
            catch (System.Exception ex)
            {
                // Errors go out through both events, and the timer keeps running, so the next tick
                // tries again.
                CleaningEnded?.Invoke(this, new CleanedEventArgs(Array.Empty<string>()) { Error = ex });
                ErrorOccuredEventHandler?.Invoke(this, new ErrorEventArgs(ex));
            }
            finally
            {
                if (Monitor.IsEntered(interval_lock))
                {
                    Monitor.Exit(interval_lock);
                }
            }
        }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            // Stop waits for a running tick to finish before the object is marked disposed.
            this.Stop();
            IsDisposed = true;
            GC.SuppressFinalize(this);
        }
    }

    public class CleanedEventArgs : EventArgs
    {
        /// <summary>
        /// Files first, then directories, in the order they were deleted.
        /// </summary>
        public String[] DeletedElements { get; set; }
        /// <summary>
        /// Set only by the tick handler, when computing the cutoff or running the pass threw.
        /// </summary>
        public Exception? Error { get; set; }

        public CleanedEventArgs(string[] deletedElements)
        {
            DeletedElements = deletedElements;
        }
    }
}
