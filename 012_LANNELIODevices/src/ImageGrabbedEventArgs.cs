using System;
using System.Drawing;

namespace LANNELIO.Devices
{
    /// <summary>
    /// Carries one grabbed image to handlers; the setter is protected so only derived argument
    /// types can swap the image after construction.
    /// </summary>
    public class ImageGrabbedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        /// <value>The image.</value>
        public Image Image { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageGrabbedEventArgs"/> class.
        /// </summary>
        /// <param name="image">The image.</param>
        public ImageGrabbedEventArgs(Image image)
        {
            this.Image = image;
        }
    }
}
