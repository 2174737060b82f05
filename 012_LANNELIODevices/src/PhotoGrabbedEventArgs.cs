using System;
using System.Drawing;

namespace LANNELIO.Devices
{
    /// <summary>
    /// Pairs a photo with the camera that took it, so one handler can serve several cameras.
    /// </summary>
    public class PhotoGrabbedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the photo.
        /// </summary>
        /// <value>The photo.</value>
        public Image Photo { get; }

        /// <summary>
        /// Gets the Camera
        /// </summary>
        public ICamera Camera { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PhotoGrabbedEventArgs"/> class.
        /// </summary>
        /// <param name="photo">The photo.</param>
        /// <param name="camera">The camera source.</param>
        public PhotoGrabbedEventArgs(Image photo, ICamera camera)
        {
            this.Photo = photo;
            this.Camera = camera;
        }
    }
}
