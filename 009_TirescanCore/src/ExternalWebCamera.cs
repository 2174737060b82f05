/*
 * Wraps one webcam so it serves as both the tire camera and the vehicle camera. A single grab
 * stores one image and raises both the tire and the vehicle photo events with it. The tire and
 * vehicle getters then return that same image. Automatic capture is reported as unsupported.
 * Because both paths share one slot, popping through either the tire or the vehicle path empties
 * it for the other.
 */
using LANNELIO.Devices;
using LANNELIO.Devices.Cameras;
using System.Drawing;

namespace Tirescan.Core
{
	/// <summary>
	/// Used to take webcam images in the software for pictures taken outside the TireScan system.
	/// </summary>
	public class ExternalWebCamera : IExternalCamera, ITireCameraDevice, IVehicleCameraDevice, IDisposable
	{
		/// <summary>
		/// Single slot shared by the tire and vehicle paths. It is replaced on each grab and set to
		/// null by any pop.
		/// </summary>
		Image? lastPhoto;

		public Webcam Webcam { get; }


		public bool HasTireCamera => true;
		public ICamera TireCamera => Webcam;
		public bool CanAutoCaptureTirePhoto => false;
		/// <summary>
		/// The setter discards the value, so the getter stays false whatever callers assign.
		/// </summary>
		public bool AutoCapureTirePhotoEnabled { get => false; set { } }


		public bool HasVehicleCamera => true;
		public ICamera VehicleCamera => Webcam;
		public bool CanAutoCaptureVehiclePhoto => false;

		public bool AutoCapureVehiclePhotoEnabled => false;

		public ECameraCaptureTiming PreferedTireCameraCaptureTiming { get; set; }

		public event PhotoGrabbedEventHandler? TirePhotoGrabbed;
		public event PhotoGrabbedEventHandler? VehiclePhotoGrabbed;
		public event EventHandler? TirePhotoTriggerRequest;


		public ExternalWebCamera(Webcam webcam)
		{
			ArgumentNullException.ThrowIfNull(webcam);

			Webcam = webcam;
		}

		~ExternalWebCamera()
		{
			Dispose();
		}

		public Image? GetLastTirePhoto()
		{
			return lastPhoto;
		}
		public Image? GetLastVehiclePhoto()
		{
			return lastPhoto;
		}

		public bool GrabPhoto()
		{
			lastPhoto = Webcam.GrabImage();
			TirePhotoGrabbed?.Invoke(this, new PhotoGrabbedEventArgs(lastPhoto, Webcam));
			VehiclePhotoGrabbed?.Invoke(this, new PhotoGrabbedEventArgs(lastPhoto, Webcam));

			// Both events fire even when GrabImage returned null, so handlers can receive a null
			// image. The return value is the only success signal.
			return lastPhoto != null;
		}

		public bool GrabTirePhoto()
		{
			return GrabPhoto();
		}
		public bool GrabVehiclePhoto()
		{
			return GrabPhoto();
		}

		public Image? PopLastPhoto()
		{
			var tmp = lastPhoto;
			lastPhoto = null;
			return tmp;
		}
		public Image? PopLastTirePhoto()
		{
			return PopLastPhoto();
		}
		public Image? PopLastVehiclePhoto()
		{
			return PopLastPhoto();
		}
		public void Dispose()
		{
			GC.SuppressFinalize(this);
			// Disposing this wrapper also disposes the webcam it was given, so that webcam is
			// owned here after construction.
			Webcam?.Dispose();
		}
	}
}
