/*
 * Defines the common camera contract. Derived classes supply connection, grabbing, autofocus and
 * continuous-mode behaviour. GrabImage wraps the derived GrabImageInternal and applies the
 * configured ImageRotation to each image it returns. ImageEventArgs carries a frame, an error, or
 * both to NewFrame subscribers.
 */
using System;
using System.Drawing;

namespace LANNELIO.Devices
{
    public abstract class BaseCamera : ICamera
    {
        public abstract bool IsConnected { get; }

        public abstract bool HasContiniousMode { get; }

        public abstract bool IsGrabbing { get; }

        public abstract bool CanAutoFocus { get; }

        public abstract string Name { get; }

        public abstract string ModelName { get; }

        public abstract string Serialnumber { get; }

        public EImageRotation ImageRotation { get; set; }

        public abstract event EventHandler<ImageEventArgs> NewFrame;

        public abstract event EventHandler CameraConnectionLost;

        /// <summary>
        /// The image from GrabImageInternal is rotated in place and then returned. A null grab
        /// comes back as null. Any ImageRotation value other than the three listed cases leaves the
        /// image as grabbed.
        /// </summary>
        public Image GrabImage()
        {
            Image img = GrabImageInternal();

            if (img != null)
            {
                switch (ImageRotation)
                {
                    // With Deg_90, a 640×480 image comes back 480×640, because RotateFlip swaps
                    // width and height for quarter turns.
                    case EImageRotation.Deg_90:
                        img.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        break;
                    case EImageRotation.Deg_180:
                        img.RotateFlip(RotateFlipType.Rotate180FlipNone);
                        break;
                    case EImageRotation.Deg_270:
                        img.RotateFlip(RotateFlipType.Rotate270FlipNone);
                        break;
                }
            }

            return img;
        }

        public abstract void Connect();

        public abstract void Disconnect();

        /// <summary>
        /// Supplies the raw image that GrabImage then rotates, so implementations return it without
        /// applying ImageRotation themselves.
        /// </summary>
        protected abstract Image GrabImageInternal();

        public abstract void StartAutofocus();

        public abstract Rectangle GetFocusArea();

        public abstract void StartContiniousGrabbing();

        public abstract void StopContiniousGrabbing();
    }

    public class ImageEventArgs : EventArgs
    {
        public Image Image { get; private set; }
        public Exception Error { get; private set; }

        public ImageEventArgs(Image image)
        {
            this.Image = image;
            this.Error = null;
        }

        public ImageEventArgs(Image image, Exception error)
        {
            this.Image = image;
            this.Error = error;
        }

        /// <summary>
        /// This is the error-only form, with Image set to null. The two-argument constructor allows
        /// an image and an error together.
        /// </summary>
        public ImageEventArgs(Exception error)
        {
            this.Image = null;
            this.Error = error;
        }
    }

}
