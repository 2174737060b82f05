/*
 * Tracks an operation's progress as a log of text entries plus a value from 0 to 100. It raises
 * ProgressChanged whenever either one changes. Setters raise the event only when the stored value
 * actually changes. AddProgress always raises it.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace LANNELIO
{
    /// <summary>
    /// Stores Progress Information to show them.
    /// </summary>
    public class ProgressInfo
    {
        //
        // Events

        public event ProgressEventHandler ProgressChanged;

        //
        // Variables
        //

        private List<string> progressLog = new List<string>();

        /// <summary>
        /// Written directly by AddProgress, which skips the clamping done by the ProgressValue
        /// setter.
        /// </summary>
        private int _progressValue;

        private bool _supportsProgressValue;

        //
        // Properties
        //

        public string ProgressText
            => progressLog.LastOrDefault();

        /// <summary>
        /// Value of Progress from 0 to 100.
        /// </summary>
        public int ProgressValue
        {
            get => _progressValue;
            set
            {
                // Values are clamped, so -5 becomes 0 and 150 becomes 100.
                if (value < 0)
                    value = 0;

                if (value > 100)
                    value = 100;

                // Assigning the current value again raises no event.
                if (value != _progressValue)
                {
                    _progressValue = value;
                    ProgressChanged?.Invoke(this, new ProgressEventArgs(this));
                }
            }
        }

        /// <summary>
        /// Specifies if Value of Progress is supported in the user interface.
        /// </summary>
        public bool SupportsProgressValue
        {
            get => _supportsProgressValue;
            set
            {
                if (value != _supportsProgressValue)
                {
                    _supportsProgressValue = value;
                    ProgressChanged?.Invoke(this, new ProgressEventArgs(this));
                }
            }
        }

        /// <summary>
        /// Checks if Progress has Finished.
        /// </summary>
        public bool Finished => ProgressValue == 100;

        /// <summary>
        /// Returns the Progress Log.
        /// </summary>
        public string[] ProgressLog
        {
            get
            {
                // Either branch returns a new array, so callers cannot change the internal log.
                if (progressLog.Count <= 0)
                    return new string[0];

                return progressLog.ToArray();
            }
        }

        //
        // Methods
        //

        /// <summary>
        /// Adds progress entry to log for operations.
        /// </summary>
        public void AddProgress(string text, int value = 0)
        {
            // Null text is stored as "", while ProgressText returns null only while the log is
            // empty.
            progressLog.Add(text ?? "");

            // A value of 0 leaves the current value unchanged. Other values are stored as given,
            // without clamping or a change check.
            if (value != 0)
                _progressValue = value;

            ProgressChanged?.Invoke(this, new ProgressEventArgs(this));
        }
    }
}
