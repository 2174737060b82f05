using System;
using System.Threading;
using System.Threading.Tasks;

namespace LANNELIO.Devices
{
    /// <summary>
    /// This class will be used to find a object, with a specified minimum length.
    /// </summary>
    public class ObjectFinder : IDisposable
    {
        /// <summary>
        /// The finder task
        /// </summary>
        Task finderTask;
        /// <summary>
        /// The stop task
        /// </summary>
        bool stopTask;
        /// <summary>
        /// Gets or sets the sensor.
        /// </summary>
        /// <value>
        /// The sensor.
        /// </value>
        public ILineSensor Sensor { get; set; }
        /// <summary>
        /// Gets the position the object begins in mm.
        /// </summary>
        /// <value>
        /// The object begin.
        /// </value>
        public float ObjectBegin { get; private set; }
        /// <summary>
        /// Gets the position, where the object ends in mm.
        /// </summary>
        /// <value>
        /// The object end.
        /// </value>
        public float ObjectEnd { get; private set; }
        /// <summary>
        /// Gets or sets the minimum length of the object in mm.
        /// </summary>
        /// <value>
        /// The minimum length of the object.
        /// </value>
        public float MinObjectLength { get; set; }
        /// <summary>
        /// Gets or sets the run out way behind the object end in mm.
        /// </summary>
        /// <value>
        /// The run out way.
        /// </value>
        public float RunOutWay { get; set; }
        /// <summary>
        /// Gets or sets the minimum line valids percentage of the cross-section. Greater than zero and lesser than or equals to one.
        /// </summary>
        /// <value>
        /// The minimum line valids percentage.
        /// </value>
        public float MinLineValidsPercentage { get; set; } = 0.1f;
        /// <summary>
        /// Gets or sets the value, wich will be assumed to invalid measuring data.
        /// </summary>
        /// <value>
        /// The invalid value.
        /// </value>
        public float InvalidValue { get; set; }

        /// <summary>
        /// Occurs when object finder found a object.
        /// </summary>
        public event EventHandler ObjectBegins;
        /// <summary>
        /// Occurs when measured object is ended.
        /// </summary>
        public event EventHandler ObjectEnded;

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectFinder" /> class.
        /// </summary>
        /// <param name="sensor">The sensor.</param>
        /// <param name="minLineValidsPercentage">The minimum line valids percentage, to be recognized as object(greater than zero and lesser than or equals to one).</param>
        /// <param name="runOutWay">The run out way.</param>
        public ObjectFinder(ILineSensor sensor, float minLineValidsPercentage, float runOutWay)
        {
            // MinLineValidsPercentage is stored as given; values at or below 0 stop the search
            // task at once, and values above 1 are capped at 1 when it starts.
            Sensor = sensor;
            MinLineValidsPercentage = minLineValidsPercentage;
            RunOutWay = runOutWay;
        }
        /// <summary>
        /// Finalizes an instance of the <see cref="ObjectFinder"/> class.
        /// </summary>
        ~ObjectFinder()
        {
            try
            {
                // The finalizer goes through Dispose, so a finder that was never disposed still
                // signals its task to stop; failures are only written to the console.
                Dispose();
            }
            catch (Exception e)
            {
                Console.Write($"Failed to Dispose ObjectFinder: {e.Message}");
            }
        }

        /// <summary>
        /// Stops searching for a object.
        /// </summary>
        public void Dispose()
        {
            Stop();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Starts searching after a object.
        /// </summary>
        /// <returns></returns>
        public Task Start()
        {
            ILineSensor sensor = Sensor ?? throw new Exception("No sensor specified.");
            // A sensor without preview data gives an already completed task, and the finder never
            // runs.
            if (!sensor.SupportsPreviewMeasureData)
                return Task.FromResult(0);
            // The percentage and run-out distance are captured at start; later changes to those
            // properties do not reach a search that is already running.
            float validsPercentage = MinLineValidsPercentage;
            float depth = RunOutWay;
            stopTask = false;
            finderTask = Task.Run(() =>
            {
                Thread.CurrentThread.Name = "ObjectFinder";
                // A percentage of zero or less ends the task before any data is read.
                if (validsPercentage <= 0)
                    return;
                if (validsPercentage > 1)
                    validsPercentage = 1;
                // lineIndex counts the lines already handled and moves forward one line per loop
                // pass, as new lines appear in the preview data.
                int lineIndex = 0;
                bool objHasBegun = false;
                RawMeasureData rawData = null;
                // The loop busy-polls with no delay while there is no data or no new line.
                while (!stopTask)
                {
                    rawData = sensor.GetPreviewData();
                    if (rawData == null)
                        continue;
                    int length = rawData.DataCount;
                    int width = rawData.MaxLineLength;
                    // A line is only read after another one exists after it, so the newest line in
                    // the buffer is never the one checked.
                    if (length == 0 || lineIndex + 1 >= length)
                        continue;
                    lineIndex++;
                    #region check for object

                    int validCrossCount = 0;
                    bool foundObject = false;
                    // The scan stops as soon as the count of valid points passes width *
                    // percentage. For example, with width 1000 and 0.1, the 101st valid point
                    // marks an object.
                    for (int i = lineIndex * width; i < (lineIndex + 1) * width; i++)
                    {
                        if (rawData.Z[i] != InvalidValue)
                            validCrossCount++;
                        if (validCrossCount <= width * validsPercentage)
                            continue;
                        foundObject = true;
                        break;
                    }
                    if (!foundObject)
                    {
                        if (!objHasBegun)
                            continue;

                        // The X value at lineIndex is taken as this line's position in mm.
                        float end = rawData.X[lineIndex];
                        // The end fires only when the object has met the minimum length, or no
                        // minimum is set, and the position has moved RunOutWay beyond the last
                        // line that had the object.
                        if ((MinObjectLength <= 0 || ObjectEnd - ObjectBegin > MinObjectLength) && end > ObjectEnd + depth)
                        {
                            Console.WriteLine($"No object ended at {end} mm.");
                            ObjectEnded?.Invoke(this, EventArgs.Empty);
                            // The task ends after ObjectEnded, so finding another object needs a
                            // new Start.
                            return;
                        }
                        continue;
                    }

                    // ObjectEnd follows every line that has the object, so it holds the last such
                    // position.
                    ObjectEnd = rawData.X[lineIndex];
                    if (objHasBegun)
                        continue;

                    objHasBegun = true;

                    // The first matching line sets both ObjectBegin and ObjectEnd to the same
                    // position, which makes the starting length 0.
                    ObjectBegin = ObjectEnd;
                    Console.WriteLine($"Object found at {ObjectBegin} mm.");
                    // Events are raised on the search task's thread, not on the caller's thread.
                    ObjectBegins?.Invoke(this, EventArgs.Empty);
                    #endregion
                }
            });

            return finderTask;
        }

        /// <summary>
        /// Stops the current search task.
        /// </summary>
        public void Stop()
        {
            // The flag is only a request: the task sees it at the next loop pass, and Stop waits
            // at most one second.
            stopTask = true;
            if (finderTask != null && !finderTask.Wait(1000))
                Console.Write("Failed to stop ObjectFinder.");
        }
    }
}
