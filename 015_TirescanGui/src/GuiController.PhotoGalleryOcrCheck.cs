using Cyotek.Windows.Forms;
using LANNELIO;
using LANNELIO.Database;
using LANNELIO.Devices.Cameras;
using LANNELIO.Devices;
using LANNELIO.Print;
using FirewallPermission;
using QRCoder;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Extension;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
using Tirescan.Ocr;

namespace Tirescan.Gui
{
	public sealed partial class GuiController : INotifyPropertyChanged, IDisposable
	{
		/// <summary>
		/// Shows the dialog for capturing several tire photos in gallery mode.
		/// The result will be saved to the current tire project.
		/// </summary>
		/// <param name="tire">tire to show the picture gallery</param>
		/// <param name="selectedPhoto">The tire photo that should be selected or null if no photo should be preselected.</param>
		/// <param name="options">
		/// options to define
		/// - title of the form as <see cref="TirePictureGalleryOptions.WindowTitle"/>
		/// - allow adding of pictures as <see cref="TirePictureGalleryOptions.AllowAddPictures"/>
		/// - allow deletion of pictures as <see cref="TirePictureGalleryOptions.AllowDeletePictures"/>
		/// - allow capturing as <see cref="TirePictureGalleryOptions.AllowTakePhoto"/>
		/// - visibility of the thumbnail panel as <see cref="TirePictureGalleryOptions.ShowThumbnailPanel"/>
		///
		/// The form will close from within when no image is left, no thumbnail panel is shown and adding of pictures is not allowed.
		/// </param>
		/// <returns>None if the tire is null; otherwise the result of the dialog</returns>
		public DialogResult ShowTirePhotoGallery(BaseTireMap tire, TireScanPhoto selectedPhoto = null, TirePictureGalleryOptions options = null)
		{
			// The null check runs before the thread switch, so a null tire never touches the GUI
			// thread.
			if (tire == null)
			{
				return DialogResult.None;
			}
			// Dialogs must be created on the GUI thread, so calls from other threads re-enter this
			// method there and return its result.
			if (InvokeRequired)
			{
				return (DialogResult)InvokeOnGuiThread((Func<DialogResult>)delegate
				{
					return ShowTirePhotoGallery(tire, selectedPhoto, options);
				});
			}
			if (options == null)
			{
				options = TirePictureGalleryOptions.Default;
			}
			Logger.Log("Opening photo view for tire " + tire.GetLocationString() + ".");
			using TirePictureGallery tirePictureGallery = new TirePictureGallery();
			SetGalleryDefaultSettings(tirePictureGallery);
			tirePictureGallery.Tire = tire;
			if (selectedPhoto != null)
			{
				tirePictureGallery.SelectedTireScanPhoto = selectedPhoto;
			}
			tirePictureGallery.AllowAddPictures = options.AllowAddPictures;
			tirePictureGallery.AllowDeletion = options.AllowDeletePictures;
			tirePictureGallery.AllowTakePhoto = options.AllowTakePhoto;
			tirePictureGallery.ShowThumbnailPanel = options.ShowThumbnailPanel;
			if (options.WindowTitle != null)
			{
				tirePictureGallery.Text = options.WindowTitle;
			}
			else
			{
				tirePictureGallery.Text = string.Format(Strings.CapturedImagesTitles, Tirescan.Data.Translator.TranslateTirePos(tire.VehicleProject, tire));
			}
			if (MainForm != null)
			{
				// The gallery is sized relative to the main window, e.g. 1000x800 becomes 800x760;
				// rounding up keeps fractional pixels.
				tirePictureGallery.Size = new Size((int)Math.Ceiling((float)MainForm.Width * 0.8f), (int)Math.Ceiling((float)MainForm.Height * 0.95f));
			}
			if (controller.IsTireCameraAvailable)
			{
				// Camera connection is opened on a worker thread so the dialog opens without
				// waiting for the device; any failure is swallowed and the gallery then works
				// without a camera.
				Task.Run(delegate
				{
					try
					{
						tirePictureGallery.Camera = controller.GetTireCameraDevice(true)?.TireCamera;
					}
					catch
					{
					}
				});
			}
			tirePictureGallery.PictureDeleted += delegate(object s, PictureEventArgs ea)
			{
				// Photos are matched by Image reference and only the first match is removed; the
				// refreshed list is handed back only if the gallery allows it.
				foreach (TireScanPhoto item in tire.Pictures)
				{
					if (item.Image == ea.Picture)
					{
						controller.RemoveTirePhoto(tire, item);
						if (ea.CanEditPictureList)
						{
							ea.PictureList = tire.Pictures.Select((TireScanPhoto p) => p.Image);
						}
						break;
					}
				}
				// With no pictures left, no thumbnail panel and no way to add more, the gallery
				// would be empty and unusable, so it closes itself.
				if (!tirePictureGallery.HasPictures && !tirePictureGallery.ShowThumbnailPanel && !tirePictureGallery.AllowAddPictures)
				{
					tirePictureGallery.Close();
				}
			};
			tirePictureGallery.PictureAdded += delegate(object s, PictureEventArgs ea)
			{
				try
				{
					// A missing file path is passed as an empty string here; the vehicle gallery
					// passes it unchanged.
					AddTirePhoto(tire, controller.CreateTireScanPhoto(ea.Picture, ea.FilePath ?? string.Empty));
					if (ea.CanEditPictureList)
					{
						ea.PictureList = tire.Pictures.Select((TireScanPhoto p) => p.Image);
					}
				}
				catch (Exception ex)
				{
					HandleErrors(ex, string.Empty, string.Empty);
				}
			};
			tirePictureGallery.PictureDoubleClicked += delegate(object sender, PictureEventArgs e)
			{
				TireScanPhoto tireScanPhoto = tire.Pictures.FirstOrDefault((TireScanPhoto pic) => pic.Image == e.Picture);
				if (tireScanPhoto != null)
				{
					// The gallery is closed before the photo is re-inserted at index 0, so a
					// double-click moves that photo to the front of the tire's list.
					tirePictureGallery.Close();
					controller.InsertTirePhoto(tire, tireScanPhoto, 0);
				}
			};
			return ShowDialog(tirePictureGallery);
		}

		/// <summary>
		/// Shows the dialog for capturing several picture of a vehicle in gallery mode.
		/// The result will be saved to the current tire project.
		/// </summary>
		/// <param name="vehicle">tire project of the vehicle to show the picture gallery</param>
		/// <returns>None if the vehicle is null; otherwise the result of the dialog</returns>
		public DialogResult ShowVehiclePhotoView(TireMapProject vehicle)
		{
			if (vehicle == null)
			{
				return DialogResult.None;
			}
			using PicturePresenter picturePresenter = new PicturePresenter();
			SetGalleryDefaultSettings(picturePresenter);
			picturePresenter.AllowAddPictures = true;
			picturePresenter.AllowDeletion = true;
			picturePresenter.AllowTakePhoto = true;
			picturePresenter.Pictures = from p in vehicle.Pictures
				select p.Image;
			picturePresenter.Text = Strings.VehicleCaptures;
			if (MainForm != null)
			{
				// Same sizing as the tire gallery: 80% of the main window width and 95% of its
				// height, rounded up.
				picturePresenter.Size = new Size((int)Math.Ceiling((float)MainForm.Width * 0.8f), (int)Math.Ceiling((float)MainForm.Height * 0.95f));
			}
			if (controller.IsVehicleCameraAvailable)
			{
				// The vehicle camera connects in the background; errors are ignored so the dialog
				// stays usable without it.
				Task.Run(delegate
				{
					try
					{
						picturePresenter.Camera = controller.GetVehicleCameraDevice(true)?.VehicleCamera;
					}
					catch
					{
					}
				});
			}
			picturePresenter.PictureDeleted += delegate(object s, PictureEventArgs ea)
			{
				foreach (TireScanPhoto item in vehicle.Pictures)
				{
					if (item.Image == ea.Picture)
					{
						controller.RemoveVehiclePhoto(vehicle, item);
						if (ea.CanEditPictureList)
						{
							ea.PictureList = from p in vehicle.Pictures
								select p.Image;
						}
						break;
					}
				}
			};
			picturePresenter.PictureAdded += delegate(object s, PictureEventArgs ea)
			{
				try
				{
					AddVehiclePhoto(vehicle, controller.CreateTireScanPhoto(ea.Picture, ea.FilePath));
					if (ea.CanEditPictureList)
					{
						ea.PictureList = from p in vehicle.Pictures
							select p.Image;
					}
				}
				catch (Exception ex)
				{
					HandleErrors(ex, string.Empty, string.Empty);
				}
			};
			picturePresenter.PictureDoubleClicked += delegate(object sender, PictureEventArgs e)
			{
				TireScanPhoto tireScanPhoto = vehicle.Pictures.FirstOrDefault((TireScanPhoto pic) => pic.Image == e.Picture);
				if (tireScanPhoto != null)
				{
					// Closing first, then inserting at index 0, makes the double-clicked picture
					// the first vehicle photo.
					picturePresenter.Close();
					controller.InsertVehiclePhoto(vehicle, tireScanPhoto, 0);
				}
			};
			return ShowDialog(picturePresenter);
		}

		/// <summary>
		/// Applies the infos of the source tire to all other tires of its vehicle
		/// </summary>
		/// <param name="srcTire">The source tire.</param>
		public void ApplyInfoToAllTires(TireMap srcTire)
		{
			if (srcTire != null)
			{
				// The source tire is excluded; if the vehicle or its tires are null, the list is
				// null and nothing is copied.
				ApplyInfoToTires(srcTire, srcTire.VehicleProject?.Tires?.Where((TireMap t) => t != srcTire));
			}
		}

		public void ApplyInfoToTires(TireMap srcTire, IEnumerable<TireMap> destTires)
		{
			if (srcTire == null || destTires == null)
			{
				return;
			}
			foreach (TireMap destTire in destTires)
			{
				if (destTire == srcTire)
				{
					continue;
				}
				// A blank source value is copied as well, so after this step the destination
				// always equals the source for each text field, including becoming blank.
				if (string.IsNullOrWhiteSpace(srcTire.ArticleId) || destTire.ArticleId != srcTire.ArticleId)
				{
					destTire.ArticleId = srcTire.ArticleId;
				}
				if (string.IsNullOrWhiteSpace(srcTire.Manufacturer) || destTire.Manufacturer != srcTire.Manufacturer)
				{
					destTire.Manufacturer = srcTire.Manufacturer;
				}
				if (string.IsNullOrWhiteSpace(srcTire.Model) || destTire.Model != srcTire.Model)
				{
					destTire.Model = srcTire.Model;
				}
				if (string.IsNullOrWhiteSpace(srcTire.TireSize) || destTire.TireSize != srcTire.TireSize)
				{
					destTire.TireSize = srcTire.TireSize;
				}
				if (string.IsNullOrWhiteSpace(srcTire.RimDesignation) || destTire.RimDesignation != srcTire.RimDesignation)
				{
					destTire.RimDesignation = srcTire.RimDesignation;
				}
				if (string.IsNullOrWhiteSpace(srcTire.SpeedIndex) || destTire.SpeedIndex != srcTire.SpeedIndex)
				{
					destTire.SpeedIndex = srcTire.SpeedIndex;
				}
				if (string.IsNullOrWhiteSpace(srcTire.LoadIndex) || destTire.LoadIndex != srcTire.LoadIndex)
				{
					destTire.LoadIndex = srcTire.LoadIndex;
				}
				// An unknown season, empty equipment labels, blank additional labels and a rim
				// type of 0 are not copied, so the destination keeps its own values for these.
				if (srcTire.Season != ETireSeasons.Unknown)
				{
					destTire.Season = srcTire.Season;
				}
				// The feature flags are always copied, including false values.
				destTire.HasRunFlat = srcTire.HasRunFlat;
				destTire.HasSealInside = srcTire.HasSealInside;
				destTire.HasStuds = srcTire.HasStuds;
				destTire.HasNoiseCancelling = srcTire.HasNoiseCancelling;
				if (srcTire.OriginalEquipmentLabels != null && srcTire.OriginalEquipmentLabels.Length != 0)
				{
					destTire.OriginalEquipmentLabels = srcTire.OriginalEquipmentLabels;
				}
				if (!string.IsNullOrWhiteSpace(srcTire.AdditionalLabels))
				{
					destTire.AdditionalLabels = srcTire.AdditionalLabels;
				}
				if (srcTire.RimType != 0)
				{
					destTire.RimType = srcTire.RimType;
				}
				// Custom fields are only transferred when the setting allows it; the standard
				// fields above are copied either way.
				if (!Settings.Default.MapCustomFieldsTransferable)
				{
					continue;
				}
				foreach (CustomPropertyBase customProperty in srcTire.CustomProperties)
				{
					if (customProperty.HasValue)
					{
						// Existing custom properties are matched by name and only their string
						// value is replaced; properties without a value on the source are skipped.
						CustomPropertyBase customPropertyBase = destTire.CustomProperties.GetByName(customProperty.Name);
						if (customPropertyBase != null)
						{
							customPropertyBase.StringValue = customProperty.StringValue;
						}
						else
						{
							// The source's property object itself is added to the destination
							// collection.
							destTire.CustomProperties.Add(customProperty);
						}
					}
				}
			}
		}

		/// <summary>
		/// shows the ocr recognition result for the specified tire and a dlg for verification by user.
		/// </summary>
		/// <param name="tire">The tire to check the ocr result</param>
		/// <param name="overrideOcrFromTire">if set to <c>true</c> ocr recognized values will be overriden by existing tire information will be used</param>
		/// <returns>Abort if the tire has no ocr result; otherwise the result of the dialog</returns>
		public DialogResult ShowOcrCheckDlg(TireMap tire, bool overrideOcrFromTire, EOcrOverwrite overwriting = EOcrOverwrite.Ask)
		{
			// The GUI is not focused while fetching the result; a missing result aborts without
			// showing any dialog.
			TireMapOcrResult tireOcrResult = controller.GetTireOcrResult(tire, false);
			if (tireOcrResult == null)
			{
				return DialogResult.Abort;
			}
			return ShowOcrCheckDlg(tireOcrResult, overrideOcrFromTire, tire, overwriting);
		}

		/// <summary>
		/// shows the ocr recognition result for the specified tire and a dlg for verification by user.
		/// </summary>
		/// <param name="tireOcrResult">result of the tire that has been ocred</param>
		/// <param name="overrideOcrFromTire">if set to <c>true</c> ocr recognized values will be overriden by existing tire information will be used</param>
		/// <returns>the result of the dialog. (OK if the result has been applied)</returns>
		public DialogResult ShowOcrCheckDlg(TireMapOcrResult tireOcrResult, bool overrideOcrFromTire, TireMap tire = null, EOcrOverwrite overwriting = EOcrOverwrite.Ask)
		{
			if (InvokeRequired)
			{
				return (DialogResult)InvokeOnGuiThread((Func<DialogResult>)delegate
				{
					return ShowOcrCheckDlg(tireOcrResult, overrideOcrFromTire, tire, overwriting);
				});
			}
			if (tireOcrResult == null)
			{
				throw new ArgumentNullException("tireOcrResult");
			}
			using OcrCheckDlg ocrCheckDlg = new OcrCheckDlg();
			// Without an explicit tire, the tire that produced the OCR result is used.
			if (tire == null)
			{
				tire = tireOcrResult.SourceTire;
			}
			ocrCheckDlg.TireOcrResult = tireOcrResult;
			ocrCheckDlg.Tire = tire;
			ocrCheckDlg.OverrideOcrWithTireInfosEnabled = overrideOcrFromTire;
			// The check dialog takes 85% of the main window width and 95% of its height; MainForm
			// must be set here, unlike in the galleries.
			ocrCheckDlg.Size = Size.Round(new SizeF((float)MainForm.Width * 0.85f, (float)MainForm.Height * 0.95f));
			DialogResult dialogResult = ShowDialog(ocrCheckDlg);
			if (dialogResult == DialogResult.OK)
			{
				// The result is applied only when the user confirms with OK, using the selection
				// made in the dialog.
				ApplyOcrResult(tireOcrResult, ocrCheckDlg.ApplySelection, overwriting);
				return dialogResult;
			}
			return dialogResult;
		}

		public bool CheckAutoOcrForTire(TireMap tire)
		{
			// Returns true when OCR should be started automatically for this tire: auto OCR is on,
			// the module is licensed and the tire has no OCR result yet.
			if (AutoOcrEnabled && OcrModuleLicensed)
			{
				TireMapOcrResult tireOcrResult = controller.GetTireOcrResult(tire, false);
				if (tireOcrResult == null)
				{
					if (AutoOcrMode == AutoOcrCaptureMode.FirstTire)
					{
						// In first-tire mode, OCR runs only while no tire of the vehicle has a
						// result; without a tire, the current project is used.
						TireMapProject tireMapProject = tire?.VehicleProject ?? (controller.Project as TireMapProject);
						return !controller.GetAllTireOcrResults(tireMapProject).Any();
					}
					if (AutoOcrMode == AutoOcrCaptureMode.Axlewise)
					{
						if (tire != null)
						{
							// In axlewise mode, OCR runs only if no tire on the same axle has a
							// result yet.
							return !controller.GetAllTireOcrResults(tire.VehicleProject).Any((TireMapOcrResult results) => results.SourceTire != null && results.SourceTire.GetLocation().Axle == tire.GetLocation().Axle);
						}
						if (controller.Project is TireMapProject tireMapProject2)
						{
							// Custom tire projects always allow automatic OCR in axlewise mode.
							if (tireMapProject2 is CustomTireProject)
							{
								return true;
							}
							// Without a tire, OCR runs while some axle has no result yet.
							TireLayout tireLayout = tireMapProject2.GetTireLayout();
							return tireLayout.Axles.Any((Axle axle) => !controller.GetAllTireOcrResults(tireMapProject2).Any((TireMapOcrResult results) => results.SourceTire != null && axle.Number == results.SourceTire.GetLocation().Axle));
						}
					}
					else if (AutoOcrMode == AutoOcrCaptureMode.AllTires)
					{
						// In all-tires mode every tire without a result gets OCR.
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Shows the dialog for confirm the tire photo to be ocr on.
		/// </summary>
		/// <param name="tire">The tire.</param>
		/// <returns>the index of the selected photo or -1 if the dialog was not confirmed</returns>
		internal int ConfirmOcrPhoto(BaseTireMap tire, int selectedPhotoIndex = -1)
		{
			// The argument is checked before switching threads, so the exception is raised on the
			// calling thread.
			ArgumentNullException.ThrowIfNull(tire, "tire");
			if (InvokeRequired)
			{
				return (int)InvokeOnGuiThread((Func<int>)delegate
				{
					return ConfirmOcrPhoto(tire, selectedPhotoIndex);
				});
			}
			using OcrCheckPhotoDlg ocrCheckPhotoDlg = new OcrCheckPhotoDlg(((IEnumerable<TireScanPhoto>)tire.Pictures).Select((Func<TireScanPhoto, Image>)((TireScanPhoto p) => (Image)p)).ToArray());
			ocrCheckPhotoDlg.Text = ocrCheckPhotoDlg.Text + " - " + Tirescan.Data.Translator.TranslateTirePos(tire).ToUpperFirstChar();
			// The photo dialog is fitted to at most 90% of the main window in each direction, e.g.
			// 1000x800 allows 900x720.
			ocrCheckPhotoDlg.SizeToFit((int)Math.Ceiling((double)mainForm.Width * 0.9), (int)Math.Ceiling((double)mainForm.Height * 0.9));
			// Capturing is disabled; only existing photos can be confirmed.
			ocrCheckPhotoDlg.EnableCapturePhoto = false;
			if (ShowDialog(ocrCheckPhotoDlg) == DialogResult.OK)
			{
				return ocrCheckPhotoDlg.SelectedPhotoIndex;
			}
			return -1;
		}

		/// <summary>
		/// Shows the dialog for confirm the tire photo to be ocr on.
		/// </summary>
		/// <param name="tirePhoto">The image.</param>
		/// <returns>true if the photo was confirmed</returns>
		internal bool ConfirmOcrPhoto(System.Drawing.Image tirePhoto)
		{
			ArgumentNullException.ThrowIfNull(tirePhoto, "tirePhoto");
			if (InvokeRequired)
			{
				return (bool)InvokeOnGuiThread((Func<bool>)delegate
				{
					return ConfirmOcrPhoto(tirePhoto);
				});
			}
			using OcrCheckPhotoDlg ocrCheckPhotoDlg = new OcrCheckPhotoDlg(new Image[1] { tirePhoto });
			ocrCheckPhotoDlg.SizeToFit((int)Math.Ceiling((double)mainForm.Width * 0.9), (int)Math.Ceiling((double)mainForm.Height * 0.9));
			ocrCheckPhotoDlg.EnableCapturePhoto = false;
			return ShowDialog(ocrCheckPhotoDlg) == DialogResult.OK;
		}

		/// <summary>
		/// Starts the ocr on tire asynchronously
		/// </summary>
		/// <param name="tire">The tire.</param>
		/// <param name="tirePhoto">The selected tire photo.</param>
		/// <param name="cancellation">The cancellation.</param>
		/// <returns>the ocr result or null if ocr is not licensed</returns>
		public async Task<TireMapOcrResult> StartOcrOnTireAsync(BaseTireMap tire, TireScanPhoto tirePhoto, CancellationToken cancellation)
		{
			// Without a license the user is informed and null is returned instead of starting OCR.
			if (!CheckOcrLicenseState(true))
			{
				return null;
			}
			return await controller.StartOcrOnTireAsync(tire, tirePhoto, cancellation, ServiceMode);
		}

		/// <summary>
		/// checks if the license for OCR is activate. And indicates it if not.
		/// </summary>
		/// <returns>the state of the check</returns>
		public bool CheckOcrLicenseState(bool showMessageIfNotLicensed)
		{
			return CheckForModule(ESoftwareModuleId.TS_Ocr, showMessageIfNotLicensed);
		}

		/// <summary>
		/// handles the ocr result. Shows it for verification or applies it directly, depending on the verification level.
		/// </summary>
		/// <param name="tireMapOcrResult">The tire map ocr result.</param>
		/// <returns>indicates that the ocr result was set successful</returns>
		public bool HandleOcrResult(TireMapOcrResult tireMapOcrResult, EOcrOverwrite overwriting = EOcrOverwrite.Ask)
		{
			if (tireMapOcrResult == null)
			{
				return false;
			}
			if (InvokeRequired)
			{
				return (bool)InvokeOnGuiThread((Func<bool>)delegate
				{
					return HandleOcrResult(tireMapOcrResult, overwriting);
				});
			}
			// The lock keeps two results from being corrected and applied at the same time.
			lock (handleOcrResultLock)
			{
				TireOcrResult tireOcrResult = tireMapOcrResult.Result;
				string text = null;
				// A "WinterSuitable" season is replaced by the season found on the other results
				// when all of them agree on exactly one of "Winter" or "AllSeason".
				if (tireOcrResult != null && tireOcrResult.Season.Text == "WinterSuitable")
				{
					IEnumerable<TireMapOcrResult> enumerable = controller.GetAllTireOcrResults()?.Where((TireMapOcrResult result) => result != tireMapOcrResult && result.Result != null && result.Result.Season.HasValidStatus && (result.Result.Season.Text == "Winter" || result.Result.Season.Text == "AllSeason"));
					if (enumerable != null && enumerable.Any())
					{
						string[] array = (from result in enumerable
							select result?.Result?.Season.Text).Distinct().ToArray();
						if (array != null && array.Length == 1)
						{
							text = array.First();
						}
					}
					// If the other results give no single answer, the setting can force "Winter";
					// otherwise the recognized text stays uncorrected.
					if (Settings.Default.OcrSetWinterSuitableToWinter && string.IsNullOrEmpty(text))
					{
						text = "Winter";
					}
					if (!string.IsNullOrEmpty(text))
					{
						tireOcrResult.Season.CorrectedText = text;
					}
				}
				// The user sees the result when the verification level always shows it, or when
				// the recognition rate is judged too low; cancelling there returns false.
				if (OcrVerificationUserLevel == VerificationUserLevel.ShowResult || OcrVerificationUserLevel == VerificationUserLevel.ShowResultAndVerify || (OcrVerificationUserLevel == VerificationUserLevel.ShowResultIfLowPlausibility && tireMapOcrResult.Result?.IsBadRecognitionRate(OcrMinPlausibility, RecognitionRate.Moderate) == true))
				{
					if (ShowOcrCheckDlg(tireMapOcrResult, overrideOcrFromTire: false, null, overwriting) != DialogResult.OK)
					{
						return false;
					}
				}
				else
				{
					// Without the dialog, the auto OCR mode decides the scope: first tire applies
					// to all tires, axlewise to the source axle, anything else to the source tire
					// only.
					OcrApplySelection applySelection = AutoOcrMode switch
					{
						AutoOcrCaptureMode.FirstTire => OcrApplySelection.ApplyToAll, 
						AutoOcrCaptureMode.Axlewise => OcrApplySelection.ApplyAxlewise, 
						_ => OcrApplySelection.ApplySourceTire, 
					};
					ApplyOcrResult(tireMapOcrResult, applySelection, overwriting);
				}
			}
			return true;
		}

		private void ApplyOcrResult(TireMapOcrResult ocrResult, OcrApplySelection applySelection, EOcrOverwrite overwriting)
		{
			if (ocrResult == null)
			{
				return;
			}
			List<TireMap> list = new List<TireMap>();
			switch (applySelection)
			{
			case OcrApplySelection.ApplySourceTire:
				if (ocrResult.SourceTire != null)
				{
					list.Add(ocrResult.SourceTire);
				}
				break;
			case OcrApplySelection.ApplyAxlewise:
			{
				int? num = ocrResult.SourceTire?.GetLocation().Axle;
				// Axlewise application needs a known axle number above 0; otherwise no tire is
				// updated.
				if (num.HasValue && num.GetValueOrDefault() > 0)
				{
					IEnumerable<TireMap> enumerable = controller.GetTiresOnAxle(ocrResult.SourceTire?.VehicleProject, num.Value)?.OfType<TireMap>();
					if (enumerable != null && enumerable.Any())
					{
						list.AddRange(enumerable);
					}
				}
				break;
			}
			case OcrApplySelection.ApplyToAll:
			{
				// Reference tires are excluded from the apply-to-all scope.
				IEnumerable<TireMap> enumerable = controller.GetAllTires(ocrResult.SourceTire?.VehicleProject, false).OfType<TireMap>();
				if (enumerable != null && enumerable.Any())
				{
					list.AddRange(enumerable);
				}
				break;
			}
			}
			// This runs even when the list is empty, for example when the result has no source
			// tire.
			ApplyOcrResultDirectlyToTires(ocrResult, list, overwriting, Settings.Default.OcrTransferDot);
		}
	}
}
