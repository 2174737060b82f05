using System;
using System.Drawing;

namespace LANNELIO.Devices
{
    public class LaserlineGrabbedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the laserline.
        /// </summary>
        /// <value>The laserline.</value>
        public PointF[] Laserline { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LaserlineGrabbedEventArgs"/> class.
        /// </summary>
        /// <param name="laserline">The Laserline.</param>
        public LaserlineGrabbedEventArgs(PointF[] laserline)
        {
            // The array is stored by reference, so a handler that edits points changes them for
            // every later handler of the same event.
            this.Laserline = laserline;
        }
    }


    /// <summary>
    /// Generic form for laser lines in the device's own sample type, before conversion to PointF;
    /// the array is kept by reference as well.
    /// </summary>
    public class RawLaserlineGrabbedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Gets or sets the laserline.
        /// </summary>
        /// <value>The laserline.</value>
        public T[] Laserline { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RawLaserlineGrabbedEventArgs{T}"/> class.
        /// </summary>
        /// <param name="laserline">The Laserline.</param>
        public RawLaserlineGrabbedEventArgs(T[] laserline)
        {
            this.Laserline = laserline;
        }
    }
}
