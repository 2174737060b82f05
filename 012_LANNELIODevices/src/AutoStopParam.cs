namespace LANNELIO.Devices
{
    /// <summary>
    /// Container class for less parameter in functions and better code readability
    /// The container contains parameters of the auto stop.
    /// </summary>
    public struct AutoStopParam
    {
        /// <summary>
        /// The desired amount of valid laserlines before measuring is stopped
        /// </summary>
        public int MinLineValids { get; set; }

        /// <summary>
        /// The desired amount of invalid laserlines before measuring is stopped
        /// </summary>
        public int MaxInvalidLines { get; set; }

        /// <summary>
        /// Values are stored as given; neither count is range-checked here, so zero or negative
        /// limits reach the auto-stop logic unchanged.
        /// </summary>
        public AutoStopParam(int minLineValids, int maxInvalidLines)
        {
            MinLineValids = minLineValids;
            MaxInvalidLines = maxInvalidLines;
        }
    }
}
