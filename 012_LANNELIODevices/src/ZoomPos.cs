namespace LANNELIO.Devices
{
    /// <summary>
    /// Contains Absolute positioning data
    /// </summary>
    public struct ZoomPos
    {
        /// <summary>
        /// Gets or sets the position in mm.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
        public float Position { get; set; }
        /// <summary>
        /// Gets or sets the zoom in mm.
        /// </summary>
        /// <value>
        /// The zoom.
        /// </value>
        public float Zoom { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomPos"/> struct.
        /// </summary>
        /// <param name="position">The position in mm.</param>
        /// <param name="zoom">The zoom in mm.</param>
        public ZoomPos(float position, float zoom)
        {
            // Both values are in mm and are stored as given, with no range checks.
            Position = position;
            Zoom = zoom;
        }
    }
}
